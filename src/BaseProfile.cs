using System;
using UnityEngine;
using AssetBundles;

/// <summary>
/// The player's profile: currencies, experience, rating, name, country, deck and app state. Each
/// displayed value raises InterfaceValuesChanged when set.
/// </summary>
public class BaseProfile
{
	private static BaseProfile _instance;

	public static BaseProfile instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BaseProfile();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Experience needed to pass each level, index = level - 1 (the server's table).
	/// </summary>
	public static int[] expToNextLevel = { 20, 50, 100, 200, 400, 800, 1600, 3200 };

	public event Action InterfaceValuesChanged;

	private int _gold;
	private int _metal;
	private int _exp;
	private int _level = 1;
	private int _trunkExp;
	private int _rating;
	private string _playerName = "";
	private int _playerCountry;

	public Deck playersDeck = new Deck();
	public int currentSet;
	public bool tutorial;
	public string uniqueid;
	public bool appWasRated;
	public bool loseGame;
	public bool isLoyalUser;
	public bool rateDialogNeeded;

	static BaseProfile()
	{
		AssetBundleManager.onDownloadingFinish += OnBundleDownloaded;
	}

	public int gold
	{
		get { return _gold; }
		set { _gold = value; ValuesChanged(); }
	}

	public int metal
	{
		get { return _metal; }
		set { _metal = value; ValuesChanged(); }
	}

	/// <summary>
	/// Total experience. The level it reaches and the experience gained within that level follow
	/// from expToNextLevel, e.g. 75 gives level 3 with 5.
	/// </summary>
	public int exp
	{
		get { return _exp; }
		set
		{
			_exp = value;
			_level = 1;
			_trunkExp = value;
			while (_level <= expToNextLevel.Length && _trunkExp >= expToNextLevel[_level - 1])
			{
				_trunkExp -= expToNextLevel[_level - 1];
				_level++;
			}
			ValuesChanged();
		}
	}

	public int level
	{
		get { return _level; }
	}

	public int trunkExp
	{
		get { return _trunkExp; }
	}

	public int rating
	{
		get { return _rating; }
		set { _rating = value; ValuesChanged(); }
	}

	public string playerName
	{
		get { return _playerName; }
		set { _playerName = value; ValuesChanged(); }
	}

	public int playerCountry
	{
		get { return _playerCountry; }
		set { _playerCountry = value; ValuesChanged(); }
	}

	/// <summary>
	/// The assets URL a bundle was last downloaded from (set by OnBundleDownloaded), kept in
	/// PlayerPrefs; empty before the first download.
	/// </summary>
	public string lastLoadedAssetBundles
	{
		get { return PlayerPrefs.GetString("lastLoadedAssetBundles", ""); }
		set { PlayerPrefs.SetString("lastLoadedAssetBundles", value); }
	}

	static void OnBundleDownloaded(string bundleName, bool loaded)
	{
		if (loaded)
		{
			instance.lastLoadedAssetBundles = LoginManager.assetsURL;
		}
	}

	void ValuesChanged()
	{
		if (InterfaceValuesChanged != null)
		{
			InterfaceValuesChanged();
		}
	}
}
