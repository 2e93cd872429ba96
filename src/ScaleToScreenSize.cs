/*
 * Stretches this object's sprite to fill the main camera's orthographic view when it starts, in
 * edit mode too, and leaves the object unchanged if it has no SpriteRenderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleToScreenSize : MonoBehaviour {

	void Start () 
	{
	    ResizeSpriteToScreen();
	}

	void ResizeSpriteToScreen()
	{
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if (renderer == null)
        {
            return;
        }

        transform.localScale = new Vector3(1, 1, 1);

        float width = (renderer.sprite.bounds.size.x);
        float height = (renderer.sprite.bounds.size.y);
 
        float worldScreenHeight = (Camera.main.orthographicSize * 2); 
        // Width follows the screen's aspect ratio, e.g. a view height of 10 on a 1920x1080 screen
        // gives about 17.78.
        float worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;

	    // Set the sprite x and y according to the width and height
	    transform.localScale = new Vector3((worldScreenWidth / width), (worldScreenHeight / height), 1);
	}
	
	
}
