/*
 * On touch release it activates target, deactivates myObject and hides the ad banner.
 */
using UnityEngine;

public class SwitchGameObject : MonoBehaviour {
	
	public GameObject target;
	public GameObject myObject;
	
	void OnTouchUp()
	{
		target.SetActive(true);
		myObject.SetActive(false);
		AdManager.HideBanner();
	}
	
}
