using UnityEngine;

/// <summary>
/// Input controller.
/// 
/// Responsible for reacting to input events.
/// Splits screen in left and right to react to
/// different inputs.
/// </summary>
public class InputController : MonoBehaviour
{
    //Variables
    /** Player. */
	public PlayerController player;
    /** Half of screen width. */
	private int halfWidth;
    /** If controls are inverted. */
	private bool inverted;
    /** Pixels Per Unit. */
	private float pixelsPerUnit;
    /** Pauze pixel size. */
	private float PauzePixelSize;
    /** Pauze unit size. */
	private float pauzeUnitSize = 1.1f;
    /** Pauze screen. */
    public GameObject pauzeScreen;
    /** Pauze button. */
    public GameObject pauzeButton;
    /** Left Button. */
    public SpriteRenderer leftButton;
    /** Right button. */
    public SpriteRenderer rightButton;
    /** Jump. */
    public Sprite jump;
    /** Dash. */
    public Sprite dash;
    /** Left text. */
    private TextController leftText;
    /** Right text. */
    private TextController rightText;
    /** Left */
    private Vector3 left, right;
    /** Paused. */
    [HideInInspector]
    public bool paused;
    /** If can press. */
    [HideInInspector]
    public bool canPress = true;
    /** Swapping. */
    [HideInInspector]
    public bool isSwapping = false;


    /// <summary>
    /// Awake this instance.
    /// 
    /// Gets and sets the needed values and refenreces.
    /// </summary>
    void Awake()
    {
        // One world unit is taken as a tenth of the screen height. Screen.height is an int, so
        // this divides as integers: 1080 gives 108 and 1000 gives 100.
        pixelsPerUnit = Screen.height / 10;
        // This is the side of the square pause area in pixels. At 1080 pixels high it is 108 × 1.1
        // = 118.8.
        PauzePixelSize = pixelsPerUnit * pauzeUnitSize;
        // This is integer division, so an odd width such as 1921 gives 960.
        halfWidth = Screen.width / 2;
        // A missing key reads as 0, so controls start non-inverted.
        inverted = PlayerPrefs.GetInt("InvertedControls") == 1;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        Reset();
    }

    /// <summary>
    /// Resets the button sprites.
    /// </summary>
    public void Reset()
    {
        // isSwapping guards the swap while the sprites are being set.
        if (!isSwapping)
        {
            isSwapping = true;
            // The two sprites are always opposite, matching LeftScreen and RightScreen.
            leftButton.sprite = inverted ? dash : jump;
            rightButton.sprite = !inverted ? dash : jump;
            isSwapping = false;
        }
    }
    
    /// <summary>
    /// Update this instance.
    /// 
    /// Gets the touch and updates the player.
    /// </summary>
	void Update()
	{
		// While paused or blocked, the ground and death checks stop too, not just touch handling.
		if(canPress && !paused)
		{
			GetTouch();
			UpdatePlayer();
		}
	}

    /// <summary>
    /// Updates the player.
    /// 
    /// Checks the ground position.
    /// </summary>
    void UpdatePlayer()
	{
		player.CheckGround();
	}
    /// <summary>
    /// Gets the touch.
    /// 
    /// Gets the position of the touch on the screen and reacts accordingly.
    /// </summary>
	void GetTouch()
	{
		// Only the first touch counts, and only in its Began phase, so holding a finger down never
		// repeats an action.
		if(Input.touchCount > 0)
		{
			Touch touchInput = Input.touches[0];
			if(touchInput.phase == TouchPhase.Began)
			{
				Vector2 pos = touchInput.position;
				// Touch x runs from the left and y from the bottom. The top-right pause corner is
				// taken out of the right half: on 1920×1080 that is x > 1801.2 and y > 961.2. A
				// touch exactly on halfWidth counts as left.
				if(pos.x > halfWidth)
				{
                    // if( x > width - pauzesize ) and ( y > height - pauzesize )
                    // if( touch on pauze button)
					if (pos.x > Screen.width - PauzePixelSize && pos.y > Screen.height - PauzePixelSize)
					    PauzeGame();
					// else touch on right button
					else
                  	    RightScreen();
                    
				}
				else // if touch on left button
				{
                	LeftScreen();
				}
			}
		}
	}
	
	/// <summary>
	/// Lefts the screen.
    /// 
    /// Called if left button is pressed.
	/// </summary>
	void LeftScreen()
    {
		if (inverted)
        {
			player.Dash();
		}
        else
        {
			player.Jump();
		}
	}
	
	/// <summary>
	/// Rights the screen.
    /// 
    /// Calledf if the right button is pressed.
	/// </summary>
	void RightScreen()
    {
		if (inverted)
        {
			player.Jump();
		}
        else
        {
			player.Dash();
		}
	}
	
	/// <summary>
	/// Pauzes the game.
    /// 
    /// Eitherway it gets called if the game gets paused.
    /// Toggles the pauze screen and pauze button.
	/// </summary>
	public void PauzeGame()
    {
		// toggle pauzed bool
		paused = !paused;
		
		// toggle button and screen
		pauzeButton.SetActive(!paused);
		pauzeScreen.SetActive(paused);
		
		// pend or resume the game
		// calls the GameManager
		if (paused)
        {
			// Besides GameManager, the paused flag also stops this script's Update from reading
			// touches.
			GameManager.instance.PauzeGame();
		}
        else
        {
			GameManager.instance.ResumeGame();
		}
	}
	
	
	/// <summary>
	/// Inverts the controls.
    /// 
    /// If inverted, swaps the two button functions.
	/// </summary>
	public void InvertControls()
	{
		if (!isSwapping)
        {
			inverted = !inverted;		
			// This is saved so Awake restores the choice on the next load.
			PlayerPrefs.SetInt("InvertedControls", inverted ? 1 : 0);
			Reset ();
		}
	}
}
