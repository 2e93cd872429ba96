/*
 * On touch release, loads the Game scene and shows the loading screen hidden at start.
 */
using UnityEngine;

public class PlayGame : MonoBehaviour 
{
    public GameObject loadingScreen;

	void Start ()
    {
        loadingScreen.SetActive(false);
	}

    void OnTouchUp()
    {
        Application.LoadLevel("Game");
        loadingScreen.SetActive(true);
    }
}
