/*
 * Quits the application on any frame while Escape is held down.
 */
using UnityEngine;

public class QuitOnBack : MonoBehaviour {
	
	void Update () 
	{
		if(Input.GetKey(KeyCode.Escape)) Application.Quit();
	}
}
