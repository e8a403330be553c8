using System;
using UnityEngine;

/// <summary>
/// Loads the player's profile from the server after login and fills the profile, deck, shop and
/// trophies from it.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	public static ProfileManager instance;

	public event Action<float> OnProfileLoading;
	public event Action LoadingDone;
}
