/*
 * Calls game components directly and checks saved preferences, sprites and colours: achievement
 * progress and unlocking, control inversion, and the touch handling that presses and releases the
 * sound button frame by frame.
 */
using UnityEngine;
using static UnityEngine.TouchPhase;
using Xunit;

public class CallsTests : GameTest
{
	[Fact(DisplayName = "C1 AchievementHandler: progress, unlock once with the event, compare, Start reads saves back")]
	public void Achievements()
	{
		AchievementHandler h = Object.FindObjectOfType<AchievementHandler>();
		int n = 0;
		h.AchievementGained += () => n++;
		h.UpdateAchievement("ACH_DASH_10", 4);
		h.UpdateAchievement("NONE", 40);
		Assert.Equal((4, 0), (PlayerPrefs.GetInt("ACH_DASH_10"), n));
		h.UpdateAchievement("ACH_DASH_10", 6);
		h.UpdateAchievement("ACH_DASH_10", 1);
		// 4 + 6 reaches ACH_DASH_10's target of 10 and raises the event once; the extra 1 does not
		// raise it again, and the saved value stays 10.
		Assert.Equal((10, 1), (PlayerPrefs.GetInt("ACH_DASH_10"), n));
		h.CompareAchievement("ACH_SCORE_1000", 999);
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("ACH_SCORE_1000"), n));
		h.CompareAchievement("ACH_SCORE_1000", 1200);
		h.CompareAchievement("ACH_SCORE_1000", 1500);
		// 999 stays below the target and saves nothing; 1200 unlocks and is saved, and the later
		// 1500 neither replaces it nor raises the event.
		Assert.Equal((1200, 2), (PlayerPrefs.GetInt("ACH_SCORE_1000"), n));
		PlayerPrefs.SetInt("ACH_BOXES_50", 50);
		Host.LoadScene("Main");
		Host.Frame();
		h = Object.FindObjectOfType<AchievementHandler>();
		// After the reload, Start reads the three saved values that met their targets back as
		// unlocked.
		Assert.Equal(new[] { false, false, true, true, true }, System.Array.ConvertAll(h.achievements, a => a.succes));
	}

	[Fact(DisplayName = "C2 InvertControls: flips, saves InvertedControls, swaps the control sprites at once")]
	public void Invert()
	{
		Tap("Play");
		InputController c = Object.FindObjectOfType<InputController>();
		foreach(var (v, l, r) in new[] { (1, "dash", "jump"), (0, "jump", "dash") })
		{
			c.InvertControls();
			Assert.Equal((v, l, r), (PlayerPrefs.GetInt("InvertedControls"), c.leftButton.sprite.name, c.rightButton.sprite.name));
		}
	}

	[Fact(DisplayName = "TouchController: down, up on the button, nothing ending elsewhere, per finger, none with canPress off")]
	public void Touches()
	{
		SpriteRenderer s = GameObject.Find("Sound").GetComponent<SpriteRenderer>();
		Vector3 on = ScreenPoint(s.gameObject), off = on + new Vector3(0, 400, 0);
		Touch T(TouchPhase p, Vector3 at, int f = 0) { return new Touch { position = at, phase = p, fingerId = f }; }
		string Step(params Touch[] t)
		{
			Host.SetInput(t);
			Host.Frame();
			return s.color.r + " " + s.sprite.name;
		}
		Assert.Equal("0.7 sound_on", Step(T(Began, on)));
		Assert.Equal("1 sound_off", Step(T(Ended, on)));
		Step(T(Began, on));
		Assert.Equal("1 sound_off", Step(T(Ended, off)));
		Step(T(Began, off));
		Assert.Equal("1 sound_off", Step(T(Ended, on)));
		Step(T(Began, on), T(Began, off, 1));
		// Finger 1 ending off the button leaves finger 0's press held, so the tint stays and the
		// sprite does not change until finger 0 ends on the button.
		Assert.Equal("0.7 sound_off", Step(T(Stationary, on), T(Ended, off, 1)));
		Assert.Equal("1 sound_on", Step(T(Ended, on)));
		Object.FindObjectOfType<TouchController>().canPress = false;
		Assert.Equal("1 sound_on", Step(T(Began, on)));
		Assert.Equal("1 sound_on", Step(T(Ended, on)));
	}
}
