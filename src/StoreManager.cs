using UnityEngine;

// Says which store this build is for.
public class StoreManager : MonoBehaviour 
{
	// singleton pattern
	private static StoreManager _instance;
	public static StoreManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<StoreManager>();
			}
			
			return _instance;
		}
	}
	
	// done once, copy the instance
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}

	public enum market { GooglePlay, SlideMe }

	// the store this build is for
	public market instalMarket;
}
