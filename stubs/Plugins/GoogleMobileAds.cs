// Stand-in for the Google Mobile Ads (AdMob) Unity plug-in: blank placeholder ads, printed when shown.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top }

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddKeyword(string keyword) { return this; }
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		// AdMob refuses ad unit IDs not of its form
		public void LoadAd(AdRequest request)
		{
			loaded = adUnitId != null && Regex.IsMatch(adUnitId, @"^ca-app-pub-\d+/\d+$");
			if(!loaded && AdFailedToLoad != null)
				AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
		}

		public bool IsLoaded() { return loaded; }

		// releases the ad: it is no longer loaded and raises no more events
		public void Destroy() { loaded = false; AdClosed = null; AdFailedToLoad = null; }

		// the user closes it at once
		public void Show()
		{
			if(!loaded)
				return;
			loaded = false;
			Debug.Log("AdMob interstitial shown: " + adUnitId);
			if(AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() { Debug.Log("AdMob banner shown"); }
		public void Hide() { Debug.Log("AdMob banner hidden"); }
	}
}
