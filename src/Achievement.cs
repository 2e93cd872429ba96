using UnityEngine;

/// <summary>
/// Unlock progress is stored in PlayerPrefs under key, so keys must be unique and stable between
/// builds.
/// </summary>
[System.Serializable]
public class Achievement
{
	// id to compare and refer to
	public string key;
	// name to return as string
	public string name;
	// description to return as string
	public string description;
	// icon to use in the button
	public Sprite icon;
	// the max amount that needs to be reached to get the achievement (100 kills, 1 finish)
	public int targetAmount;

	// if to check what achievements are unlocked, so we can hide locked ones if we want
	[HideInInspector]
	public bool succes;
}
