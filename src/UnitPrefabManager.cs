/*
 * Loads unit prefabs by key. A serialized table maps each key to a path under the Resources
 * prefabs folder, and Awake copies it into a dictionary and registers the singleton. GetPrefab
 * loads a prefab on first request and caches it. Unknown keys give null; a failed load logs a
 * warning and returns null without caching, so the next call tries again.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class UnitPrefabManager : MonoBehaviour
{
    static UnitPrefabManager _instance = null;
    /// <summary>
    /// Maps each key to its path and is filled from UnitPrefabs in Awake, where a duplicate key
    /// makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, string> PrefabDict = new Dictionary<string, string>();

    /// <summary>
    /// The inline values are defaults; Unity serialization replaces them with the array stored on
    /// the component when one is saved.
    /// </summary>
    [SerializeField]
    private PrefabDictionary[] UnitPrefabs = new PrefabDictionary[]
    {
        new PrefabDictionary("soldiers"), //0
        new PrefabDictionary("baraks"), //1
        new PrefabDictionary("air_strike"), //2
        new PrefabDictionary("air_troops"), //3
        new PrefabDictionary("moto_troops"), //4
        new PrefabDictionary("jeep"), //5      
        new PrefabDictionary("t34"), //6
        new PrefabDictionary("elefant"), //7
        new PrefabDictionary("m4sherman"), //8
        new PrefabDictionary("d44"), //9
        new PrefabDictionary("tiger"), //10
        new PrefabDictionary("miner"), //11
        new PrefabDictionary("il2"), //12
        new PrefabDictionary("ju87"), //13
        new PrefabDictionary("b17"), //14
        new PrefabDictionary("hooray"), //15
        new PrefabDictionary("blitzkreig"), //16
        new PrefabDictionary("power"), //17
        new PrefabDictionary("hook_tank"), //18
        new PrefabDictionary("panzergraben"), //19
        new PrefabDictionary("stealth_tank"), //20
        new PrefabDictionary("kv_2"), //21
        new PrefabDictionary("M3_Lee"), //22
        new PrefabDictionary("bt_7"), //23
        new PrefabDictionary("panther"), //24
        new PrefabDictionary("U2"), //25
        new PrefabDictionary("sniper"), //26
        new PrefabDictionary("bazooka"), //27
        new PrefabDictionary("airship"), //28
        new PrefabDictionary("partisan"), //29 
        new PrefabDictionary("BTR") //30
    };

    /// <summary>
    /// Holds the prefabs loaded so far by key, so each successful load from Resources happens only
    /// once.
    /// </summary>
    private Dictionary<string, GameObject> ObjectDict = new Dictionary<string, GameObject>();

    public static UnitPrefabManager instance
    {
        get
        {
            // Before a scene instance's Awake has run, the fallback is added to an object of its
            // own, so its Awake fills the dictionary.
            if (_instance == null)
            {
                _instance = new GameObject("UnitPrefabManager").AddComponent<UnitPrefabManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clearing the reference leaves the old object in place; the next instance access creates a
    /// new manager unless another Awake sets one first.
    /// </summary>
    public static void Dispose()
    {
        _instance = null;
    }

    void Awake()
    {
        // Awake overwrites any earlier instance, so the manager that woke most recently is the one
        // returned.
        _instance = this;
        for (int i = 0; i < UnitPrefabs.Length; i ++)
        {
            PrefabDict.Add(UnitPrefabs[i].First, UnitPrefabs[i].Second);
        }
    }

	void Start ()
    {
		
	}

	void Update ()
    {
		
	}

    public GameObject GetPrefab(string key)
    {
        string value;
        if (PrefabDict.TryGetValue(key, out value))
        {
            GameObject unityObj;
            if (ObjectDict.TryGetValue(key, out unityObj)) return unityObj;

            unityObj = Resources.Load<GameObject>("prefabs/" + value);
            if (unityObj == null)
            {
                Debug.LogWarning("No such prefab - prefabs/" + value);
                return unityObj;
            }

            ObjectDict.Add(key, unityObj);
            return unityObj;
        }
        return null;
    }
}
