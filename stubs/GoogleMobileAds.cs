// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): a load always succeeds, and
// a show opens and then closes a blank ad, after which the ad must be loaded again.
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
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public bool IsLoaded() { return loaded; }

		public void LoadAd(AdRequest request)
		{
			Debug.Log("InterstitialAd stand-in: loaded a blank ad for " + adUnitId);
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("InterstitialAd stand-in: showing the blank ad of " + adUnitId);
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
