using UnityEngine;

/// <summary>
/// Builds nine child pieces once in Start and lays them out around this object's origin, so the
/// centre piece sits at the local origin.
/// </summary>
[ExecuteInEditMode]
public class NineSlice : MonoBehaviour {

	// get all the sprites in the slices class
	public SlicedNineSprite slices;

	// width and height that the bg needs to have
	public float width; 
	/// <summary>
	/// Zero or less means full screen height, or for width the screen width at the same world
	/// scale.
	/// </summary>
	public float height; 

	// we store the width and height for debugging
	private float spriteWidth;
	/// <summary>
	/// Final outer size in world units after the defaults above are applied.
	/// </summary>
	private float spriteHeight;

	// do we want to show the bg slices in the inspector
	public bool showInHierarchy = false;

	// we create sprites using an array
	Sprite[] sprites = new Sprite[9];
	// and place the sprites in gameobjects
	GameObject[] slice = new GameObject[9];
	// and store their sizes in the vector3 array
	Vector3[] sizes = new Vector3[9];

	// we store the center size
	Vector2 centerSize = new Vector2();

	// do we want to update the spirte in the editor by updating the components
	public bool updateSprite = false;

	/// <summary>
	/// Order matters: sizes are read while the pieces are still unscaled, and positions use
	/// centerSize from UpdateSpriteSize.
	/// </summary>
	void 	Start () 
	{
		// remove the pieces a saved or copied object already holds, then create the sprites
		CleanUp ();
		CreateSprites ();
		// update the size of the sprite
		UpdateSpriteSize ();
		// update the position of the sprite
		UpdateSpritePosition ();
	}



	// create sprites
	void CreateSprites()
	{
		// we go through all the sprites an place them in order in the sprites array
		sprites [0] = slices.SpriteTopLeft;
		// Index order is row by row from the top, so 4 is the centre and 1, 3, 5, 7 are the edges
		// the later code stretches.
		sprites [1] = slices.SpriteTopMiddle;
		sprites [2] = slices.SpriteTopRight;
		sprites [3] = slices.SpriteCenterLeft;
		sprites [4] = slices.SpriteCenterMiddle;
		sprites [5] = slices.SpriteCenterRight;
		sprites [6] = slices.SpriteBottomLeft;
		sprites [7] = slices.SpriteBottomMiddle;
		sprites [8] = slices.SpriteBottomRight;

		// for each sprite we create a new sprite gameobject
		for (int i = 0; i < 9; i++) 
		{
			// create the object
			slice[i] = new GameObject( "NineSlicePiece" );

			// if we don't want to show the nineslice sprites in the editor we hide them
			if(!showInHierarchy) slice[i].hideFlags=HideFlags.HideInHierarchy;

			// parent sprite to this object
			slice[i].transform.parent = transform;

			// even out the transform to the global coords
			slice[i].transform.position = transform.position;

			// add a spriteRenderer and set the sprite
			SpriteRenderer spriteRenderer = slice[i].AddComponent < SpriteRenderer >();
			// Bounds are read right after the sprite is set, before any scaling, so sizes holds
			// each piece's natural world size.
			spriteRenderer.sprite = sprites[i];

			// store the size of the bounds inside the sizes array
			sizes[i] = spriteRenderer.bounds.size;
		}
	}

	// set the size of the sprite
	void UpdateSpriteSize()
	{
		// sprite height is set to the fullscreen size a default setting
		// else we will use the given size in the editor
		spriteHeight = height <= 0 ? Camera.main.orthographicSize * 2.0f : height;

		// set the sprite width by the screen (reversed) aspect ratio
		// or else we will use the given width in the editor
		spriteWidth = width <= 0 ? (spriteHeight / Screen.height) * Screen.width : width;
	
		// set the center sprite size. Check the size of all the items on the sides of the center
		centerSize.x = spriteWidth - sizes [3].x - sizes [5].x;
		
		// if the center is smaller then 0, you need a bigger sprite
		if (centerSize.x <= 0)
		{
			// Returning here leaves every piece unscaled and centerSize.y unset, so the layout
			// that follows uses partial values.
			Debug.LogError("Make the width higher!");
			return;
		}
		
		// set the center sprite height size, Check the size of all the items on the sides of the center
		centerSize.y = spriteHeight - sizes [1].y - sizes [7].y;
		if (centerSize.y <= 0) {
			Debug.LogError("Make the height higher!");
			return;
		}

		// scale the piece in the center so the proper width and height of the sprite is reached
		Vector3 scale = slice [4].transform.localScale;
		// Scale grows in proportion to the wanted size: a 1-unit-wide centre at scale 1 that must
		// fill 3 units gets scale 3.
		scale.x = (scale.x / sizes [4].x) * centerSize.x;
		scale.y = (scale.y / sizes [4].y) * centerSize.y;
		slice [4].transform.localScale = scale;

		// store the new width and heights in a vector for updating the rest of the sprites
		Vector3 newSize = Vector3.zero;
		Vector3 newScale = Vector3.zero;

		// we resize the Width of the top-middle sprite
		newScale = slice [1].transform.localScale;
		// The top edge spans between the two top corners, so its width comes from the corners, not
		// from the centre edges.
		newSize.x = spriteWidth - sizes [0].x - sizes [2].x;
		newScale.x = (newScale.x / sizes [1].x) * newSize.x;
		slice [1].transform.localScale = newScale;
		
		// we resize the width of the bottom-middle sprite
		newScale = slice [7].transform.localScale;
		newSize.x = spriteWidth - sizes [6].x - sizes [8].x;
		newScale.x = (newScale.x / sizes [7].x) * newSize.x;
		slice [7].transform.localScale = newScale;
		
		// we resize the height of the middle check sprites
		// left
		newScale = slice [3].transform.localScale;
		// Left and right edges span between their own corners vertically; only y is scaled, so
		// their width stays natural.
		newSize.y = spriteHeight - sizes [0].y - sizes [6].y;
		newScale.y = (newScale.y / sizes [3].y) * newSize.y;
		slice [3].transform.localScale = newScale;
		
		// right												
		newScale = slice [5].transform.localScale;
		newSize.y =  spriteHeight - sizes [2].y - sizes [8].y;
		newScale.y = (newScale.y / sizes [5].y) * newSize.y;
		slice [5].transform.localScale = newScale;

	}

	// set the position of sprite
	void UpdateSpritePosition()
	{
		// create new vectors out of the current positions from parts so we can change them
		Vector3 pos11 = slice [0].transform.localPosition;
		Vector3 pos12 = slice [1].transform.localPosition;
		Vector3 pos13 = slice [2].transform.localPosition;
		
		Vector3 pos21 = slice [3].transform.localPosition;
		Vector3 pos23 = slice [5].transform.localPosition;
		
		Vector3 pos31 = slice [6].transform.localPosition;
		Vector3 pos32 = slice [7].transform.localPosition;
		Vector3 pos33 = slice [8].transform.localPosition;
		
		// move the pieces around with the new sizes
		
		// calculate the left right spacing
		// we take the center size - half, because we want to move the image from the center
		// we add half of the left item on the x axis to get the complete width
		pos11.x -= (centerSize.x / 2) + (sizes [0].x / 2);
		pos13.x += (centerSize.x / 2) + (sizes [2].x / 2);
		
		// calculate the top bottom spacing
		// in this case we add because we want to go up, not down (therefore also add instead of subtract
		pos11.y += (centerSize.y / 2) + (sizes [0].y / 2);
		pos12.y += (centerSize.y / 2) + (sizes [1].y / 2);
		pos13.y += (centerSize.y / 2) + (sizes [2].y / 2);
		
		// horizontally center the left and right sides
		pos21.x -= (centerSize.x / 2) + (sizes [3].x / 2);
		pos23.x += (centerSize.x / 2) + (sizes [5].x / 2);
		
		// apply left with the center left sides
		pos31.x -= (centerSize.x / 2) + (sizes [6].x / 2);
		pos31.y -= (centerSize.y / 2) + (sizes [6].y / 2);

		pos32.y -= (centerSize.y / 2) + (sizes [7].y / 2);

		pos33.x += (centerSize.x / 2) + (sizes [8].x / 2);
		pos33.y -= (centerSize.y / 2) + (sizes [8].y / 2);

		// move all the sides accordingly
		slice [0].transform.localPosition = pos11;
		slice [1].transform.localPosition = pos12;
		slice [2].transform.localPosition = pos13;
		
		slice [3].transform.localPosition = pos21;
		slice [5].transform.localPosition = pos23;
		
		slice [6].transform.localPosition = pos31;
		slice [7].transform.localPosition = pos32;
		slice [8].transform.localPosition = pos33;

	}

	// remove all sprite objects
	void CleanUp()
	{
		// Removes only its own pieces named NineSlicePiece, so other children of this object and
		// the pieces of a nested NineSlice survive.
		Transform[] children = this.gameObject.GetComponentsInChildren < Transform > ();
		foreach (Transform child in children) {
			if(child.parent == this.transform)
				if(child.gameObject.name == "NineSlicePiece")
				DestroyImmediate(child.gameObject);
		}

		if(slice != null)
			slice = new GameObject[9];
	}
}
