// Stand-in for the i-mobile ads SDK plugin (IMobile, IMobileSdkAdsUnityPlugin): no ads are shown; each call prints
// one line.
using System;

public static class IMobile {
	public static void Init() {
		Console.WriteLine("ad: init");
	}

	public static void ShowBanner(IMobileSdkAdsUnityPlugin.AdAlignPosition align, IMobileSdkAdsUnityPlugin.AdValignPosition valign) {
		Console.WriteLine("ad: banner " + align + " " + valign);
	}

	public static void HideBanner() {
		Console.WriteLine("ad: hide banner");
	}

	public static void ShowInterstitial() {
		Console.WriteLine("ad: interstitial");
	}
}

public static class IMobileSdkAdsUnityPlugin {
	// Only the names the scripts use.
	public enum AdAlignPosition { CENTER, Center }
	public enum AdValignPosition { TOP, Bottom }
}
