/*
 * Drives the last stretch of the loading bar while login and profile loading run, and keeps sound
 * muted for that time. When the profile manager signals that loading is done, each listed popup
 * panel is opened and closed once, and then this object destroys itself. Destroying it restores
 * the volume, restarts the music and unsubscribes from the managers' events. A 15-second realtime
 * fallback reloads the loading scene if preloading never finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AnalytiAll;

public class LoadingAtMainScript : MonoBehaviour
{
	public Slider progressUpdateSlider;

	public PopupPanel[] panelsToPreload;
	float currentVolume;
	
    /// <summary>
    /// Static, so the scene-opened event is logged once per app run, even when the scene is
    /// reloaded.
    /// </summary>
    private static bool launchReported = false;

    void Awake()
	{
        if (!launchReported) {
            launchReported = true;
            EventManager.LogEvent("Asset Bundles Loading - Scene Opened Successfully");
        }

		currentVolume = NTSound.volume;
		NTSound.volume = 0f;

		NTMusic.instance.Stop();

		LoginManager.instance.OnLoginProgress += UpdateSliderOnLogin;
        ProfileManager.instance.OnProfileLoading += UpdateSliderOnProfileLoad;
		ProfileManager.instance.LoadingDone += RunOnProfileLoad;
	}


	public void UpdateSliderOnLogin(float value) {
		if (progressUpdateSlider == null) {
			return;
		}
		// Login fills 0.80 to 0.85. The loading page leaves the bar at 0.8.
		progressUpdateSlider.value = 0.8f + 0.05f * value;
	}


	public void UpdateSliderOnProfileLoad(float value) {
		if (progressUpdateSlider == null) {
			return;
		}
		// Profile loading fills 0.85 to 1.0. For example, a value of 0.5 gives 0.925.
		progressUpdateSlider.value = 0.85f + 0.15f * value;
	}


	public void RunOnProfileLoad () {
		StartCoroutine (PreloadPanels ());
		StartCoroutine (ResetLoaderIfStucked ());
	}


	IEnumerator ResetLoaderIfStucked () {
		yield return new WaitForSecondsRealtime (15f);
		LoadingPageScript.LoadMainPageScene ();
	}


	IEnumerator PreloadPanels () {
		int panelCount = panelsToPreload.Length;

		// Waits one physics step before the first panel is opened.
		yield return new WaitForFixedUpdate ();

		for (int i = 0; i < panelCount; ++i) {
			if (panelsToPreload[i] == null) {
				continue;
			}
			panelsToPreload[i].OpenPanel (false);
			yield return new WaitForFixedUpdate ();
			panelsToPreload[i].ClosePanel ();
			yield return null;
		}
		yield return null;
		// Destroying the GameObject also stops its running coroutines, so the 15-second fallback
		// does not fire after a finished preload.
		Destroy (gameObject);
	}

	void OnDestroy () {
		NTSound.volume = currentVolume;
		NTMusic.instance.Play();
		StopCoroutine (ResetLoaderIfStucked ());
		if (LoginManager.instance != null) {
				LoginManager.instance.OnLoginProgress -= UpdateSliderOnLogin;
		}
		if (ProfileManager.instance != null) {
				ProfileManager.instance.OnProfileLoading -= UpdateSliderOnProfileLoad;
			ProfileManager.instance.LoadingDone -= RunOnProfileLoad;
		}
	}
}
