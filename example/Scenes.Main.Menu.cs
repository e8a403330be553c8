// The host's build of the main scene's managers, the menu's profile labels and the loading overlay.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void BuildMenu(GameObject managers, GameObject canvas, InterfaceManager menu)
	{
		// The music player keeps its own root (it outlives the scene) and wakes first: the overlay stops it on Awake.
		GameObject music = new GameObject("Music");
		music.SetActive(false);
		roots.Insert(0, music);
		music.AddComponent<NTMusic>();

		managers.AddComponent<Main>();
		managers.AddComponent<LoginManager>();
		managers.AddComponent<ProfileManager>();

		menu.goldLabel = Label("goldLabel", canvas);
		menu.metalLabel = Label("metalLabel", canvas);
		menu.expLabel = Label("expLabel", canvas);
		menu.levelLabel = Label("levelLabel", canvas);
		menu.ratingLabel = Label("ratingLabel", canvas);
		menu.playerName = Ui<InputField>("playerName", canvas);
		menu.expSlider = Ui<Slider>("expSlider", canvas);
		menu.ratingPad = Ui<Image>("ratingPad", canvas);
		menu.countryFlag = Ui<Image>("countryFlag", canvas);
		menu.padsForRating = Blanks("pad", 5);
		menu.flagsForCountries = Blanks("flag", 10);
		// The country choice: a button showing each flag, wired to SetPlayerCountry with its index.
		GameObject countries = Obj("Countries", canvas);
		for (int i = 0; i < menu.flagsForCountries.Length; i++)
		{
			int country = i;
			Button choice = Ui<Button>("country" + i, countries);
			choice.gameObject.AddComponent<Image>().sprite = menu.flagsForCountries[i];
			choice.onClick.AddPersistentListener(() => menu.SetPlayerCountry(country), "SetPlayerCountry");
		}
		menu.noAdsButton = Ui<Button>("noAdsButton", canvas);

		LoadingAtMainScript overlay = Ui<LoadingAtMainScript>("LoadingAtMain", canvas);
		overlay.progressUpdateSlider = Ui<Slider>("progressUpdateSlider", overlay.gameObject);
		overlay.progressUpdateSlider.value = 0.8f;
		// The settings panel is left out: it would read the sound volume while the overlay mutes it.
		overlay.panelsToPreload = menu.panels.GetRange(0, 3).ToArray();
	}
}
