using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the units of a move on the field from their prefabs.
/// </summary>
public class UnitFactory : MonoBehaviour
{
	public static UnitFactory instance;

	public void CreateUnits(List<UnitInfo> units) { throw new NotImplementedException(); }
	public void CreateUnits(List<UnitInfo> units, int count) { throw new NotImplementedException(); }
}
