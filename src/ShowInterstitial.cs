using UnityEngine;

/// <summary>
/// Show interstitial.
/// 
/// On being called, confirm if the interstitial should be called and call it.
/// </summary>
public class ShowInterstitial : MonoBehaviour 
{
	
	/// <summary>
	/// Start this instance.
    /// 
    /// Calls AdManager ShowInteritialAd on start.
	/// </summary>
	void Start () 
	{
		// This runs once when the object starts, so an ad is requested every time its scene loads.
		AdManager.ShowInterstitialAd();
    }
}
