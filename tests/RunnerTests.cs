using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunnerTests : GameTest
{
	static GameManager Game { get { return GameManager.instance; } }
	static LevelManager Level { get { return Game.levelManager; } }
	static Transform Player { get { return Game.inputController.player.transform; } }
	static Rigidbody2D Body { get { return Player.GetComponent<Rigidbody2D>(); } }
	static Transform Cam { get { return Camera.main.transform; } }
	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	static void Near(double want, double got, double by = 1e-3) { Assert.InRange(got, want - by, want + by); }

	static void Frames(int n = 1)
	{
		for(int i = 0; i < n; i++)
			Host.Frame();
	}

	// one frame with a finger going down at x, y
	static void Down(float x, float y = 500)
	{
		Host.SetInput(new[] { new Touch { position = new Vector2(x, y) } });
		Host.Frame();
	}

	// puts the box just ahead of the player on a roof, dashing or not, and runs until they meet
	static void Hit(bool dash, BoxController box)
	{
		Level.startBuilding.transform.position = new Vector3(-10, -1.5f);
		if(dash)
			Down(1500);
		box.transform.position = Player.position + new Vector3(1.5f, 0);
		Frames(10);
	}

	static BoxController[] Boxes() { return Object.FindObjectsOfType<BoxController>(); }

	// a run whose first building carries two boxes (seed 3)
	static BoxController[] PlayOnTwoBoxes()
	{
		Random.InitState(3);
		Tap("Play");
		Frames();
		return Boxes();
	}

	// has the level place its next building now; it must be one not in play
	static Transform Next()
	{
		var on = Object.FindObjectsOfType<Building>();
		Level.newBuilding.position = Vector3.zero;
		Frames();
		return Object.FindObjectsOfType<Building>().Except(on).Single().transform;
	}

	// runs until the player meets a wall or a gap, a wall just ahead if asked
	static void Over(bool wall = false)
	{
		if(wall)
			Object.FindObjectsOfType<Building>().Last().transform.position = new Vector3(-4.4f, 1);
		for(int i = 0; i < 600 && !Game.gameOverObject.activeSelf; i++)
			Host.Frame();
	}

	// the box stands whole in its slot with its parts inside
	static bool Back(BoxController box)
	{
		return box.GetComponent<SpriteRenderer>().enabled && box.transform.localPosition == Vector3.zero && box.GetComponent<Rigidbody2D>().isKinematic
			&& box.explodingParts.All(p => p.transform.parent == box.transform && p.transform.localPosition == Vector3.zero && p.GetComponent<Rigidbody2D>().isKinematic);
	}

	// G1, the player set aside: score, speed, buildings from the pool, parallax layers and the camera follow
	[Fact]
	public void Running()
	{
		Tap("Play");
		Game.inputController.enabled = false;
		Player.gameObject.SetActive(false);
		Transform[] mid = Level.scrollingMiddle, back = Level.scrollingBack;
		Transform start = Level.startBuilding.transform, last = Object.FindObjectsOfType<Building>().Last().transform;
		var seen = new HashSet<Transform>();
		float dist = Game.distance, step = mid[0].GetComponent<Renderer>().bounds.size.x - 0.05f;
		int wraps = 0, returns = 0;
		for(int f = 0; f < 960; f++)
		{
			if(f == 300)
				Player.position = new Vector3(-5.8f, -6);
			float cam = Cam.position.y, m = mid[0].position.x, b = back[0].position.x;
			var was = Object.FindObjectsOfType<Building>().Select(x => x.transform).ToList();
			Frames();
			float s = Level.GetSpeed(), d = s / 60;
			Near(System.Math.Min(30, 10 + (f + 2) / 120f), s);
			dist += d;
			Near(dist, Game.distance, 0.01);
			Assert.Equal(Mathf.Round(Game.distance).ToString(), Text("Score"));
			var now = Object.FindObjectsOfType<Building>().Select(x => x.transform).ToList();
			foreach(Transform n in now.Except(was))
			{
				float w = last.GetComponent<Building>().width;
				Assert.InRange(n.position.x, w + 3.5f * s / 10, w + 7 * s / 10);
				Assert.InRange(n.position.y - last.position.y, -2.5f, 2.5f);
				returns += seen.Contains(n) ? 1 : 0;
				seen.Add(n);
				last = n;
			}
			foreach(Transform o in was.Except(now))
				Assert.InRange(o.position.x, o == start ? -50 - d : -100 - d, o == start ? -50 : -100);
			Near(step, System.Math.Abs(mid[0].position.x - mid[1].position.x));
			Near(step, System.Math.Abs(back[0].position.x - back[1].position.x));
			float dm = mid[0].position.x - m, db = back[0].position.x - b;
			wraps += (dm > 0 ? 1 : 0) + (db > 0 ? 1 : 0);
			Near(-0.3f * d, dm > 0 ? dm - 2 * step : dm);
			Near(-0.15f * d, db > 0 ? db - 2 * step : db);
			float py = Player.position.y, c = Cam.position.y;
			Assert.Equal(System.Math.Abs(py - cam) <= 1.5f, cam == c);
		}
		Assert.True(!start.gameObject.activeSelf && wraps >= 2 && returns >= 1 && Cam.position.y < -4.45f && Cam.position.y > -4.6f);
		Frames(1500);
		Near(30, Level.GetSpeed(), 0.01);
	}

	// G2: a left-half tap jumps and lands on the roof; a right-half tap dashes once an airtime; inverted, the halves swap
	[Fact]
	public void JumpDash()
	{
		Tap("Play");
		Frames();
		Down(300);
		Near(15, Body.velocity.y);
		Assert.True(Player.GetComponent<Animator>().GetBool("Jump"));
		Frames(12);
		Down(1500);
		float y = Player.position.y;
		Frames(34);
		Assert.True(Body.isKinematic);
		Near(y, Player.position.y);
		Frames(3);
		Assert.False(Body.isKinematic);
		Down(1500);
		Assert.False(Body.isKinematic);
		Frames(60);
		Near(-1, Player.position.y, 0.01);
		Down(1500);
		Assert.True(Body.isKinematic);
		Tap("PauseButton");
		Tap("Menu");
		Tap("Controls");
		Tap("Play");
		Down(300);
		Assert.True(Body.isKinematic);
		Frames(40);
		Down(1500);
		Near(15, Body.velocity.y);
	}

	// G3: dashing breaks boxes for +10, +20; a plain hit slows, drops the box and ends the streak; boxes come back
	[Fact]
	public void BoxHits()
	{
		BoxController[] b = PlayOnTwoBoxes();
		Hit(true, b[0]);
		Assert.False(b[0].GetComponent<SpriteRenderer>().enabled);
		Assert.All(b[0].explodingParts, p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody2D>().velocity.x < 0));
		Assert.True(Printed("play sound: boxbreak"));
		Assert.Equal("+10", Text("DashBonus"));
		Frames(30);
		Hit(true, b[1]);
		Assert.Equal("+20", Text("DashBonus"));
		Frames(46);
		Assert.True(Back(b[0]));
		Hit(false, b[0]);
		Near(10, Level.GetSpeed(), 0.1);
		Assert.False(b[0].GetComponent<Rigidbody2D>().isKinematic);
		Assert.NotEqual(Vector3.zero, b[0].transform.localPosition);
		Hit(true, b[1]);
		Assert.Equal("+10", Text("DashBonus"));
		Assert.Equal(Mathf.Round(Game.distance + 40).ToString(), Text("Score"));
		Transform x = b[0].transform.parent.parent, n = x;
		int i = 0;
		do
			n.position = new Vector3(-100.1f, 0);
		while((n = Next()) != x && ++i < 40);
		Assert.True(n == x && Back(b[0]) && Back(b[1]));
	}

	// G4: the top-right corner pauses: time stops, pause screen and banner; Resume goes on
	[Fact]
	public void Pause()
	{
		Tap("Play");
		Run("wait 0.5");
		Host.Output.Clear();
		Tap("PauseButton");
		string s = Text("Score");
		Assert.True(Shown("PauseScreen") && !Shown("PauseButton") && Time.timeScale == 0 && Printed("log: AdMob banner shown"));
		Run("wait 1");
		Assert.Equal(s, Text("Score"));
		Tap("Resume");
		Assert.True(!Shown("PauseScreen") && Shown("PauseButton") && Time.timeScale == 1 && Printed("log: AdMob banner hidden"));
		Run("wait 1");
		Assert.NotEqual(s, Text("Score"));
	}

	// G5: meeting a wall ends the run: the panel with distance, dash bonus and score, banner; level, camera and taps stop
	[Fact]
	public void GameOver()
	{
		BoxController[] b = PlayOnTwoBoxes();
		Hit(true, b[0]);
		Frames(30);
		Hit(false, b[1]);
		Transform w = Object.FindObjectsOfType<Building>().Last().transform;
		Over(true);
		Assert.Equal(Mathf.RoundToInt(Game.distance).ToString(), Text("FinalDistance"));
		Assert.Equal("10", Text("FinalDash"));
		Assert.Equal(Mathf.RoundToInt(Game.distance + 10).ToString(), Text("FinalScore"));
		Assert.True(Printed("log: AdMob banner shown"));
		float x = w.position.x, c = Cam.position.y;
		Down(300);
		Frames();
		Assert.True(Body.velocity.y <= 0);
		Player.position = new Vector3(-5.8f, 5);
		Frames(30);
		Assert.Equal(x, w.position.x);
		Assert.Equal(c, Cam.position.y);
	}

	// G6: Restart hides the panel and banner, puts score, player, camera and start building back, and a run goes on
	[Fact]
	public void Restart()
	{
		Tap("Play");
		Over();
		Run("wait 10");
		Host.Output.Clear();
		Tap("Restart");
		Assert.True(!Shown("GameOver") && Printed("log: AdMob banner hidden"));
		Assert.Equal("0", Text("Score"));
		Near(-5.8f, Player.position.x);
		Near(-1, Player.position.y, 0.01);
		Near(0, Cam.position.y);
		Near(-1.5f, Level.startBuilding.transform.position.y);
		Near(-10.3f, Level.startBuilding.transform.position.x, 0.1);
		Assert.Equal("jump", GameObject.Find("LeftControl").GetComponent<SpriteRenderer>().sprite.name);
		Down(300);
		Near(15, Body.velocity.y);
		Run("wait 1");
		Assert.True(Game.distance > 10);
	}

	// G7: Menu on the pause screen or the game-over panel: time 1, loading screen, no banner, "Main"
	[Fact]
	public void Menu()
	{
		Tap("Play");
		Tap("PauseButton");
		GameObject ls = Game.loadingScreen;
		Host.Output.Clear();
		Tap("Menu");
		Assert.True(ls.activeSelf && Time.timeScale == 1 && Printed("log: AdMob banner hidden") && Printed("scene loaded: Main"));
		Tap("Play");
		Over();
		Host.Output.Clear();
		Tap("Menu");
		Assert.True(Printed("log: AdMob banner hidden") && Printed("scene loaded: Main") && Shown("Play"));
	}

	// the streak and the total restart with the run; SlowDown takes 10, never below 10
	[Fact]
	public void StreakAndFloor()
	{
		Tap("Play");
		Frames();
		Hit(true, Boxes()[0]);
		Over(true);
		Tap("Restart");
		Frames();
		Hit(true, Boxes()[0]);
		Assert.Equal("+10", Text("DashBonus"));
		Assert.Equal(Mathf.Round(Game.distance + 10).ToString(), Text("Score"));
		Game.inputController.enabled = false;
		Player.gameObject.SetActive(false);
		Time.timeScale = 10;
		Frames(150);
		float s = Level.GetSpeed();
		Level.SlowDown();
		Near(s - 10, Level.GetSpeed());
		Level.SlowDown();
		Near(10, Level.GetSpeed());
	}

	// the pause corner (x > 1801.2, y > 961.2) against the right half; x = 960 is still the left half
	[Fact]
	public void Corner()
	{
		Tap("Play");
		Frames();
		Down(1801, 1079);
		Assert.True(Body.isKinematic && !Shown("PauseScreen"));
		Frames(40);
		Down(1919, 961);
		Assert.True(Body.isKinematic && !Shown("PauseScreen"));
		Frames(40);
		Down(960);
		Near(15, Body.velocity.y);
		Down(1802, 962);
		Assert.True(Shown("PauseScreen"));
	}

	// a building in play is never picked again; one goes back to the pool only past -100, then comes again
	[Fact]
	public void Pool()
	{
		Tap("Play");
		Transform b = Object.FindObjectsOfType<Building>().Last().transform;
		b.position = new Vector3(-99.8f, 0);
		Frames();
		Assert.True(b.gameObject.activeSelf);
		Frames();
		Assert.False(b.gameObject.activeSelf);
		Assert.Contains(b, Enumerable.Range(0, 12).Select(i => Next()).ToList());
	}
}
