/*
 * Runs the startup loading screen. It probes the asset server for this platform, asks the backend
 * whether this client version is current, and shows an outdated panel with a store button if not.
 * It then loads the asset bundle manifest, shows either the launch animation or a fast-reload
 * interstitial, and may run an ads countdown that pauses while a purchase is in progress. Finally
 * it loads the main scene from its bundle and maps download progress onto the slider. Any download
 * or network failure stops all work and retries by reloading this same scene once connectivity
 * returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AssetBundles;
using AnalytiAll;
using AMEvents.Ad;
using AMUtils;

public class LoadingPageScript : MonoBehaviour
{
	public string sceneAssetBundle;
	public string sceneName;

	private bool isPluginsInited;

	[Tooltip("Progress from 0f to 1f")]
	public Slider progressUpdateSlider;

	public Text errorText;

	public Button storeButton;

	public PopupPanel badVersionPanel;

	public UnityIAPShop iapShop;

    /// <summary>
    /// Set true by LoadMainPageScene and cleared in OnDestroy. When true, the shots are shown at
    /// once and the interstitial or rate-dialog path replaces the animation.
    /// </summary>
    public static bool fastLoad = false;

	public Image[] shots;

	public float currentMusicValue;

	private float sliderValueBeforeNextStep;

	/// <summary>
	/// Static and set in OnDestroy, so the start event and the launch ads countdown only happen on
	/// the first loading page of a run.
	/// </summary>
	private static bool launchReported = false;

	/// <summary>
	/// Toggled from outside through the two static callbacks. While it is true, the launch
	/// countdown halts and loading waits.
	/// </summary>
	private static bool purchaseInitiated = false;

	/// <summary>
	/// The countdown shows 10, 9, 8, 7, 6 and 5, with 1.5 s between each. Once the counter drops to
	/// 4, which is below 5, the popup closes and an interstitial shows, after about 7.5 s in total.
	/// </summary>
	private int adsLaunchTimerStart = 10;
	private int adsLaunchTimerEnd = 5;

	/// <summary>
	/// Stays true while the slider creeps up on its own. While it is true, successful download
	/// callbacks are ignored.
	/// </summary>
	private bool initialLoading = true;

	public static void LoadMainPageScene () {
		fastLoad = true;
		SceneManager.LoadScene ("LoadingPage");
	}

	public static void InitiatePurchasingCallback () {
		purchaseInitiated = true;
	}

	public static void PurchasingCompleteCallback () {
		purchaseInitiated = false;
	}

	void Awake() {
        if (!launchReported) {
            EventManager.LogEvent("Application Start");
        }
		PlayerPrefs.SetString ("sceneAssetBundle", sceneAssetBundle);
		initialLoading = true;
		// Subscribed before any loading starts, so a failure from any download lands in the
		// reconnect flow.
		AssetBundleManager.onDownloadingFinish += OnDownloadingFinished;
		StartCoroutine(IncreaseSliderValue());

		currentMusicValue = NTMusic.volume;
		NTMusic.volume = 0f;

		if (shots != null && shots.Length > 0) {
			for (int i = 0; i < shots.Length; ++i) {
				if (shots[i] != null) {
                    // On a fast reload the shots are visible at once; otherwise Animate reveals
                    // them one by one.
                    shots[i].enabled = fastLoad;
				}
			}
		}
	}

	void Start()
	{
        StartCoroutine(LoadNewLevel());
		Main.AddEmptyBackAction ();
	}

	IEnumerator Animate () {
		yield return new WaitForSeconds (0.5f);
		// After 0.5 s, each shot appears with a sound and then a pause of 0.05 s plus 0.15 to 0.2
		// s.
		for (int i = 0; i < shots.Length; i++) {
			if (shots[i] != null) {
				shots [i].enabled = true;
				NTSound.PlayOneShot ("ShotSound");
				yield return new WaitForSeconds (0.05f);
				yield return new WaitForSeconds (UnityEngine.Random.Range (0.15f, 0.2f));
			}
		}
	}


	IEnumerator LoadNewLevel()
	{
		yield return null;
		Localization.ResetLanguage (Localization.GetDeviceLang (), true);
		
		bool isAssetsExist = false;
		bool isClientAllowed = false;
		
		Debug.Log (LoginManager.assetsURL + AssetBundles.Utility.GetPlatformName () + "/");
		// Probes the platform's asset folder. Success or a 403 both count as assets existing. A
		// 404 leaves them missing, which leads to the outdated panel. Any other error while the
		// device is offline goes straight to the reconnect flow.
		WWW request = new WWW (LoginManager.assetsURL + AssetBundles.Utility.GetPlatformName () + "/");
		while (!request.isDone) {
			yield return null;
		}
		if (request.error == null) {
			isAssetsExist = true;
		} else if (request.error.Contains ("403")) {
			isAssetsExist = true;
		} else if (!request.error.Contains ("404")) {
			request.Dispose ();
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				OnDownloadingFinished("get_assets_version",false);
				yield break;
			}
		}
		request.Dispose ();

		WWWForm versionForm = new WWWForm ();
		versionForm.AddField ("DEVICE_ID", LoginManager.deviceID);
		versionForm.AddField("clientVersion", LoginManager.currentVersion);
		// A successful response whose text contains "Error" lets the client through without any
		// version comparison.
		request = new WWW (LoginManager.serverURL + "api/method/get_current_version", versionForm);
		while (!request.isDone) {
			yield return null;
		}
		if (request.error == null) {
			if (request.text.Contains("Error")) {
				isClientAllowed = true;
				request.Dispose ();
			} else {
				AMJSONObject jobj = new AMJSONObject (request.text, false);
				request.Dispose ();
				if (jobj.HasField ("current_version")) {
					Debug.Log (LoginManager.currentVersion + " / " + jobj.GetField ("current_version").str);
					string[] serverVersion = jobj.GetField ("current_version").str.Split (new char[]{'.'});
					string[] clientVersion = LoginManager.currentVersion.Split (new char[]{'.'});
					int sVersion, cVersion;
					// Compares the major part, then the minor part, and both strings need the same
					// number of parts, at least two. For example, server "2.3" and client "2.4"
					// are allowed, server "3.0" and client "2.9" are not, and "2.3" against
					// "2.3.1" is not.
					if (serverVersion.Length == clientVersion.Length && serverVersion.Length > 1 && Int32.TryParse (serverVersion [0], out sVersion) && Int32.TryParse (clientVersion [0], out cVersion) && sVersion <= cVersion) {
						if (sVersion < cVersion) {
							isClientAllowed = true;
						} else if (Int32.TryParse (serverVersion [1], out sVersion) && Int32.TryParse (clientVersion [1], out cVersion) && sVersion <= cVersion) {
							isClientAllowed = true;
						}
					}
				}
				// The store link is chosen by platform from the "urls" object. The button is shown
				// only when a link exists.
				string storeURL = null;
				if (!isClientAllowed) {
					if (jobj.HasField ("urls")) {
						jobj = jobj.GetField ("urls");
						if (Application.platform == RuntimePlatform.Android) {
							if (jobj.HasField ("google")) {
								storeURL = jobj.GetField ("google").str;
							}
						} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
							if (jobj.HasField ("ios")) {
								storeURL = jobj.GetField ("ios").str;
							}
						}
						if (!string.IsNullOrEmpty (storeURL)) {
							if (storeButton != null) {
								storeButton.gameObject.SetActive (true);
								storeButton.onClick.RemoveAllListeners ();
								storeButton.onClick.AddListener (delegate() {
									Application.OpenURL (storeURL);
								});
							}
						} else {
							if (storeButton != null) {
								storeButton.gameObject.SetActive (false);
							}
						}
					}
					if (!string.IsNullOrEmpty (storeURL)) {
						if (storeButton != null) {
							storeButton.onClick.RemoveAllListeners ();
							storeButton.onClick.AddListener (delegate() {
								Application.OpenURL (storeURL);
							});
						}
					} else {
						if (storeButton != null) {
							storeButton.gameObject.SetActive (false);
						}
					}
				}
			}
		} else {
			// A failed version request is treated as a connection error.
			request.Dispose ();
			OnDownloadingFinished("get_current_version", false);
			yield break;
		}
		
		
		// A missing current_version field also leaves the client disallowed. Clearing
		// initialLoading stops the slider creep before the panel opens.
		if (!isAssetsExist || !isClientAllowed) {
			EventManager.LogEvent("Client is Outdated", Main.toDictionary ("clientVersion", LoginManager.currentVersion));
			initialLoading = false;
			if (badVersionPanel != null) {
				badVersionPanel.OpenPanel (false);
			}
			yield break;
		}


		// The manifest must be loaded before any bundle or scene can be requested.
		yield return StartCoroutine(Initialize());

        if (fastLoad) {
            // On a fast reload, either the rate dialog is flagged or, after a 1 s pause, an
            // interstitial shows.
            if (!BaseProfile.instance.appWasRated && !BaseProfile.instance.loseGame && BaseProfile.instance.isLoyalUser) {
                BaseProfile.instance.rateDialogNeeded = true;
            } else {
                yield return new WaitForSeconds(1f);
                yield return null;
                Interstitial.ShowInterstitial();
                yield return new WaitForSeconds(0.75f);
            }
        } else {
            BaseProfile.instance.loseGame = false;
            if (shots != null && shots.Length > 0) {
                yield return StartCoroutine(Animate());
            } else {
                yield return null;
            }
        }

		// The ads countdown runs only on the first launch of the run, only when ads are enabled,
		// and only when the profile's last bundle source matches the current assets URL.
		if (!launchReported && !Banner.IsAdDisabled () && BaseProfile.instance.lastLoadedAssetBundles.Equals (LoginManager.assetsURL)) {
			
			PopupPanel adsAtLaunchPopup = null;
			if (iapShop != null) {
				adsAtLaunchPopup = iapShop.shopPopup.GetComponent<PopupPanel>();
				adsAtLaunchPopup.OpenPanel(false);
			}
			int adsTimer = adsLaunchTimerStart;
			while (!purchaseInitiated) {
				errorText.text = Localization.GetText ("applaunch") + " " + adsTimer + "...";
				adsTimer--;
				if (adsTimer < adsLaunchTimerEnd) {
					if (adsAtLaunchPopup != null) {
						adsAtLaunchPopup.ClosePanel();
					}
					Interstitial.ShowInterstitial();
					yield return new WaitForSeconds(1f);
					break;
				}
				yield return new WaitForSeconds (1.5f);
			}
			errorText.text = string.Empty;

			// Blocks until the purchase completes or fails.
			while (purchaseInitiated) {
				yield return null;
			}
		}
		initialLoading = false;
		
		yield return null;
		if (progressUpdateSlider != null) {
			// Captures the slider value so that scene download progress is mapped from this point.
			sliderValueBeforeNextStep = progressUpdateSlider.value;
		}
		
		yield return StartCoroutine(InitializeLevelAsync (sceneName, false));
        if (progressUpdateSlider != null) {
            // Leaves the bar at 0.8, where the main scene's loader continues.
            progressUpdateSlider.value = 0.8f;
		}
		yield return null;
	}
	
	protected IEnumerator Initialize () {
		AssetBundleManager.SetSourceAssetBundleURL(LoginManager.assetsURL);
		AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize();
		if (request != null) {
			yield return StartCoroutine(request);
		}
	}
	
	/// <summary>
	/// Adds 0.0005 per frame until the value passes 0.1, which takes about 200 frames from zero.
	/// That value is then recorded as the base for the next step.
	/// </summary>
	IEnumerator IncreaseSliderValue() {
		while (initialLoading) {
			if (progressUpdateSlider != null) {
				if (progressUpdateSlider.value > 0.1f) {
					sliderValueBeforeNextStep = progressUpdateSlider.value;
					initialLoading = false;
					yield break;
				}
				progressUpdateSlider.value += 0.0005f;
			} else {
				yield break;
			}
			yield return null;
		}
		yield return null;
	}

	void SetSliderValue(float value) {
		if (progressUpdateSlider != null) {
			// Async operation progress maps the base value up to 0.8.
			progressUpdateSlider.value = sliderValueBeforeNextStep + (0.8f - sliderValueBeforeNextStep) *  value;
		}
	}

	void SetSliderValue(string dName, float value) {
		if (dName.Equals (sceneAssetBundle) && progressUpdateSlider != null) {
			// Only the scene bundle's download moves the bar, up to 0.6. For example, a base of
			// 0.1 with progress 0.5 gives 0.35.
			progressUpdateSlider.value = sliderValueBeforeNextStep + (0.6f - sliderValueBeforeNextStep) *  value;
		}
	}
	
	/// <summary>
	/// A success while initialLoading is true is ignored. A success for the scene bundle re-bases
	/// the slider. Any other case, including a success for another name after initial loading,
	/// takes the error path.
	/// </summary>
	void OnDownloadingFinished (string dName, bool status) {
		// Stopped by name because it was started by name.
		StopCoroutine ("SetFirstLaunchWarning");
		if (status) {
			if (initialLoading) {
				return;
			}
			if (dName.Equals (sceneAssetBundle)) {
				if (progressUpdateSlider != null) {
					sliderValueBeforeNextStep = progressUpdateSlider.value;
				}
				return;
			}
		}

        EventManager.LogEvent("Asset Bundles Loading - Connection Error");

		if (AssetBundleManager.goInstanse != null) {
			AssetBundleManager.goInstanse.StopAllCoroutines ();
		}
		AssetBundleManager.FlushAllDownloads ();
		// Stops LoadNewLevel and the slider coroutines before the retry coroutine starts.
		StopAllCoroutines ();

		StartCoroutine (StopAllAndReload (Localization.GetText ("wifi_error")));

	}

	IEnumerator StopAllAndReload (string message) {

		if (errorText != null) {
			errorText.text = message;
		}

		// Shows the message, waits 3 s, and then polls every 3 s until the device reports it is
		// reachable.
		yield return new WaitForSeconds (3f);
		while (Application.internetReachability == NetworkReachability.NotReachable) {
			yield return new WaitForSeconds (3f);
		}
		float startTime = Time.timeSinceLevelLoad;
		// A ping reply within 3 s reloads the scene. Otherwise the ping is discarded and a new one
		// is tried after another 3 s.
		Ping ping = new Ping ("8.8.8.8");
		while (true) {
			if (ping.isDone) {
				LoadMainPageScene ();
				break;
			} else if (Time.timeSinceLevelLoad - startTime > 3f) {
				ping.DestroyPing ();
				yield return new WaitForSeconds (3f);
				startTime = Time.timeSinceLevelLoad;
				ping = new Ping ("8.8.8.8");
			}
			
			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator SetFirstLaunchWarning() {
		float startTime = Time.timeSinceLevelLoad;
		while (true) {
			// Shows the first-launch text once 10 s have passed without this coroutine being
			// stopped.
			if (Time.timeSinceLevelLoad - startTime > 10f) {

                EventManager.LogEvent("Asset Bundles Loading - Downloading From Server");
                if (errorText != null) {
					errorText.text = Localization.GetText ("firstlaunch");
				}
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	protected IEnumerator InitializeLevelAsync (string levelName, bool isAdditive) {
		float startTime = Time.realtimeSinceStartup;
		// The progress handlers stay subscribed only while the request runs. A null request logs
		// an error and loads nothing.
		AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(sceneAssetBundle, levelName, isAdditive);
		if (request != null) {

			StartCoroutine("SetFirstLaunchWarning");

			AssetBundleManager.onDownloadingProgress += SetSliderValue;
			AssetBundleManager.onAnyAsyncOperation += SetSliderValue;
			yield return StartCoroutine(request);
			AssetBundleManager.onDownloadingProgress -= SetSliderValue;
			AssetBundleManager.onAnyAsyncOperation -= SetSliderValue;
		} else {
            EventManager.LogEvent("Asset Bundles Loading - Error");
			yield break;
		}
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		Debug.Log ("Finished loading scene " + levelName + " in " + elapsedTime + " seconds");
		
	}

	/// <summary>
	/// Marks the launch as reported, restores the music volume, removes every handler, and clears
	/// fastLoad.
	/// </summary>
	void OnDestroy () {
        launchReported = true;
        NTMusic.volume = currentMusicValue;
		AssetBundleManager.onDownloadingFinish -= OnDownloadingFinished;
		AssetBundleManager.onDownloadingProgress -= SetSliderValue;
		AssetBundleManager.onAnyAsyncOperation -= SetSliderValue;
		Main.RemoveBackAction ();
        fastLoad = false;
	}
}
