using UnityEngine;

/// <summary>
/// Horizontal counterpart of NineSlice: only the centre is stretched, and the height stays the
/// sprites' own.
/// </summary>
[ExecuteInEditMode]
public class ThreeSlice : MonoBehaviour
{
    /// <summary>
    /// Chooses which edge of the strip sits at this object's origin.
    /// </summary>
    public enum Pivot { Left, Center, Right }

	// the sprites for the left, center and right slice
	public Sprite leftSprite;
    public Sprite centerSprite;
    public Sprite rightSprite;

	// width that the bg needs to have
	public float width; 
    /// <summary>
    /// Width left for the centre after both end pieces; it must be above zero.
    /// </summary>
    private float centerWidth;

    // gameobject for center, left, and right slice
    GameObject left;
    GameObject center;
    GameObject right;

	// Renderers for center, left, and right sprites
    [HideInInspector]
    public SpriteRenderer leftRenderer;
    [HideInInspector]
    public SpriteRenderer centerRenderer;
    [HideInInspector]
    public SpriteRenderer rightRenderer;

	// sizes for center, left, and right sprites
    Vector3 leftSize;
    Vector3 centerSize;
    Vector3 rightSize;

	// do we want to show the bg slices in the inspector
	public bool showInInspector = false;

	// do we want to update the spirte in the editor by updating the components
	public bool updateSprite = false;

    public Pivot pivot = Pivot.Center;

	/// <summary>
	/// Sizes are read in CreateSprites before the centre is scaled, so CreateSprites must come
	/// first.
	/// </summary>
	void Start () 
	{
		// remove the pieces a saved or copied object already holds, then create the sprites
		CleanUp ();
		CreateSprites ();

		// update the position of the sprite
		UpdateSpritePosition ();
	}


    // remove all sprite objects
    void CleanUp()
    {
        // Removes only its own children named slicedObject, not those of a nested ThreeSlice;
        // ChangeColor picks its targets by the same name.
        Transform[] children = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.parent == this.transform)
                if (child.gameObject.name == "slicedObject")
                    DestroyImmediate(child.gameObject);
        }
    }

	// create sprites
	void CreateSprites()
	{
        // create gameobject
        left = new GameObject("slicedObject");

		// parent sprite to this object
        left.transform.parent = transform;

		// even out the transform to the global coords
        left.transform.position = transform.position;
        
		// add a spriteRenderer and set the sprite
        leftRenderer = left.AddComponent<SpriteRenderer>();
        // Renderers are assigned here, so they stay null until Start has run.
        leftRenderer.sprite = leftSprite;

		// store the size of the bounds
        leftSize = leftRenderer.bounds.size;

        // same stuff as above
        center = new GameObject("slicedObject");
        center.transform.parent = transform;
        center.transform.position = transform.position;
        centerRenderer = center.AddComponent<SpriteRenderer>();
        centerRenderer.sprite = centerSprite;
        centerSize = centerRenderer.bounds.size;

        // same stuff as above
        right = new GameObject("slicedObject");
        right.transform.parent = transform;
        right.transform.position = transform.position;
        rightRenderer = right.AddComponent<SpriteRenderer>();
        rightRenderer.sprite = rightSprite;
        rightSize = rightRenderer.bounds.size;

		// if we don't want to show the ThreeSlice sprites in the editor we hide them
		if(!showInInspector)
        {
            left.hideFlags = HideFlags.HideInHierarchy;
            center.hideFlags = HideFlags.HideInHierarchy;
            right.hideFlags = HideFlags.HideInHierarchy;
        }
	}

    /// <summary>
    /// Tints every descendant named slicedObject, including pieces from nested ThreeSlice objects.
    /// </summary>
    public void ChangeColor(Color col)
    {
        SpriteRenderer[] sprites = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer child in sprites)
        {
            if (child.gameObject.name == "slicedObject")
                child.color = col;
        }
    }

	// set the position of sprite
	void UpdateSpritePosition()
	{
        // change center width for when a custom width is given
        centerWidth = width - leftSize.x - rightSize.x;
        // Unlike NineSlice, zero width here is not a full-screen default and only logs a warning.
        if (centerWidth <= 0)
        {
            Debug.LogWarning("Make the width of the ThreeSlice higher! in " + gameObject.name);
            return;
        }

        // scale the piece in the center so the proper width and height of the sprite is reached
        Vector3 scale = center.transform.localScale;
        scale.x = (scale.x / centerSize.x) * centerWidth;
        center.transform.localScale = scale;
        // Stored as the stretched width so the pivot layouts below use the scaled centre.
        centerSize.x = centerWidth;
		
		// set new positions
        Vector3 leftPos = left.transform.localPosition;
        Vector3 centerPos = center.transform.localPosition;
        Vector3 rightPos = right.transform.localPosition;

        switch (pivot)
        {
            // The strip grows right from the origin: with left 1, centre 3, right 1, the centres
            // fall at 0.5, 2.5 and 4.5.
            case Pivot.Left:
                // Set left pos
                // Add 1/2 of it's own size to the position
                leftPos.x += leftSize.x/2;

                // Set center pos
                // l pos + 1/2 l size (it's edge) + 1/2 c size
                centerPos.x = leftPos.x + (leftSize.x / 2) + (centerSize.x / 2);

                // Set right pos
                // l pos + 1/2 l size (it's edge) + c size + 1/2 r size
                rightPos.x = leftPos.x + (leftSize.x / 2) + (centerSize.x) + (rightSize.x / 2);
                break;
            // The centre piece keeps its position, so it stays on the origin.
            case Pivot.Center:
                // Left
                leftPos.x = 0 - centerWidth / 2 - leftSize.x / 2;

                // Right
                rightPos.x = 0 + centerWidth / 2 + rightSize.x / 2;
                break;
            // The strip grows left from the origin, mirroring the left pivot.
            case Pivot.Right:
                // Set right pos
                // Add 1/2 of it's own size to the position
                rightPos.x -= rightSize.x / 2;

                // Set center pos
                // r pos - 1/2 r size (it's edge) - 1/2 c size
                centerPos.x = rightPos.x - (rightSize.x / 2) - (centerSize.x / 2);

                // Set left pos
                // r pos - 1/2 r size (it's edge) - c size - 1/2 l size
                leftPos.x = rightPos.x - (rightSize.x / 2) - (centerSize.x) - (leftSize.x / 2);
                break;
        }
        
		// move all the sides accordingly
        left.transform.localPosition = leftPos;
        center.transform.localPosition = centerPos;
        right.transform.localPosition = rightPos;
	}
}
