using System;

/// <summary>
/// One unit key and the path of its prefab under Resources/prefabs/; the path is the key itself.
/// </summary>
[Serializable]
public class PrefabDictionary
{
	public string First;
	public string Second;

	public PrefabDictionary(string key)
	{
		First = key;
		Second = key;
	}
}
