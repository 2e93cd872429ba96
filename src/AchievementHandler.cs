using UnityEngine;

/// <summary>
/// Found lazily in the scene when no Awake has set it; a second handler's Awake leaves the first
/// one in place.
/// </summary>
public class AchievementHandler : MonoBehaviour 
{
	// singleton pattern
	private static AchievementHandler _instance;
	public static AchievementHandler instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<AchievementHandler>();
			}
			
			return _instance;
		}
	}
	
	// done once, copy the instance
	void  Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}

	// if we get succesful with the achievement
	public delegate void AchievementSucces();
	public event AchievementSucces AchievementGained;

	// store our achievements
	public Achievement[] achievements;

	// Use this for initialization
	void Start () 
	{
		// reset the achievements so we check for new ones
		Reset ();
	}

	// recheck all achievements against the stored amounts
	public void Reset()
	{
		// Called from Start so unlock flags reflect saved progress.
		foreach(Achievement item in achievements)
		{
			item.succes = (PlayerPrefs.GetInt(item.key) >= item.targetAmount);
		}
	}

	// update a certain achievement by increasing it with an amount based on playerprefs
	public void UpdateAchievement(string achievementKey, int increaseValue)
	{
		// go through all the items in the category to check for the key
		for (int i = 0; i < achievements.Length; i++) 
		{
			// Only the first matching key is handled; unknown keys do nothing.
			if(achievements[i].key == achievementKey)
			{
				// Locked only: once unlocked, further progress is not saved.
				if(achievements[i].succes == false)
				{
					// store the player prefs and add to it
					int amount = PlayerPrefs.GetInt(achievementKey);
					amount += increaseValue;

					// if we compare the playerpref amount with the target amount and if true we unlock the achievement
					if(amount >= achievements[i].targetAmount)
					{
						// trigger if we got a new achievement so we can pop out a messsage
						if (AchievementGained != null)
							AchievementGained();
							
						achievements[i].succes = true;
					}

					// store the achievement amount
					PlayerPrefs.SetInt(achievementKey, amount);
				}

				break;
			}
		}
	}

	// unlock a certain achievement by comparing a value with its target amount
	public void CompareAchievement(string achievementKey, int compareValue)
	{
		// go through all the items in the category to check for the key
		for (int i = 0; i < achievements.Length; i++) 
		{
			if(achievements[i].key == achievementKey)
			{
				// Unlike UpdateAchievement, a value below the target is not saved, so only the
				// unlocking value is stored.
				if(achievements[i].succes == false)
				{
					// if we compare the playerpref amount with the target amount and if true we unlock the achievement
					if(compareValue >= achievements[i].targetAmount)
					{
						// trigger if we got a new achievement so we can pop out a messsage
						if (AchievementGained != null)
							AchievementGained();

						// set the succes value for the achievement (so we can display unlocked/locked icons
						achievements[i].succes = true;
						// store the achievement amount
						PlayerPrefs.SetInt(achievementKey, compareValue);
					}
				}
				
				break;
			}
		}
	}
}
