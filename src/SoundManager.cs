using UnityEngine;

// Plays the named sound effects while sound is on.
public class SoundManager : MonoBehaviour 
{
	// singleton pattern
	private static SoundManager _instance;
	public static SoundManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SoundManager>();
			}
			
			return _instance;
		}
	}

	// the effects, found by their clip name
	public AudioClip[] fx = new AudioClip[0];

	private AudioSource source;

	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}

		source = GetComponent<AudioSource>();
		if(source == null)
			source = gameObject.AddComponent<AudioSource>();

		// start as the player left it, 0 is on (as SoundButton saves it)
		Playable(PlayerPrefs.GetInt("SoundEnabled") == 0);
	}

	// play the clip with this name once
	public void PlayFx(string name)
	{
		if(source.mute)
			return;

		foreach(AudioClip clip in fx)
		{
			if(clip.name == name)
			{
				source.PlayOneShot(clip);
				break;
			}
		}
	}

	// turn sound on or off
	public void Playable(bool on)
	{
		source.mute = !on;
	}
}
