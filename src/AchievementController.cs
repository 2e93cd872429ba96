using UnityEngine;

/// <summary>
/// Lays achievement icons out three to a row, starting top left, and shows the selected one's
/// description.
/// </summary>
public class AchievementController : MonoBehaviour 
{
	// where to start the selectbox (+ or -), for example x offset of 1 will start spawning 1 meter after the selectbox bg
	public Vector2 offset;

	// if we want to use localization for the description
	public bool useLocalization;

	// a list of achievements we can display
	public Achievement[] achievements;

	// the buttons with the icons for select at the size of the spacing
	AchievementButton[] buttons;
	float iconSize;

	// where to display the selected achievement
	public TextController description;

	// background size for the achievements
	public float width = 2;
	public float height = 2;

	// colors for when the button is selected or not unlocked
	public Color noSuccesColor = Color.gray;
	public Color selectedColor = Color.yellow;

	// Use this for initialization
	void Start () 
	{
		// create an array so we can store the selectable achievements in an array
		buttons = new AchievementButton[achievements.Length];

		// calculate the icon size the button needs to have
		iconSize = (width > height ? height : width) / 3.5f;

		// calculate the inner spacing of the icons
		float offsetX = width / 3;
		// A third of the area between icon centres, so a row is -1/3, 0 and +1/3 of the width from
		// the centre plus offset.
		float offsetY = height / 3;

		float startingX = transform.position.x - offsetX + offset.x;
		// Rows go downward from the top; more than three rows run past the area the gizmo draws.
		float startingY = transform.position.y + offsetY + offset.y;

		// go through all the achievements to set up the rows and columns
		for (int i = 0; i < achievements.Length; i++) 
		{
			// create a new gameobject
			GameObject achievementObject = new GameObject("Achievement_Button", new System.Type[] { typeof(SpriteRenderer), typeof(AchievementButton) });
			achievementObject.transform.position = transform.position;

			// parent the gameobject to the controller for dropdown effect
			achievementObject.transform.parent = transform;

			// get the buttoncomponent
			buttons[i] = achievementObject.GetComponent<AchievementButton>();

			//  assign the buttoncomponent a achievement
			buttons[i].Set(achievements[i].icon, achievements[i].key, achievements[i].targetAmount);
			
			// assign colors
			buttons[i].SetColors(selectedColor, noSuccesColor);
			
			// assign the controller
			buttons[i].controller = this;

			// set the size of the button accordingly
            float iconWidth = buttons[i].image.bounds.size.x;
            // Scales uniformly by the icon's width alone, so non-square icons keep their shape.
            float scale = iconSize / iconWidth;
			achievementObject.transform.localScale = new Vector3(scale, scale, scale);

			// set the correct spacing
			Vector3 butVec = transform.position;
			butVec.x = startingX;
			butVec.y = startingY;
			achievementObject.transform.position = butVec;

			// add to the width spacing
			startingX += offsetX; 
			// if we pass an offset amount we place place the next icon 1 line below
			if(startingX > (transform.position.x - offsetX + offset.x) + (offsetX*2))
			{
				// The wrap fires after the third icon in a row, once x passes the right column.
				startingX = transform.position.x - offsetX + offset.x; // place x back at the starting position
				startingY -= offsetY; // place y down with the spacing
			}
		}
	}

	// select the button and change the description
	public void Select(string k)
	{
		// Indexes line up with achievements because Start builds one button per achievement in the
		// same order.
		for (int i = 0; i < buttons.Length; i++) 
		{
			if(achievements[i].key == k)
			{
				buttons[i].Select();

				// if we want to load from localization
				if(!useLocalization)
					description.text = achievements[i].description;
				else
					description.text = Localization.GetText(achievements[i].description);
			
			}
			else
			{
				buttons[i].Deselect();
			}
		}
	}

	// draw a 2d gizmo around the command display so we can view where the commands will end up
	void OnDrawGizmos()
	{
		// The gizmo is centred on the position plus offset and shows the width and height the grid
		// is spread over.
		Gizmos.color = Color.cyan;
		Vector3 topLeft = transform.position;
		Vector3 topRight = transform.position;
		Vector3 bottomRight = transform.position;
		Vector3 bottomLeft = transform.position;
		// apply offset
		topLeft.x += offset.x;    topLeft.y += offset.y;    
		topRight.x += offset.x;   topRight.y += offset.y;
		bottomRight.x += offset.x; bottomRight.y += offset.y;
		bottomLeft.x += offset.x; bottomLeft.y += offset.y;

		topLeft.x -= width/2;     bottomLeft.x -= width/2;
		topRight.x += width/2;    bottomRight.x += width/2;
		topLeft.y += height/2;     topRight.y += height/2;
		bottomLeft.y -= height/2; bottomRight.y -= height/2;

		Gizmos.DrawLine(topLeft, topRight);
		Gizmos.DrawLine(topRight, bottomRight);
		Gizmos.DrawLine(bottomRight, bottomLeft);
		Gizmos.DrawLine(bottomLeft, topLeft);
	}
}
