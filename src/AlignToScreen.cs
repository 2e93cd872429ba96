using UnityEngine;

[ExecuteInEditMode()]
public class AlignToScreen : MonoBehaviour
{
    //Real time or editor only
    public bool updatePosition;
    public Camera alignCamera;
    public Vector3 offset;
    public float depth = 5;
    public aligning position;

    private float halfHeight;
    private float halfWidth;

    private float screenHeight;
    private float screenWidth;

    private Vector3 screenPoint;
    private Vector3 worldPoint;

    public enum aligning
    {
        Center,
        TopLeft,
        Top,
        TopRight,
        Left,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }


    void Start()
    {
        SetPosition();
    }

    //Execute the function in Update if 'updatePosition' is true
    #if UNITY_EDITOR
    void Update()
    {
        if (updatePosition && !Application.isPlaying)
        {
            SetPosition();
        }
    }
    #endif

    //Set the position of the text object
    void SetPosition()
    {
        if (alignCamera)
        {
            MakeSceenPoint();
            worldPoint = alignCamera.ScreenToWorldPoint(screenPoint);
            transform.position = worldPoint + offset;
        }
        else if(Application.isPlaying)
            Debug.LogWarning("Asign a camera to the AlignToScreen script in " + gameObject.name);
    }

    public void MakeSceenPoint()
    {
        screenWidth = alignCamera.pixelWidth;
        screenHeight = alignCamera.pixelHeight;

        halfWidth = screenWidth / 2;
        halfHeight = screenHeight / 2;

        switch (position)
        {
            case aligning.Center:
                screenPoint = new Vector3(halfWidth, halfHeight, depth);
                break;
            case aligning.TopLeft:
                screenPoint = new Vector3(0, screenHeight, depth);
                break;
            case aligning.Top:
                screenPoint = new Vector3(halfWidth, screenHeight, depth);
                break;
            case aligning.TopRight:
                screenPoint = new Vector3(screenWidth, screenHeight, depth);
                break;
            case aligning.Left:
                screenPoint = new Vector3(0, halfHeight, depth);
                break;
            case aligning.Right:
                screenPoint = new Vector3(screenWidth, halfHeight, depth);
                break;
            case aligning.BottomLeft:
                screenPoint = new Vector3(0, 0, depth);
                break;
            case aligning.Bottom:
                screenPoint = new Vector3(halfWidth, 0, depth);
                break;
            case aligning.BottomRight:
                screenPoint = new Vector3(screenWidth, 0, depth);
                break;
        }
    }
}
