using System;

/// <summary>
/// The player's profile: currencies, experience, rating, name, country, deck and app state.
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
	public static int[] expToNextLevel;

	public event Action InterfaceValuesChanged;

	public int gold;
	public int metal;
	public int exp;
	public int level;
	public int trunkExp;
	public int rating;
	public string playerName;
	public int playerCountry;
	public Deck playersDeck;
	public int currentSet;
	public bool tutorial;
	public string uniqueid;
	public bool appWasRated;
	public bool loseGame;
	public bool isLoyalUser;
	public bool rateDialogNeeded;
	public string lastLoadedAssetBundles;
}
