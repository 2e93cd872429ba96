/*
 * Puts this renderer in the named sorting layer and order at start, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TextGUILayer : MonoBehaviour 
{
	public int sortingLayerID = 3;
	public string sortingLayerName = "GUI";
	public int sortingOrder = 1;
	
	void Start ()
	{
		GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
