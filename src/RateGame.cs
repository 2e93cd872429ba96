using UnityEngine;

public class RateGame : MonoBehaviour 
{
    private bool useGooglePlay;
    public string packageName = "com.dorvotec.taptapchicken";

    //The download website for the game (For Google Play Store)
    public string googlePlay = "https://play.google.com/store/apps/developer?id=DalsaVo";

    //The download website for the game (For SlideMe)
    public string slideMe = "http://slideme.org/user/dorvotec";

    private TextController text;

    void Start()
    {
        //Does this build support the Google Play URL or the SlideMe URL?
        useGooglePlay = StoreManager.instance.instalMarket == StoreManager.market.GooglePlay;

        //Set the text
        text = GetComponentInChildren<TextController>();
        // The label follows the store choice made in Start, so it matches what a tap opens.
        text.text = (useGooglePlay) ? "Rate Game" : "More Games";
    }

    void OnTouchUp()
    {
        //If we are using Google Play then open it with the package name
        if (useGooglePlay)
        {
            // The market scheme opens the store app's page for this package rather than a web
            // page.
            Application.OpenURL("market://details?id=" + packageName);

            GoogleAnalytics.instance.LogScreen("Clicked on Rate");
        }
        else if (!Application.isEditor) //Otherwise use the store webpage
        {
            // Only SlideMe gets its own page; any other market falls back to the Google Play
            // developer page.
            if(StoreManager.instance.instalMarket == StoreManager.market.SlideMe)
                Application.OpenURL(slideMe);
            else
                 Application.OpenURL(googlePlay);

            GoogleAnalytics.instance.LogScreen("Clicked on More Games");
        }     
    }
}
