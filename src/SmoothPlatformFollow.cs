using UnityEngine;

public class SmoothPlatformFollow : MonoBehaviour
{
    //The game object to follow
    public Transform followObject;

    //The transform
    private Transform t;

    //The set position of the object
    private Vector3 newPos = Vector3.zero;

    //Velocity of the movement
    private Vector2 velocity;

    //The start position
    private Vector3 startPos;

    //The height the object needs to be to start following
    public float reactOffset = 1.5f;

    //Should the camere follow
    private bool follow = true;

    void Awake()
    {
        t = transform;
        // The y part is the SmoothDamp running velocity; the x part is reused as its smooth time
        // of 0.5 seconds.
        velocity = new Vector2(0.5f, 0.5f);
        startPos = t.position;
    }

    void LateUpdate()
    {
        if (follow)
        {
            if (followObject == null)
            {
                Debug.LogError("No followObject added");
                return;
            }

            // The camera moves only when the target is more than reactOffset above or below it.
            if (followObject.position.y > t.position.y + reactOffset || followObject.position.y < t.position.y - reactOffset)
            {
                newPos = t.position;
                newPos.y = Mathf.SmoothDamp(t.position.y, followObject.position.y, ref velocity.y, velocity.x);

                // Time.time soon exceeds 1 and Slerp clamps, so this mostly snaps to the damped
                // position.
                t.position = Vector3.Slerp(t.position, newPos, Time.time);
            }
        }
    }

    public void ResetCamera()
    {
        // Restores the position from Awake and turns following back on.
        t.position = startPos;
        follow = true;
    }

    public void StopFollow()
    {
        follow = false;
    }

    void OnDrawGizmos()
    {
        if (followObject == null)
            return;

        Gizmos.color = Color.red;
        // The gizmo line shows the dead zone, reactOffset above and below the camera, at the
        // target's x.
        Vector3 start = transform.position;
        start.x = followObject.position.x;
        start.y += reactOffset;

        Vector3 end = transform.position;
        end.x = followObject.position.x;
        end.y -= reactOffset;

        Gizmos.DrawLine(start, end);
    }
}
