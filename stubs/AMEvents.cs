// Stand-in for the AMEvents ads service: interstitials and the banner are counted and logged, nothing is shown.
using UnityEngine;

namespace AMEvents.Ad
{
	public static class Interstitial
	{
		public static int shown;

		public static void ShowInterstitial()
		{
			shown++;
			Debug.Log("[ads] interstitial shown");
		}
	}

	public static class Banner
	{
		static bool adsDisabled;
		public static int crossClicks;

		/// <summary>Ads stay on until a test's own call turns them off.</summary>
		public static void SetAdsDisabled(bool disabled)
		{
			adsDisabled = disabled;
		}

		public static bool IsAdDisabled()
		{
			return adsDisabled;
		}

		/// <summary>The banner's cross (no-ads) click.</summary>
		public static void OnCrossClicked()
		{
			crossClicks++;
			Debug.Log("[ads] banner cross clicked");
		}
	}
}
