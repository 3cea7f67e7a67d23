// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): a load succeeds unless NoFill
// is set, and a show opens and then closes a blank ad. As in the plug-in, an interstitial is single-use:
// once shown it loads no more, and a new one must be made for the next ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		// Set by a test for an ad network that has no ad to give.
		public static bool NoFill;

		readonly string adUnitId;
		bool loaded;
		bool shown;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public bool IsLoaded() { return loaded; }

		public void LoadAd(AdRequest request)
		{
			if (shown || NoFill)
			{
				if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = shown ? "this interstitial was already shown" : "no fill" });
				return;
			}
			Debug.Log("InterstitialAd stand-in: loaded a blank ad for " + adUnitId);
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			shown = true;
			Debug.Log("InterstitialAd stand-in: showing the blank ad of " + adUnitId);
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}
}
