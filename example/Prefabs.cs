// The host's unit prefabs: Unity would load each from the game's assets (Resources/prefabs/<key>); here each is built
// in code, its script's serialized references as blank objects named after the fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Prefabs
{
	/// <summary>The unit class of each unit card (the key is the card's name, as UnitPrefabManager asks for it).</summary>
	static readonly Dictionary<string, Type> units = new Dictionary<string, Type>
	{
		{ "soldiers", typeof(Soldier) }, { "sniper", typeof(Sniper) }, { "bazooka", typeof(Bazooka) },
		{ "partisan", typeof(Partisan) }, { "moto_troops", typeof(Moto_troops) }, { "jeep", typeof(Jeep) },
		{ "BTR", typeof(BTR) }, { "t34", typeof(T34) }, { "kv_2", typeof(KV2) }, { "M3_Lee", typeof(M3Lee) },
		{ "m4sherman", typeof(M4sherman) }, { "panther", typeof(Panter) }, { "tiger", typeof(Tiger) },
		{ "bt_7", typeof(BT7) }, { "elefant", typeof(Elefant) }, { "air_troops", typeof(AirTroops) },
		{ "il2", typeof(Il2) }, { "U2", typeof(U2) }, { "ju87", typeof(Ju87) }, { "b17", typeof(B17) },
		{ "airship", typeof(AirShip) }, { "baraks", typeof(Baraks) }, { "d44", typeof(D44) },
		{ "hooray", typeof(PowerUp) }, { "blitzkreig", typeof(PowerUp) }, { "power", typeof(PowerUp) },
		{ "air_strike", typeof(AirStrike) }, { "miner", typeof(Miner) },
	};

	/// <summary>Registers the prefabs under "prefabs/&lt;key&gt;" unless they already are (they last until the engine resets).</summary>
	public static void Register()
	{
		if (Resources.Load<GameObject>("prefabs/soldiers") != null)
		{
			return;
		}
		foreach (KeyValuePair<string, Type> unit in units)
		{
			GameObject root = new GameObject(unit.Key);
			Engine.RegisterPrefab("prefabs/" + unit.Key, root);
			Fill((MonoBehaviour)root.AddComponent(unit.Value));
		}
	}

	/// <summary>
	/// Gives each serialized object reference of the script that is still empty a blank child named after the field
	/// (arrays get four); a GameObject gets a SpriteRenderer, as the scripts look one up on it.
	/// </summary>
	public static void Fill(MonoBehaviour script)
	{
		for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				object value = f.GetValue(script);
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)
					|| value != null && !(value is Array a && a.Length == 0))
				{
					continue;
				}
				if (!f.FieldType.IsArray)
				{
					f.SetValue(script, Blank(script, f.Name, type));
					continue;
				}
				Array array = Array.CreateInstance(type, 4);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Blank(script, f.Name + i, type), i);
				}
				f.SetValue(script, array);
			}
		}
	}

	static object Blank(MonoBehaviour script, string name, Type type)
	{
		GameObject go = Scenes.Obj(name, script.gameObject);
		Component c = go.AddComponent(type == typeof(GameObject) ? typeof(SpriteRenderer) : type);
		if (c is SpriteRenderer renderer)
		{
			renderer.sprite = Scenes.Blank(name);
		}
		return type == typeof(GameObject) ? go : (object)c;
	}
}
