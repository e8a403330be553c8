using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AMUtils;

/// <summary>
/// Loads the player's profile from the server after login and fills the profile, deck and shop
/// from it; the trophy slots and the server time are kept for TrophyManager.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	public static ProfileManager instance;

	public event Action<float> OnProfileLoading;
	public event Action LoadingDone;

	/// <summary>
	/// The profile's trophy slots as the server sent them, and the server's time (epoch ms).
	/// </summary>
	public AMJSONObject trophySlots;
	public string serverTime;

	void Awake()
	{
		instance = this;
	}

	public void LoadProfile()
	{
		StartCoroutine(IELoadProfile());
	}

	IEnumerator IELoadProfile()
	{
		ProfileLoading(0f);
		WWWForm form = new WWWForm();
		form.AddField("UID", BaseProfile.instance.uniqueid);
		WWW request = new WWW(LoginManager.serverURL + "api/method/get_profile", form);
		while (!request.isDone)
		{
			yield return null;
		}
		AMJSONObject answer = LoginManager.StatusAnswer(request);
		if (answer == null)
		{
			// Back to the loading page, which checks the connection and retries.
			Debug.LogWarning("Profile load failed: " + (request.error ?? request.text));
			LoadingPageScript.LoadMainPageScene();
			yield break;
		}
		ProfileLoading(0.5f);
		yield return null;

		BaseProfile profile = BaseProfile.instance;
		profile.uniqueid = answer.GetField("uid").str;
		// Sets the level and the experience within it too.
		profile.exp = (int)answer.GetField("exp").n;
		profile.playerName = answer.GetField("name").str;
		profile.playerCountry = (int)answer.GetField("country").n;
		profile.gold = (int)answer.GetField("gold").n;
		profile.metal = (int)answer.GetField("metal").n;
		profile.rating = (int)answer.GetField("rating").n;

		Deck deck = new Deck();
		foreach (AMJSONObject card in answer.GetField("cards").list)
		{
			deck.AddCardToDeck((int)card.GetField("id").n, (int)card.GetField("count").n, (int)card.GetField("level").n, (int)card.GetField("shop_cost").n);
		}
		// Setups the player saved on this device win over the server's.
		List<AMJSONObject> setups = answer.GetField("setups").list;
		for (int i = 0; i < deck.setup.Length && i < setups.Count; i++)
		{
			if (!PlayerPrefs.HasKey("playerSetup_" + i))
			{
				deck.setup[i] = setups[i].list.ConvertAll(x => (int)x.n);
			}
		}
		profile.playersDeck = deck;

		ShopBalance.ClearBalance();
		foreach (AMJSONObject row in answer.GetField("shop").list)
		{
			ShopBalance.AddString((int)row.GetField("id").n, row.GetField("type").str, (int)row.GetField("cost").n, (int)row.GetField("count").n, row.GetField("cost_type").str);
		}

		trophySlots = answer.GetField("trophies");
		serverTime = answer.GetField("server_time").str;

		ProfileLoading(1f);
		yield return null;
		if (LoadingDone != null)
		{
			LoadingDone();
		}
	}

	void ProfileLoading(float value)
	{
		if (OnProfileLoading != null)
		{
			OnProfileLoading(value);
		}
	}
}
