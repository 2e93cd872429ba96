/*
 * Box obstacle that either bursts into its parts or is knocked away by physics, then restores
 * itself 1.5 seconds later. Start records the local position that Reset returns the box to.
 */
using UnityEngine;

public class BoxController : MonoBehaviour 
{
	public GameObject[] explodingParts;
	private Vector3 startingPos;
	private SpriteRenderer myRenderer;

	void Awake()
	{
		myRenderer = GetComponent<SpriteRenderer>();	
	}

	// Use this for initialization
	void Start () 
	{
		gameObject.tag = "Box";
		// Captured in Start, so Reset relies on Start having run first.
		startingPos = transform.localPosition;
	}
	
	public void Reset()
	{
		myRenderer.enabled = true;
		GetComponent<Rigidbody2D>().isKinematic = true;
		transform.localPosition = startingPos;

		foreach(GameObject part in explodingParts)
		{
			// Reparenting before zeroing the local position puts each part back at the box's
			// centre.
			part.transform.parent = gameObject.transform;
			part.GetComponent<Rigidbody2D>().isKinematic = true;
			part.transform.localPosition = new Vector3(0,0,0);
		}
	}
	
	public void Explode()
	{
		myRenderer.enabled = false;
		foreach(GameObject part in explodingParts)
		{
			part.transform.parent = null;
			part.GetComponent<Rigidbody2D>().isKinematic = false;
			// Integer Random.Range excludes the max, so each part gets an x impulse in -15..-6 and
			// a y impulse in 1..7, sending it backward and up.
			part.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-15, -5), Random.Range(1, 8)), ForceMode2D.Impulse);
		}

		Invoke("Reset", 1.5f);
	}
	
	public void FallDown()
	{		
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(2, 6), Random.Range(1, 3)), ForceMode2D.Impulse);
		
		Invoke("Reset", 1.5f);
	}
}
