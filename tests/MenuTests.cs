using System.Linq;
using UnityEngine;
using Xunit;

// The menu's jobs M1–M7, tapped in the example's "Main" scene.
public class MenuTests : GameTest
{
	static GameObject Named(string n) { return GameObject.Find(n); }
	static T Part<T>(string n) { return Named(n).GetComponent<T>(); }
	static string SpriteName(string n) { return Part<SpriteRenderer>(n).sprite.name; }
	static float X(GameObject g) { return g.transform.position.x; }
	static float Edge { get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 10)).x; } }

	// One touch phase at an object's screen position (or at p) for one frame.
	static void At(TouchPhase ph, string n, Vector2? p = null)
	{
		Host.SetInput(new[] { new Touch { position = p ?? (Vector2)ScreenPoint(Named(n)), phase = ph } });
		Host.Frame();
	}

	// Loads "Game" from Play and dashes until a box breaks.
	static void BreakBox()
	{
		Tap("Play");
		for(int i = 0; i < 40 && Object.FindObjectsOfType<BoxController>().All(b => b.GetComponent<SpriteRenderer>().enabled); i++)
			Run("tap 1500 300", "wait 0.3");
		Assert.Contains(Object.FindObjectsOfType<BoxController>(), b => !b.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact] // M1: Play shows the loading screen, then "Game" starts with its own hidden and a score of 0.
	public void Play()
	{
		GameObject ls = Object.FindObjectOfType<PlayGame>().loadingScreen;
		Assert.False(ls.activeSelf);
		Tap("Play");
		Assert.True(ls.activeSelf && ls == null);
		Assert.False(Object.FindObjectOfType<GameManager>().loadingScreen.activeSelf);
		Assert.Equal("0", Part<TextMesh>("Score").text);
	}

	[Fact] // M2: Sound toggles sprite, saved choice and playback, kept by later scenes.
	public void Sound()
	{
		Tap("Sound");
		Assert.Equal("sound_off", SpriteName("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));
		BreakBox();
		Assert.False(Printed("play sound: boxbreak"));
		Host.LoadScene("Main");
		Host.Frame();
		Assert.Equal("sound_off", SpriteName("Sound"));
		Tap("Sound");
		Assert.Equal("sound_on", SpriteName("Sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
		BreakBox();
		Assert.True(Printed("play sound: boxbreak"));
	}

	[Fact] // M3: Controls saves the swap, slides the icons in on their new sides and out; the next run uses it.
	public void Swap()
	{
		GameObject j = Named("JumpIcon"), d = Named("DashIcon");
		Tap("Controls");
		Assert.True(X(j) > Edge && X(d) < -Edge);
		Tap("Controls");
		Assert.Equal(1, PlayerPrefs.GetInt("InvertedControls"));
		Run("wait 0.5");
		Assert.Equal(Edge - 1.2f, X(j), 3);
		Assert.Equal(1.2f - Edge, X(d), 3);
		Run("wait 1.4");
		Assert.Equal(Edge - 1.2f, X(j), 3);
		Run("wait 1.1");
		Assert.True(X(j) > Edge + 0.75f && X(d) < -Edge - 0.75f);
		Tap("Play");
		Assert.Equal("dash", SpriteName("LeftControl"));
		Assert.Equal("jump", SpriteName("RightControl"));
		Run("tap 400 300");
		Assert.True(Part<Rigidbody2D>("Player").isKinematic);
	}

	[Fact] // M4: the Rate label and link follow the store, with an analytics hit.
	public void Rate()
	{
		Assert.Equal("Rate Game", Part<TextMesh>("RateLabel").text);
		Tap("Rate");
		Assert.True(Printed("open URL: market://details?id=com.dorvotec.taptapchicken") && Printed("log: analytics screen: Clicked on Rate"));
		Host.LoadScene("Main");
		StoreManager.instance.instalMarket = StoreManager.market.SlideMe;
		Host.Frame();
		Assert.Equal("More Games", Part<TextMesh>("RateLabel").text);
		Tap("Rate");
		Assert.True(Printed("open URL: http://slideme.org/user/dorvotec") && Printed("log: analytics screen: Clicked on More Games"));
	}

	[Fact] // M5: the achievements panel: grid, lock colours, selection with its wrapped description, Back.
	public void Achievements()
	{
		PlayerPrefs.SetInt("ACH_DISTANCE_500", 499);
		PlayerPrefs.SetInt("ACH_DASH_10", 10);
		int hid = Host.Output.Count(l => l == "log: AdMob banner hidden");
		Tap("Achievements");
		Assert.Null(Named("MainPanel"));
		Assert.Equal(hid + 1, Host.Output.Count(l => l == "log: AdMob banner hidden"));
		AchievementButton[] b = Object.FindObjectsOfType<AchievementButton>();
		Assert.Equal(new[] { -2, 0, 2, -2, 0 }, b.Select(x => Mathf.RoundToInt(X(x.gameObject))));
		Assert.Equal(new[] { 2.5f, 2.5f, 2.5f, 1, 1 }, b.Select(x => x.transform.position.y));
		Color g = Color.gray, w = Color.white;
		Assert.Equal(new[] { g, g, w, g, g }, b.Select(x => x.image.color));
		Tap(b[3].gameObject);
		Assert.Equal(new[] { g, g, w, Color.yellow, g }, b.Select(x => x.image.color));
		TextMesh t = Part<TextMesh>("Description");
		Assert.Equal(Localization.GetText("ACH_BOXES_50_DESC"), t.text.Replace('\n', ' '));
		Assert.Contains("\n", t.text);
		Vector3 z = t.GetComponent<Renderer>().bounds.size;
		Assert.True(z.x <= 8 && z.y <= 2);
		Tap("Back");
		Assert.NotNull(Named("MainPanel"));
		Assert.Null(Named("AchievementsPanel"));
	}

	[Fact] // M6: the back key quits.
	public void Quit()
	{
		Run("back");
		Assert.True(Host.QuitCalled && Printed("quit"));
	}

	[Fact] // M7: a press tints a button (all slices of Rate) and its end or a move off brings white back.
	public void Press()
	{
		Color p = new Color(0.7f, 0.7f, 0.7f), w = Color.white;
		At(TouchPhase.Began, "Sound");
		Assert.Equal(p, Part<SpriteRenderer>("Sound").color);
		At(TouchPhase.Ended, "Sound");
		Assert.Equal(w, Part<SpriteRenderer>("Sound").color);
		SpriteRenderer[] s = Named("Rate").GetComponentsInChildren<SpriteRenderer>();
		Assert.Equal(3, s.Length);
		At(TouchPhase.Began, "Rate");
		Assert.All(s, r => Assert.Equal(p, r.color));
		At(TouchPhase.Ended, "Rate");
		Assert.All(s, r => Assert.Equal(w, r.color));
		At(TouchPhase.Began, "Controls");
		Assert.Equal(p, Part<SpriteRenderer>("Controls").color);
		At(TouchPhase.Moved, "Controls", new Vector2(100, 900));
		Assert.Equal(w, Part<SpriteRenderer>("Controls").color);
		At(TouchPhase.Ended, "Controls", new Vector2(100, 900));
		Assert.Equal(0, PlayerPrefs.GetInt("InvertedControls"));
	}
}
