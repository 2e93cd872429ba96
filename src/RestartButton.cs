/*
 * Restarts the game through GameManager when a touch ends here.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour 
{
	void OnTouchUp()
	{
		GameManager.instance.RestartGame();
	}
}
