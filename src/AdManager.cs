/*
 * Keeps one ad controller alive across scenes: it sets up an AdMob banner plus AdMob and AdBuddiz
 * interstitials, and other classes reach it through static calls. Awake picks the singleton and
 * reads the advertisements entries for the current platform. It records the first usable network
 * as the preferred one and creates a hidden top banner. ShowInterstitialAd tries the preferred
 * network first and falls back to the other, at most once per timeBetweenAds seconds. Failure
 * handlers can show the other network's ad instead, and a closed AdMob interstitial is destroyed
 * and replaced by a freshly loaded one.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour {

	/// <summary>
	/// Network an advertisements entry belongs to, chosen per entry in the inspector.
	/// </summary>
	public enum AdNetwork
	{
		Admob,
		Adbuddiz
	}
	
	/// <summary>
	/// Preferred interstitial network, which stays None until InitializeAds meets the first usable
	/// entry.
	/// </summary>
	private enum InterstitialNetwork
	{
		None,
		Admob,
		Adbuddiz
	}
			
	[Tooltip("Set to true if you test the game")]
	public bool testMode = false;
	
	[Tooltip("Minimum time (in seconds) between interstitial ads")]
	public int timeBetweenAds = 60;
	
	public string bannerID;
	
	/// <summary>
	/// Per-platform ad settings; only entries whose platform equals Application.platform and whose
	/// adID is non-empty are used, in array order.
	/// </summary>
	public AdDisplay[] advertisements;

	private InterstitialAd googleMobileInterstitialAd;
	private BannerView bannerView;
	/// <summary>
	/// Each matching AdMob entry overwrites this ID and creates a new interstitial, so the last
	/// such entry is the one kept.
	/// </summary>
	private string googleMobileInterstitialID;
	/// <summary>
	/// Realtime of the last interstitial shown; it starts at 0, so the first ad is allowed only
	/// once timeBetweenAds seconds have passed since startup.
	/// </summary>
	private float lastInterstitialTime;
	private InterstitialNetwork prioNetwork;
	
	void Awake()
	{
		// The second check lets an instance that the lazy getter already stored in _instance still
		// run initialization in its own Awake.
		if (_instance == null || _instance == this)
		{							
			//If I am the first instance, make me the Singleton (the lazy getter may have found me already)
			_instance = this;
			DontDestroyOnLoad(this);
			
			// Only the instance that becomes the singleton initializes, so duplicates never
			// register ads or banners twice.
			InitializeAds();
			RequestBanner();
		}
		else
		{
			//If a Singleton already exists and you find
			//another reference in scene, destroy it!
			if(this != _instance)
				Destroy(this.gameObject);
		}
	}
		
	//Create a Singleton for Admanager
	private static AdManager _instance;
	public static AdManager instance 
	{
		get 
		{
		    // Lazy lookup for calls made before any Awake has run; it searches the loaded scenes
		    // for an AdManager.
		    if(_instance == null)
			{
				_instance = FindObjectOfType<AdManager>();
				//Tell unity not to destroy this object when loading a new scene!
				DontDestroyOnLoad(_instance.gameObject);
			}
		    return _instance;
		}
	}
	

	void OnEnable()
	{
		// Subscribed here and removed in OnDisable, so a disabled or destroyed manager stops
		// receiving AdBuddiz failures.
		AdBuddizManager.didFailToShowAd += HandleAdbuddizFailedToLoad;
	}
	
	private void InitializeAds()
	{
		//Choose the right  adId based on platform and adnetwork
		for (int i=0; i<advertisements.Length; i++) 
		{
			if(Application.platform == advertisements[i].platform && !String.IsNullOrEmpty(advertisements[i].adID))
			{
				switch (advertisements[i].adNetwork) 
				{
				case AdNetwork.Admob:
					// The first matching entry in array order sets the priority, while later
					// entries of the other network still initialize as fallbacks; for example,
					// entries [Adbuddiz, Admob] on Android make AdBuddiz preferred and AdMob the
					// fallback.
					if(prioNetwork == InterstitialNetwork.None)
					{
						prioNetwork = InterstitialNetwork.Admob;
					}
					googleMobileInterstitialID = advertisements[i].adID;
					InitializeGoogleAds();			
					break;
				case AdNetwork.Adbuddiz:
					if(prioNetwork == InterstitialNetwork.None)
					{
						prioNetwork = InterstitialNetwork.Adbuddiz;
					}
					InitializeAdBuddiz(advertisements[i].adID);
					break;
				}	
			}		
		}
	}
	
	//----- Adbuddiz -----//
	
	private void InitializeAdBuddiz(string PublisherKey)
	{
		AdBuddizBinding.SetAndroidPublisherKey(PublisherKey);
		if(testMode)
		{
			AdBuddizBinding.SetTestModeActive();
		}
		// Caching preloads an ad so IsReadyToShowAd can later report true.
		AdBuddizBinding.CacheAds();
	}
	
	//----- Google Admob -----//
	
	//Initialize Google Admob Ads
	void InitializeGoogleAds()
	{	
		Debug.Log("InitializeGoogleAds" + String.IsNullOrEmpty(googleMobileInterstitialID));
		if(!String.IsNullOrEmpty(googleMobileInterstitialID))
		{
			googleMobileInterstitialAd = new InterstitialAd(googleMobileInterstitialID);		
		   	//Add events
			googleMobileInterstitialAd.AdClosed += HandleGoogleInterstitialClosed;
	    	googleMobileInterstitialAd.AdFailedToLoad += HandleGoogleInterstitialFailedToLoad;
			// Load an interstitial ad.
		    googleMobileInterstitialAd.LoadAd(CreateGoogleAdRequest());
		}		 
	}
	
	void RequestBanner()
	{
		// The guard keeps a single BannerView for the whole lifetime of the manager.
		if(bannerView == null)
		{
			Debug.Log("RequestBanner");
			bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Top);
			// Load a banner ad.
			bannerView.LoadAd(CreateGoogleAdRequest());
			// Hidden right after loading so it only appears when ShowBanner is called, for example
			// by menu objects on enable.
			bannerView.Hide();
		}
	}
	
	/// <summary>
	/// Static entry points route through instance, so callers need no reference to the manager.
	/// </summary>
	public static void ShowBanner()
	{
		instance.DoShowBanner();
	}
	
	public void DoShowBanner()
	{
		bannerView.Show();
	}
	
	public static void HideBanner()
	{
		instance.DoHideBanner();
	}
	
	public void DoHideBanner()
	{
		bannerView.Hide();
	}
	
	AdRequest CreateGoogleAdRequest()
	{		
		// Test mode adds test devices to the request; both variants carry the "game" keyword.
		if(testMode)
		{
			return new AdRequest.Builder().AddKeyword("game").AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").Build();
		}
		return new AdRequest.Builder().AddKeyword("game").Build();	
	}
		
	//Show interstitial ad based on network
	public static void ShowInterstitialAd()
	{
		instance.DoShowInterstitialAd();
	}
	
	public void DoShowInterstitialAd()
	{
		Debug.Log("ShowInterstitial");
		//Only show if we're ready
		if(Time.realtimeSinceStartup > lastInterstitialTime + timeBetweenAds)
		{
			Debug.Log("prioNetwork " + prioNetwork);
			// With prioNetwork None, no entry matched and no ad is shown.
			switch (prioNetwork) 
			{
				case InterstitialNetwork.Admob:
					Debug.Log("googleMobileInterstitialAd.IsLoaded() " + googleMobileInterstitialAd.IsLoaded());
					Debug.Log("AdBuddizBinding.IsReadyToShowAd() " + AdBuddizBinding.IsReadyToShowAd());
					if(googleMobileInterstitialAd.IsLoaded())
					{
						ShowGoogleInterstitialAd();
					}
					else if(AdBuddizBinding.IsReadyToShowAd())
					{
						ShowAdbuddizInterstitialAd();	
					}
					break;
				case InterstitialNetwork.Adbuddiz:
					Debug.Log("AdBuddizBinding.IsReadyToShowAd() " + AdBuddizBinding.IsReadyToShowAd());
					// The null check is needed because AdMob may have no matching entry when
					// AdBuddiz is preferred.
					Debug.Log("googleMobileInterstitialAd.IsLoaded() " + (googleMobileInterstitialAd != null && googleMobileInterstitialAd.IsLoaded()));
					if(AdBuddizBinding.IsReadyToShowAd())
					{
						ShowAdbuddizInterstitialAd();	
					}
					else if(googleMobileInterstitialAd != null && googleMobileInterstitialAd.IsLoaded())
					{
						ShowGoogleInterstitialAd();
					}
					break;	
			}
		}	
	}
		
	private void ShowGoogleInterstitialAd()
	{
		googleMobileInterstitialAd.Show();
		// The cooldown resets only when an ad is actually shown, so attempts with nothing loaded
		// don't delay the next one.
		lastInterstitialTime = Time.realtimeSinceStartup;
	}
		
	private void ShowAdbuddizInterstitialAd()
	{
		AdBuddizBinding.ShowAd();
		lastInterstitialTime = Time.realtimeSinceStartup;
	}	
	
	//Handle Google Admob Events
	public void HandleGoogleInterstitialClosed(object sender, EventArgs args)
	{
        // An interstitial shows only once. Its handlers are removed and it is destroyed, then a
        // fresh ad is created and loaded.
        googleMobileInterstitialAd.AdClosed -= HandleGoogleInterstitialClosed;
        googleMobileInterstitialAd.AdFailedToLoad -= HandleGoogleInterstitialFailedToLoad;
        googleMobileInterstitialAd.Destroy();
		// Recreates the interstitial from the stored googleMobileInterstitialID and subscribes the
		// handlers again.
		InitializeGoogleAds();
	}
		
	public void HandleGoogleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	    Debug.Log("HandleGoogleInterstitialFailedToLoad event received with message: " + args.Message);
		//Switch to other network if available
		if(prioNetwork == InterstitialNetwork.Admob && AdBuddizBinding.IsReadyToShowAd())
		{
			ShowAdbuddizInterstitialAd();
		}
	}

	//Handle Adbuddiz events
	private void HandleAdbuddizFailedToLoad(String adBuddizError)
	{
	    Debug.Log("HandleAdbuddizFailedToLoad event received with message: " + adBuddizError);
		//Switch to other network if available
		if(prioNetwork == InterstitialNetwork.Adbuddiz && googleMobileInterstitialAd != null && googleMobileInterstitialAd.IsLoaded())
		{
			ShowGoogleInterstitialAd();
		}
	}
	
	void OnDisable()
	{
		AdBuddizManager.didFailToShowAd -= HandleAdbuddizFailedToLoad;
	}
}

[System.Serializable]
public class AdDisplay
{
	[SerializeField]
	public AdManager.AdNetwork adNetwork;
	public string adID;
	public RuntimePlatform platform = RuntimePlatform.Android;
}
