using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the units of a move on the field from their prefabs.
/// </summary>
public class UnitFactory : MonoBehaviour
{
	public static UnitFactory instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Setting unitInfo runs the unit's init, so the unit is set on its info first.</summary>
	public void CreateUnits(List<UnitInfo> units)
	{
		foreach (UnitInfo info in units)
		{
			GameObject go = (GameObject)Instantiate(UnitPrefabManager.instance.GetPrefab(info.cardInfo.name));
			go.transform.position = MyGame.instance.FieldToScenePosition(info.position);
			Unit unit = go.GetComponent<Unit>();
			info.SetUnit(unit);
			unit.unitInfo = info;
		}
	}

	public void CreateUnits(List<UnitInfo> units, int count)
	{
		CreateUnits(units);
	}
}
