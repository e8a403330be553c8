using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Server settings and the login of this device.
/// </summary>
public class LoginManager : MonoBehaviour
{
	public static LoginManager instance;
	public static string serverURL = "http://127.0.0.1:5080/";
	public static string assetsURL = serverURL + "assets/";
	public static string currentVersion = "1.0";
	public static string deviceID;

	public event Action<float> OnLoginProgress;

	public static IEnumerator SetPlayerName(string name) { throw new NotImplementedException(); }
}
