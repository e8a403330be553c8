// Stand-in for the PlayerPrefsX utility: int arrays kept in PlayerPrefs as comma-separated strings.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
		return true;
	}

	/// <summary>The stored array, or defaultSize copies of defaultValue when the key is absent.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			int[] values = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++)
			{
				values[i] = defaultValue;
			}
			return values;
		}
		string stored = PlayerPrefs.GetString(key);
		return stored.Length == 0 ? new int[0] : Array.ConvertAll(stored.Split(','), int.Parse);
	}
}
