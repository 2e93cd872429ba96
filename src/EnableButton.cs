/*
 * Activates target and shows the banner while this object is enabled, and hides the banner on
 * disable.
 */
using UnityEngine;

public class EnableButton : MonoBehaviour 
{
	public GameObject target;
	
	void OnEnable () 
	{
		target.SetActive(true);
		AdManager.ShowBanner();
	}
	
	void OnDisable () 
	{
		AdManager.HideBanner();
	}
}
