using UnityEngine;
using System.Collections.Generic;

// Casts each touch into the scene and sends OnTouchDown, OnTouchUp and OnTouchExit to the
// TouchInput collider it is on.
public class TouchController : MonoBehaviour 
{
	public bool canPress = true;

	// the object each finger went down on, by fingerId
	private Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();

	void Update()
	{
		if(!canPress)
			return;

		foreach(Touch touch in Input.touches)
		{
			// the TouchInput object under the finger, if any
			GameObject over = null;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("TouchInput")))
				over = hit.transform.gameObject;

			GameObject down;
			if(pressed.TryGetValue(touch.fingerId, out down))
			{
				// ending on the object is a press; a move off it, a cancel or a stale touch lets go
				if(touch.phase == TouchPhase.Ended && over == down)
					Send(touch.fingerId, down, "OnTouchUp");
				else if(over != down || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Canceled)
					Send(touch.fingerId, down, "OnTouchExit");
			}

			if(touch.phase == TouchPhase.Began && over != null)
			{
				pressed[touch.fingerId] = over;
				over.SendMessage("OnTouchDown", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// forget the finger's object, then tell it
	void Send(int fingerId, GameObject target, string message)
	{
		pressed.Remove(fingerId);
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
