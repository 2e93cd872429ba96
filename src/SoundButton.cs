using UnityEngine;

public class SoundButton : MonoBehaviour 
{
    //An image for sound on
    public Sprite soundOn;

    //An image for sound off
    public Sprite soundOff;

    private SpriteRenderer image;

    //Is sound playable
    private bool canPlay = true; 

    void Awake()
    {
        image = GetComponent<SpriteRenderer>();

        //Check in player prefs if sound is playable
        canPlay = PlayerPrefs.GetInt("SoundEnabled") == 0;
        image.sprite = (canPlay) ? soundOn : soundOff;
    }

    void OnTouchUp()
    {        
        //Chnage the image
        SwitchSound();
        image.sprite = (canPlay) ? soundOn : soundOff;        
    }

    //Switch the sound on or off
    private void SwitchSound()
    {
        //Switch the bool 
        canPlay = !canPlay;  

        //Set it in the player prefs
        PlayerPrefs.SetInt("SoundEnabled", (canPlay) ? 0 : 1);
        // Prefs and the sound manager are updated together so the saved choice and playback agree.
        SoundManager.instance.Playable(canPlay);
    }
}
