using UnityEngine;
using System.Collections;

public class SwapControls : MonoBehaviour 
{
    public GameObject jump;
    public GameObject dash;

    //Two positions for the controls is the game
    private Vector3 leftPos, rightPos;

    //Where the controls will start and end the scene
    private Vector3 startLeftPos, startRightPos;

    //The distance between the edge of screen and the controls
    private float offset = 1.2f;

    private bool running;
    private bool inverted;

    void OnEnable()
    {
        //Get the current position of both buttons

        //Left
        leftPos = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, 10f));
        // Both buttons sit offset units in from the bottom corners and half that up from the
        // bottom edge.
        leftPos.x+= offset;

        //Right 
        rightPos = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, 10f));
        rightPos.x -= offset; 

        //Other offset
        leftPos.y += (offset/2f);
        rightPos.y += (offset / 2f);

        //Change the start positions
        startLeftPos = leftPos;
        // The start positions are 4.4 units beyond each side, off screen, where the buttons rest
        // between swaps.
        startLeftPos.x -= 4.4f;
        startRightPos = rightPos;
        startRightPos.x += 4.4f;

        //Are the controls in normal or reverse mode
        inverted = PlayerPrefs.GetInt("InvertedControls") == 1;

        //The the position to normal
        jump.transform.position = (inverted) ? startRightPos : startLeftPos;
        dash.transform.position = (!inverted) ? startRightPos : startLeftPos;
    }

    void OnDisable()
    {
        running = false;
    }

    void OnTouchUp()
    {
        //If the controls are not currently being animated then swap the control
        if (!running)
        {
            // The flag blocks new taps until the slide in, wait and slide out have finished.
            running = true;
            // The side is flipped before Show so each button slides in on its new side.
            InvertControls();
            Show();
        }
    }

    /// <summary>
    /// Animate the control into the scene
    /// </summary>
    private void Show()
    {
        StartCoroutine(MoveObject(jump.transform, (inverted) ? startRightPos : startLeftPos, (inverted) ? rightPos : leftPos, 0.5f, 2f));
        StartCoroutine(MoveObject(dash.transform, (!inverted) ? startRightPos : startLeftPos, (!inverted) ? rightPos : leftPos, 0.5f, 2f));
    }

    /// <summary>
    /// Iverte the controls.
    /// </summary>
    private void InvertControls()
    {
        //Invert the controls
        inverted = !inverted;

        //Set the controls 
        PlayerPrefs.SetInt("InvertedControls", (inverted) ? 1 : 0);
    }

    private IEnumerator MoveObject(Transform moveTransform, Vector3 startPos, Vector3 endPos, float time, float waitSeconds)
    {
        //Move the control in
        float i = 0.0f;
        // With time 0.5 the rate is 2, so each slide takes about half a second.
        float rate = 1.0f / time;
        while (i < 1)
        {
            // The last step can push i past 1, which Lerp clamps to the end point.
            i += Time.deltaTime * rate;
            moveTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }

        //Wait then move the control out
        yield return new WaitForSeconds(waitSeconds);
        i = 0.0f;

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            moveTransform.position = Vector3.Lerp(endPos, startPos, i);
            yield return null;
        }

        // Both coroutines clear the flag; the one that ends first allows the next tap.
        running = false;
    }
}
