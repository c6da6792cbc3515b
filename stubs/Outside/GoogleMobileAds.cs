// Stands in for Google Mobile Ads (GoogleMobileAds.Api): an interstitial that loads at once and prints when shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string unitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show() { Console.WriteLine("[ads] interstitial"); }
	}
}
