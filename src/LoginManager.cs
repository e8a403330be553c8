using System;
using System.Collections;
using UnityEngine;
using AMUtils;

/// <summary>
/// Server settings and the login of this device: when the main scene starts it asks the server
/// for the device's uid, then starts the profile load.
/// </summary>
public class LoginManager : MonoBehaviour
{
	public static LoginManager instance;
	public static string serverURL = "http://127.0.0.1:5080/";
	public static string assetsURL = serverURL + "assets/";
	public static string currentVersion = "1.0";

	public event Action<float> OnLoginProgress;

	/// <summary>
	/// Made once and kept in PlayerPrefs, so the device keeps its profile.
	/// </summary>
	public static string deviceID
	{
		get
		{
			if (!PlayerPrefs.HasKey("deviceID"))
			{
				PlayerPrefs.SetString("deviceID", Guid.NewGuid().ToString("N"));
			}
			return PlayerPrefs.GetString("deviceID");
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		StartCoroutine(Login());
	}

	IEnumerator Login()
	{
		// One frame first, so every listener of the scene has subscribed.
		yield return null;
		LoginProgress(0f);
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", deviceID);
		WWW request = new WWW(serverURL + "api/method/login", form);
		while (!request.isDone)
		{
			yield return null;
		}
		AMJSONObject answer = StatusAnswer(request);
		if (answer == null)
		{
			// Back to the loading page, which checks the connection and retries.
			Debug.LogWarning("Login failed: " + (request.error ?? request.text));
			LoadingPageScript.LoadMainPageScene();
			yield break;
		}
		BaseProfile.instance.uniqueid = answer.GetField("uid").str;
		LoginProgress(1f);
		yield return null;
		ProfileManager.instance.LoadProfile();
	}

	void LoginProgress(float value)
	{
		if (OnLoginProgress != null)
		{
			OnLoginProgress(value);
		}
	}

	/// <summary>
	/// Sends the new name; the name the server stored is kept.
	/// </summary>
	public static IEnumerator SetPlayerName(string name)
	{
		WWWForm form = new WWWForm();
		form.AddField("UID", BaseProfile.instance.uniqueid);
		form.AddField("NAME", name);
		WWW request = new WWW(serverURL + "api/method/set_name", form);
		while (!request.isDone)
		{
			yield return null;
		}
		AMJSONObject answer = StatusAnswer(request);
		if (answer != null)
		{
			BaseProfile.instance.playerName = answer.GetField("name").str;
		}
		else
		{
			Debug.LogWarning("The name was not stored: " + (request.error ?? request.text));
		}
	}

	/// <summary>
	/// The answer of a server call that went through with "status": true, or null.
	/// </summary>
	public static AMJSONObject StatusAnswer(WWW request)
	{
		AMJSONObject answer = request.error == null ? new AMJSONObject(request.text, false) : null;
		return answer != null && answer.HasField("status") && answer.GetField("status").b ? answer : null;
	}
}
