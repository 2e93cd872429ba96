/*
 * On touch release it calls controller.PauzeGame, and it shows the banner while enabled and hides
 * it when disabled.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour 
{
	public InputController controller;
	
	void OnTouchUp()
	{
		controller.PauzeGame();
	}
	
	void OnEnable()
	{
		AdManager.ShowBanner();
	}
	
	void OnDisable()
	{
		AdManager.HideBanner();
	}
}
