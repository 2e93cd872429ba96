using UnityEngine;

// A rooftop of the level; LevelManager places the next one width units on from this one.
public class Building : MonoBehaviour 
{
	// the length in world units from the origin at the left edge
	public float width;

	// put every box on the building back, called when it is taken from the pool
	public void Reset()
	{
		foreach(BoxController box in GetComponentsInChildren<BoxController>(true))
		{
			box.Reset();
		}
	}
}
