/*
 * Tints the object with pressColor on touch down and sets it back to white on touch exit or touch
 * up. It colors its own SpriteRenderer, or goes through ThreeSlice.ChangeColor when threeSlice is
 * set.
 */
using UnityEngine;

/// <summary>
/// Simple script that changes the color of the object when pressed
/// </summary>
public class ChangeColorOnPress : MonoBehaviour 
{
    public bool threeSlice;
    public Color pressColor = new Color(0.7f, 0.7f, 0.7f);

    private Color startColor;
    private SpriteRenderer render;
    private ThreeSlice slice;
    private SpriteRenderer[] objects;

    void Start()
    {
        if(!threeSlice)
        render = GetComponent<SpriteRenderer>();
        // The restore color is plain white, not whatever color the sprite had at start.
        startColor = Color.white;
    }

    void OnTouchDown()
    {
        if (threeSlice)
        {
            // The ThreeSlice is looked up on the first press and kept for later ones.
            if (!slice)
                slice = GetComponent<ThreeSlice>();


            if (!slice)
                Debug.LogError(slice + " is not found, can't change the color");

            slice.ChangeColor(pressColor);
        }
        else if (render)
            render.color = pressColor;
    }

    void OnTouchExit()
    {
        if (threeSlice)
            slice.ChangeColor(startColor);
        else if (render)
            render.color = startColor;
    }

    void OnTouchUp()
    {
        if (threeSlice)
            slice.ChangeColor(startColor);
        else if (render)
            render.color = startColor;
    }
}
