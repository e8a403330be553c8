// The host's build of the "LoadingPage" scene (the first scene).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildLoadingPage()
	{
		GameObject canvas = Root("Canvas");
		LoadingPageScript page = Ui<LoadingPageScript>("LoadingPage", canvas);
		page.sceneAssetBundle = "mainmenu";
		page.sceneName = MainScene;
		page.progressUpdateSlider = Ui<Slider>("progressUpdateSlider", canvas);
		page.errorText = Label("errorText", canvas);
		page.storeButton = Ui<Button>("storeButton", canvas);
		page.badVersionPanel = Panel("badVersionPanel", canvas);
		Label("updateText", page.badVersionPanel.gameObject, "A new version is available");
		page.storeButton.transform.SetParent(page.badVersionPanel.transform, false);
		page.shots = new Image[3];
		for (int i = 0; i < page.shots.Length; i++)
		{
			page.shots[i] = Ui<Image>("shot" + i, canvas);
			page.shots[i].sprite = Blank("shot" + i);
		}
	}
}
