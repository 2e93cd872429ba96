/*
 * Drives the game through the host and judges ads by printed log lines: Count and Ads tally lines
 * by prefix, Shown reads the latest AdMob banner line, Menu plays from the main scene to a paused
 * game and back, and Start restarts the host with one edit to the scene's AdManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	static int Count(string start) { return Host.Output.Count(l => l.StartsWith(start)); }

	static int Ads(string network) { return Count("log: " + network + " interstitial"); }

	static bool Shown() { return Host.Output.Last(l => l.StartsWith("log: AdMob banner")) == "log: AdMob banner shown"; }

	// Plays Main -> Game -> pause -> Menu -> Main after waiting s seconds.
	static void Menu(int s)
	{
		Run("wait " + s);
		Tap("Play");
		// Top-right corner: pauses the run so that Menu can be tapped.
		Run("tap 1900 1060");
		Tap("Menu");
	}

	[Fact(DisplayName = "A1 banner: hidden at start, one AdManager, shown with pause and game over, hidden on close, switch and menu, also when called before AdManager wakes")]
	public void Banner()
	{
		Assert.False(Shown());
		AdManager.ShowBanner();
		Tap("Achievements");
		Assert.False(Shown());
		Tap("Back");
		Tap("Play");
		Run("tap 1900 1060");
		Assert.True(Shown());
		Tap("Resume");
		Assert.False(Shown());
		Run("wait 15");
		Assert.True(Object.FindObjectOfType<GameManager>().gameOverObject.activeSelf);
		Assert.True(Shown());
		Tap("Menu");
		int i = Host.Output.LastIndexOf("scene loaded: Main");
		Assert.Equal("log: AdMob banner hidden", Host.Output.Take(i).Last(l => l.StartsWith("log: AdMob banner")));
		Assert.Single(Object.FindObjectsOfType<AdManager>());
		Assert.Equal(1, Count("log: RequestBanner"));
		Start(a => Assert.Same(a, AdManager.instance));
		AdManager.ShowBanner();
		Assert.True(Shown());
	}

	// Restarts the process with the scene's AdManager edited before its Awake.
	static void Start(System.Action<AdManager> edit)
	{
		Host.Reset();
		Host.RegisterScene("Main", () => { Scenes.BuildMain(); edit(Object.FindObjectOfType<AdManager>()); });
		Host.LoadScene("Main");
		Host.Frame();
	}

	[Fact(DisplayName = "A2 interstitial: one per 60 s, first network first, the other when it has none")]
	public void Interstitial()
	{
		// The waits add up: after 30 s no interstitial, 31 s more passes 60 s and shows one, 0 s
		// more shows none, and 61 s more shows a second.
		Menu(30);
		Assert.Equal(0, Ads("AdMob"));
		Menu(31);
		Assert.Equal(1, Ads("AdMob"));
		Menu(0);
		Assert.Equal(1, Ads("AdMob"));
		Menu(61);
		Assert.Equal(2, Ads("AdMob"));
		Assert.Equal(0, Ads("AdBuddiz"));
		// (false, 0) sets the first entry's adID to "bad", (true, -1) only reverses the list, and
		// (true, 1) sets the second entry's adID and then reverses the list; shown names the one
		// network that must show an ad.
		foreach(var (flip, bad, shown) in new[] { (false, 0, "AdBuddiz"), (true, -1, "AdBuddiz"), (true, 1, "AdMob") })
		{
			Start(a =>
			{
				if(bad >= 0)
					a.advertisements[bad].adID = "bad";
				if(flip)
					System.Array.Reverse(a.advertisements);
			});
			Menu(61);
			Assert.Equal(1, Ads(shown));
			Assert.Equal(0, Ads(shown == "AdMob" ? "AdBuddiz" : "AdMob"));
		}
	}
}
