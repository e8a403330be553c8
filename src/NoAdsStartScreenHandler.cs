/*
 * Purchase button handlers that set and clear the loading page's purchase flag, pausing its launch
 * ads countdown. A failed purchase also shows an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using AnalytiAll;
using AMEvents.Ad;

public class NoAdsStartScreenHandler : MonoBehaviour {
	public void OnBuyNoAdsButtonClick() {
		LoadingPageScript.InitiatePurchasingCallback ();
	}

    public void OnPurchaseComplete() {
        LoadingPageScript.PurchasingCompleteCallback();
    }

	public void OnPurchaseFailed () {
		Interstitial.ShowInterstitial ();
		LoadingPageScript.PurchasingCompleteCallback();
	}
}
