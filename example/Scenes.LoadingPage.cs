// The host's build of the "LoadingPage" scene (the first scene).
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildLoadingPage()
	{
		GameObject canvas = Root("Canvas");
		LoadingPageScript page = Ui<LoadingPageScript>("LoadingPage", canvas);
		page.sceneAssetBundle = "mainmenu";
		page.sceneName = MainScene;
		// The loading popup shows the page's slider with "Loading N%" (wired as the scene wires it).
		LoadingPopup loading = Ui<LoadingPopup>("LoadingPopup", canvas);
		page.progressUpdateSlider = Ui<Slider>("progressUpdateSlider", loading.gameObject);
		loading.progressBar = page.progressUpdateSlider;
		loading.progressLabel = Label("progressLabel", loading.gameObject);
		page.progressUpdateSlider.onValueChanged.AddPersistentListener(loading.SetProgress);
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
		page.iapShop = Ui<UnityIAPShop>("iapShop", canvas);
		page.iapShop.shopPopup = BuildNoAdsPopup(canvas);
	}

	/// <summary>The no-ads offer: the buy button is an IAP button whose press and result reach NoAdsStartScreenHandler.</summary>
	static GameObject BuildNoAdsPopup(GameObject canvas)
	{
		PopupPanel popup = Panel("noAdsPopup", canvas);
		NoAdsStartScreenHandler handler = popup.gameObject.AddComponent<NoAdsStartScreenHandler>();
		Label("noAdsText", popup.gameObject, "No more ads");
		IAPButton buy = Ui<IAPButton>("buyButton", popup.gameObject);
		buy.productId = "noads";
		buy.GetComponent<Button>().onClick.AddPersistentListener(handler.OnBuyNoAdsButtonClick);
		buy.onPurchaseComplete.AddPersistentListener(handler.OnPurchaseComplete);
		buy.onPurchaseFailed.AddPersistentListener(handler.OnPurchaseFailed);
		Ui<Button>("closeButton", popup.gameObject).onClick.AddPersistentListener(popup.ClosePanel);
		return popup.gameObject;
	}
}
