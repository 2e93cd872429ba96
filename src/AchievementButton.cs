using UnityEngine;

/// <summary>
/// The collider added in Set plus the TouchInput layer are what let OnTouchUp arrive.
/// </summary>
[RequireComponent (typeof(SpriteRenderer))]
public class AchievementButton : MonoBehaviour 
{
	// set the controller, key, image color and succes value for use in the achievement selectbox
	[HideInInspector]
	public AchievementController controller;
	[HideInInspector]
	string key;
	[HideInInspector]
    public SpriteRenderer image;
    bool succes;

	// store the colors
	Color noSuccesColor = Color.gray;
	Color succesColor = Color.white;
	Color pressedColor = Color.white;

	// Use this for initialization
	void Start () 
	{
        image = GetComponent<SpriteRenderer>();
        // NameToLayer returns -1 when the TouchInput layer does not exist.
        this.gameObject.layer = LayerMask.NameToLayer("TouchInput");
	}

	// set the colors
	public void SetColors(Color succesc, Color nosucces)
	{
		noSuccesColor = nosucces;
		// The selection colour is what Select shows; unlocked buttons keep white when deselected.
		pressedColor = succesc;
	}

	// so we can set this button with a key
	public void Set(Sprite img, string k, int targetAmount)
	{
        // Set may run before Start, because the controller calls it just after creating the
        // object.
        if( !image )
        {
            image = GetComponent<SpriteRenderer>();
        }
        image.sprite = img;
        // Each call adds another collider, so Set is meant to run once per button.
        this.gameObject.AddComponent<BoxCollider>();
        
        key = k;
		// set succes
		succes = (PlayerPrefs.GetInt(k) >= targetAmount);

		// deselect
		Deselect();
	}

	// on press of the button, select the match button
	void OnTouchUp()
	{
		controller.Select (key);
	}

	// set color accordingly
	public void Deselect()
	{
		if(succes)
			image.color = succesColor;
		else
			image.color = noSuccesColor;
	}

	public void Select()
	{
		image.color = pressedColor;
	}
}
