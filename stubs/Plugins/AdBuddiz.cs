// Stand-in for the AdBuddiz Unity plug-in: an ad is ready only under a publisher key of AdBuddiz's form.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class AdBuddizBinding
{
	static string publisherKey;
	static bool ready;

	static AdBuddizBinding() { Host.Resetting += () => { publisherKey = null; ready = false; }; }

	public static void SetAndroidPublisherKey(string key)
	{
		publisherKey = key;
		ready = false;
	}

	public static void SetTestModeActive() { }

	// a key is a UUID: 8-4-4-4-12 hex digits
	public static void CacheAds()
	{
		ready = publisherKey != null && Regex.IsMatch(publisherKey, "^[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}$");
	}

	public static bool IsReadyToShowAd() { return ready; }

	public static void ShowAd()
	{
		if(!ready)
		{
			AdBuddizManager.Fail("NO_MORE_AVAILABLE_ADS");
			return;
		}
		Debug.Log("AdBuddiz interstitial shown");
		CacheAds();
	}
}

public static class AdBuddizManager
{
	public static event Action<string> didFailToShowAd;

	internal static void Fail(string reason)
	{
		if(didFailToShowAd != null)
			didFailToShowAd(reason);
	}
}
