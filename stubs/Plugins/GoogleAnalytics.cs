// Stand-in for the Google Analytics Unity plug-in: screen hits are printed.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; }

	public void LogScreen(string title) { Debug.Log("analytics screen: " + title); }
}
