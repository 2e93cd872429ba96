/*
 * Tracks distance, dash bonus and score for a run and switches between playing, paused, game-over
 * and restarted states. Setting distance recomputes score, and setting score updates scoreText, so
 * values flow from distance to score to the display. Each state change toggles whether
 * inputController or buttontouchControl accepts presses.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	public TextMesh scoreText;
	public TextMesh dashBonusText;
	
	public InputController inputController;
	public LevelManager levelManager;
	public GameObject gameOverObject;
	
	public TextMesh finalDistance;
	public TextMesh finalDash;
	public TextMesh finalScore;
	
	public TouchController buttontouchControl;
	
	public GameObject loadingScreen;
	
	private float _score;
	public float score
	{
		get { return _score; }
		set { _score = value; scoreText.text = Mathf.Round(_score).ToString(); }
	}
		
	private float _distance;
	public float distance
	{
		get { return _distance; }
		set { 
			_distance = value; 
			// Score is distance plus the accumulated dash bonus; for example, a distance of 120.4
			// with a bonus of 30 displays 150.
			score = _distance + totalDashBonus;
		}
	}
	
	private float totalDashBonus;
	private float currentDashBonus;

	//Singleton
	public static GameManager instance;
	
	void Awake()
	{
		instance = this;
		if(gameOverObject.activeSelf == true)
		{
			Debug.LogWarning("The gameover object is active, this might cause some problems");
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		gameOverObject.SetActive(false);
		buttontouchControl.canPress = false;
		loadingScreen.SetActive(false);
	}
	
	public void GameOver()
	{
		levelManager.GameOver();
		gameOverObject.SetActive(true);
		buttontouchControl.canPress = true;
		
		inputController.canPress = false;
		
		finalDistance.text = Mathf.RoundToInt(distance).ToString();
		finalDash.text = Mathf.RoundToInt(totalDashBonus).ToString();
		finalScore.text = Mathf.RoundToInt(score).ToString();

		System.GC.Collect();
	}
	
	public void PauzeGame()
	{
		levelManager.paused = true;
		// A timeScale of 0 stops everything driven by Time.deltaTime, including the DashAlpha
		// fade, until ResumeGame sets it back to 1.
		Time.timeScale = 0;
		buttontouchControl.canPress = true;
		System.GC.Collect();

	}
	
	public void ResumeGame()
	{
		levelManager.paused = false;
		Time.timeScale = 1;
		buttontouchControl.canPress = false;
	}
	
	public void RestartGame()
	{
		System.GC.Collect();

		currentDashBonus = 0;
		totalDashBonus = 0;
		// Clearing the bonus first means setting distance to 0 yields a score of 0 and refreshes
		// scoreText.
		distance = 0;
		score = 0;
		_score = 0;
		levelManager.Restart();
		inputController.Reset();
		gameOverObject.SetActive(false);
		buttontouchControl.canPress = false;
		inputController.canPress = true;
	}
	
	public void AddDashBonus()
	{
		// The bonus grows with each consecutive dash until EndDashBonus is called: dashes worth
		// 10, 20 and 30 add 60 to the total.
		currentDashBonus += 10;
		totalDashBonus += currentDashBonus;
		dashBonusText.text = "+" + currentDashBonus.ToString();
		StartCoroutine (DashAlpha(.5f, .5f));
	}
	
	public void EndDashBonus()
	{
		currentDashBonus = 0;
	}
	
	System.Collections.IEnumerator DashAlpha(float fadeTime, float waitSeconds)
	{
		Color basicColor = Color.black;
		float i = 0;
		// Alpha rises from 0 to 1 over fadeTime seconds, holds for waitSeconds, then falls back to
		// 0; with 0.5 and 0.5 the whole effect takes about 1.5 seconds.
		float rate = 1/fadeTime;
		while (i < 1) 
		{
			i += Time.deltaTime * rate;
			basicColor.a = i;
			dashBonusText.color = basicColor;
			yield return null;
		}
		yield return new WaitForSeconds(waitSeconds);
		float k = 1;
		while (k > 0) 
		{
			k -= Time.deltaTime * rate;
			basicColor.a = k;
			dashBonusText.color = basicColor;
			yield return null;
		}
	}
}
