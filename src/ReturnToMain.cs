/*
 * On touch release it loads the "Main" scene, shows the loading screen and hides the banner.
 */
using UnityEngine;

public class ReturnToMain : MonoBehaviour 
{
	void OnTouchUp()
	{
		// Time.timeScale is global and survives scene loads, so a pause would otherwise carry into
		// the new scene.
		Time.timeScale = 1;
        Application.LoadLevel("Main");
		GameManager.instance.loadingScreen.SetActive(true);
		AdManager.HideBanner();
	}
}
