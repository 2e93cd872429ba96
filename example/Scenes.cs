// The scenes "Main" and "Game", built from the game's own components with their fields set as
// Unity's inspector would. The art is blank placeholder sprites named after what they show.
using UnityEngine;

public static class Scenes
{
	// A blank sprite of width × height world units; the pivot is where its origin sits.
	public static Sprite Blank(string name, float width, float height, float pivotX = 0.5f, float pivotY = 0.5f)
	{
		// The texture has 100 pixels per world unit, and the sprite uses the same 100 pixels per
		// unit, so a Blank of 17.8 × 10 is a 1780 × 1000 texture showing 17.8 × 10 units. A pivot
		// of (0, 1) puts the origin at the top left corner.
		Sprite sprite = Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(pivotX, pivotY), 100);
		// Program's show command prints this name, which is how a placeholder is told apart on
		// screen.
		sprite.name = name;
		return sprite;
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// The position is set after the parent, in world space, so x, y and z place the object in
		// the world rather than as an offset from the parent. Children of the camera, built while
		// it is at (0, 0, −10), get a local z of 10.
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static SpriteRenderer Picture(string name, Transform parent, float x, float y, Sprite sprite, float z = 0)
	{
		SpriteRenderer r = Make(name, parent, x, y, z).AddComponent<SpriteRenderer>();
		// A null sprite, as for the control buttons, leaves an empty renderer that show leaves
		// out.
		r.sprite = sprite;
		return r;
	}

	// A sprite with a collider on the TouchInput layer that tints while pressed.
	static GameObject Button(string name, Transform parent, float x, float y, float width, float height)
	{
		// The sprite is named after the button in lower case, so Play shows as play.
		GameObject go = Picture(name, parent, x, y, Blank(name.ToLower(), width, height)).gameObject;
		go.AddComponent<BoxCollider>();
		// TouchController raycasts only against this layer, so without it a tap would not reach
		// the button.
		go.layer = LayerMask.NameToLayer("TouchInput");
		go.AddComponent<ChangeColorOnPress>();
		return go;
	}

	static TextMesh Label(string name, Transform parent, float x, float y, string text, TextAnchor anchor = TextAnchor.MiddleCenter)
	{
		TextMesh mesh = Make(name, parent, x, y).AddComponent<TextMesh>();
		mesh.text = text;
		mesh.fontSize = 50;
		mesh.characterSize = 0.1f;
		mesh.anchor = anchor;
		return mesh;
	}

	static Camera MainCamera()
	{
		GameObject go = Make("Main Camera", null, 0, 0, -10);
		// Camera.main finds the camera by this tag, and TouchController and show both go through
		// Camera.main.
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		// Half the view height is 5 units, so the view is 10 high. On the 1920 × 1080 screen that
		// Host.Reset sets, it is 10 × 1920 / 1080 ≈ 17.8 wide, the size of the loading screen
		// sprite.
		cam.orthographicSize = 5;
		return cam;
	}

	// The menu's achievements; the AchievementHandler tracks the same ones.
	static Achievement[] Achievements()
	{
		// Keys and targets pair by index, so the two arrays must stay the same length; a shorter
		// targets array throws IndexOutOfRangeException while the list is built.
		string[] keys = { "ACH_FIRST_RUN", "ACH_DISTANCE_500", "ACH_DASH_10", "ACH_BOXES_50", "ACH_SCORE_1000" };
		int[] targets = { 1, 500, 10, 50, 1000 };
		Achievement[] list = new Achievement[keys.Length];
		for(int i = 0; i < keys.Length; i++)
			list[i] = new Achievement { key = keys[i], name = keys[i], description = keys[i] + "_DESC", icon = Blank(keys[i].ToLower(), 1, 1), targetAmount = targets[i] };
		return list;
	}

	public static void BuildMain()
	{
		Camera cam = MainCamera();
		// Menu buttons only hear taps through this TouchController.
		cam.gameObject.AddComponent<TouchController>();

		GameObject ads = new GameObject("AdManager");
		AdManager adManager = ads.AddComponent<AdManager>();
		// The banner and interstitial IDs are of the forms the AdMob and AdBuddiz bindings accept:
		// a ca-app-pub unit ID and a UUID.
		adManager.bannerID = "ca-app-pub-1234567890123456/1111111111";
		adManager.timeBetweenAds = 60;
		adManager.advertisements = new[]
		{
			new AdDisplay { adNetwork = AdManager.AdNetwork.Admob, adID = "ca-app-pub-1234567890123456/2222222222" },
			new AdDisplay { adNetwork = AdManager.AdNetwork.Adbuddiz, adID = "3f2a6c1e-8b4d-4e7a-9c5f-0d1b2a3c4e5f" },
		};

		GameObject managers = new GameObject("Managers");
		managers.AddComponent<StoreManager>().instalMarket = StoreManager.market.GooglePlay;
		// SoundManager.PlayFx picks clips by name, so this effect is played as boxbreak. The clip
		// is one sample of one channel at 44100 Hz.
		managers.AddComponent<SoundManager>().fx = new[] { AudioClip.Create("boxbreak", 1, 1, 44100, false) };
		managers.AddComponent<GoogleAnalytics>();
		managers.AddComponent<QuitOnBack>();
		managers.AddComponent<ShowInterstitial>();
		managers.AddComponent<AchievementHandler>().achievements = Achievements();

		// z 10 puts the frame behind the menu, which sits at z 0 in front of a camera at z −10.
		NineSlice background = Make("Background", null, 0, 0, 10).AddComponent<NineSlice>();
		background.slices = new SlicedNineSprite
		{
			SpriteTopLeft = Blank("frame_topleft", 1, 1), SpriteTopMiddle = Blank("frame_top", 1, 1), SpriteTopRight = Blank("frame_topright", 1, 1),
			SpriteCenterLeft = Blank("frame_left", 1, 1), SpriteCenterMiddle = Blank("frame_center", 1, 1), SpriteCenterRight = Blank("frame_right", 1, 1),
			SpriteBottomLeft = Blank("frame_bottomleft", 1, 1), SpriteBottomMiddle = Blank("frame_bottom", 1, 1), SpriteBottomRight = Blank("frame_bottomright", 1, 1),
		};

		GameObject title = Make("Title", null, 0, 0);
		title.AddComponent<TextController>().oneLiner = true;
		title.GetComponent<TextController>().frameWidth = 10;
		// No TextMesh is added here, so this line relies on the TextController having brought one
		// with it.
		title.GetComponent<TextMesh>().text = "Rooftop Runner";
		title.AddComponent<TextGUILayer>();
		AlignToScreen align = title.AddComponent<AlignToScreen>();
		align.position = AlignToScreen.aligning.Top;
		align.alignCamera = cam;
		align.depth = 10;
		align.offset = new Vector3(0, -1, 0);

		// At z −1 the loading screen lies in front of everything at z 0 and covers the whole 17.8
		// × 10 view. PlayGame is handed it.
		GameObject loading = Picture("LoadingScreen", null, 0, 0, Blank("loading", 17.8f, 10), -1).gameObject;

		Transform main = Make("MainPanel", null, 0, 0).transform;
		Button("Play", main, 0, 1.5f, 4, 1.5f).AddComponent<PlayGame>().loadingScreen = loading;

		SoundButton sound = Button("Sound", main, -5, -1, 1.5f, 1.5f).AddComponent<SoundButton>();
		sound.soundOn = Blank("sound_on", 1.5f, 1.5f);
		sound.soundOff = Blank("sound_off", 1.5f, 1.5f);

		SwapControls swap = Button("Controls", main, 5, -1, 1.5f, 1.5f).AddComponent<SwapControls>();
		swap.jump = Picture("JumpIcon", null, 0, 0, Blank("jump", 1.5f, 1.5f)).gameObject;
		swap.dash = Picture("DashIcon", null, 0, 0, Blank("dash", 1.5f, 1.5f)).gameObject;

		GameObject rate = Make("Rate", main, 0, -1);
		ThreeSlice slices = rate.AddComponent<ThreeSlice>();
		slices.leftSprite = Blank("button_left", 0.5f, 1.2f);
		slices.centerSprite = Blank("button_center", 1, 1.2f);
		slices.rightSprite = Blank("button_right", 0.5f, 1.2f);
		slices.width = 4;
		// Rate has no single sprite to take a size from, so its collider is given the slices' size
		// by hand: width 4 and the 1.2 height of the slice sprites.
		rate.AddComponent<BoxCollider>().size = new Vector3(4, 1.2f, 0);
		rate.layer = LayerMask.NameToLayer("TouchInput");
		rate.AddComponent<ChangeColorOnPress>().threeSlice = true;
		rate.AddComponent<RateGame>();
		// Its world y of −1 equals Rate's, so the label sits at Rate's centre.
		Make("RateLabel", rate.transform, 0, -1).AddComponent<TextController>().oneLiner = true;

		GameObject achievementsPanel = Make("AchievementsPanel", null, 0, 0);
		SwitchGameObject open = Button("Achievements", main, 0, -3, 4, 1.2f).AddComponent<SwitchGameObject>();
		open.target = achievementsPanel;
		open.myObject = main.gameObject;

		AchievementController grid = Make("AchievementGrid", achievementsPanel.transform, 0, 1).AddComponent<AchievementController>();
		grid.achievements = Achievements();
		grid.width = 6;
		grid.height = 4.5f;
		grid.useLocalization = true;
		grid.description = Make("Description", achievementsPanel.transform, 0, -2.2f).AddComponent<TextController>();
		grid.description.frameWidth = 8;
		grid.description.frameHeight = 2;
		// At (−7, 4) the Back button sits near the top left of the view, whose corners are about
		// (±8.9, ±5).
		SwitchGameObject back = Button("Back", achievementsPanel.transform, -7, 4, 1.5f, 1).AddComponent<SwitchGameObject>();
		back.target = main.gameObject;
		back.myObject = achievementsPanel;
		// The panel starts hidden, with the main panel showing.
		achievementsPanel.SetActive(false);
	}

	// A rooftop whose origin is its top left corner, on the Ground layer.
	static GameObject Roof(string name, float x, float y, float length, float width)
	{
		// Pivot (0, 1) puts the origin at the sprite's top left, so (x, y) is the roof's left end
		// and the 20-unit-high wall hangs below it. Length sizes the sprite and width is the
		// spacing: 30 and 20 for the start building.
		GameObject go = Picture(name, null, x, y, Blank("building", length, 20, 0, 1)).gameObject;
		go.layer = LayerMask.NameToLayer("Ground");
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Building>().width = width;
		return go;
	}

	// A box sits in a slot on the roof, so the local position it keeps and returns to is zero.
	static void Box(Transform building, float x)
	{
		// The slot's centre is half a unit above the roof, so a 1 × 1 box centred there rests on
		// it. On a roof at (0, 0) that is 10 wide, the middle slot is at (5, 0.5).
		Transform slot = Make("BoxSlot", building, building.position.x + x, building.position.y + 0.5f).transform;
		GameObject box = Picture("Box", slot, slot.position.x, slot.position.y, Blank("box", 1, 1)).gameObject;
		box.tag = "Box";
		// A trigger collider reports contact without blocking the player, and a kinematic body
		// keeps the box from falling under gravity.
		box.AddComponent<BoxCollider2D>().isTrigger = true;
		box.AddComponent<Rigidbody2D>().isKinematic = true;
		BoxController controller = box.AddComponent<BoxController>();
		controller.explodingParts = new GameObject[2];
		for(int i = 0; i < 2; i++)
		{
			// Both parts start at the box's centre as its children, kinematic like the box.
			controller.explodingParts[i] = Picture("BoxPart", box.transform, slot.position.x, slot.position.y, Blank("box_part", 0.5f, 0.5f)).gameObject;
			controller.explodingParts[i].AddComponent<Rigidbody2D>().isKinematic = true;
		}
	}

	public static void BuildGame()
	{
		Camera cam = MainCamera();
		Transform hud = cam.transform;
		TouchController touch = cam.gameObject.AddComponent<TouchController>();
		// The game camera both forwards touches and follows the player.
		SmoothPlatformFollow follow = cam.gameObject.AddComponent<SmoothPlatformFollow>();

		GameObject managers = new GameObject("GameManager");
		GameManager game = managers.AddComponent<GameManager>();
		InputController input = managers.AddComponent<InputController>();
		LevelManager level = managers.AddComponent<LevelManager>();
		managers.AddComponent<SoundManager>().fx = new[] { AudioClip.Create("boxbreak", 1, 1, 44100, false) };

		// Labels under the camera move with it. (−8.5, 4.7) with an upper left anchor puts the
		// score just inside the view's top left corner at about (−8.9, 5).
		game.scoreText = Label("Score", hud, -8.5f, 4.7f, "0", TextAnchor.UpperLeft);
		game.dashBonusText = Label("DashBonus", hud, 0, 3, "");
		// A clear colour leaves the dash bonus text invisible until its colour is changed.
		game.dashBonusText.color = Color.clear;
		game.inputController = input;
		game.levelManager = level;
		game.buttontouchControl = touch;

		// The two control renderers start without sprites; the jump and dash sprites are handed to
		// InputController alongside them.
		input.leftButton = Picture("LeftControl", hud, -7.5f, -3.8f, null);
		input.rightButton = Picture("RightControl", hud, 7.5f, -3.8f, null);
		input.jump = Blank("jump", 1.5f, 1.5f);
		input.dash = Blank("dash", 1.5f, 1.5f);
		input.pauzeButton = Picture("PauseButton", hud, 0, 0, Blank("pause", 0.8f, 0.8f)).gameObject;
		AlignToScreen corner = input.pauzeButton.AddComponent<AlignToScreen>();
		corner.position = AlignToScreen.aligning.TopRight;
		corner.alignCamera = cam;
		corner.depth = 10;
		corner.offset = new Vector3(-0.55f, -0.55f, 0);

		input.pauzeScreen = Picture("PauseScreen", hud, 0, 0, Blank("pause_screen", 8, 6)).gameObject;
		Button("Resume", input.pauzeScreen.transform, 0, 1, 4, 1.2f).AddComponent<ResumeButton>().controller = input;
		Button("Menu", input.pauzeScreen.transform, 0, -1, 4, 1.2f).AddComponent<ReturnToMain>();
		// The pause screen and its Resume and Menu buttons start hidden.
		input.pauzeScreen.SetActive(false);

		game.gameOverObject = Picture("GameOver", hud, 0, 0, Blank("gameover_panel", 8, 8)).gameObject;
		Transform over = game.gameOverObject.transform;
		game.finalDistance = Label("FinalDistance", over, 0, 3, "0");
		game.finalDash = Label("FinalDash", over, 0, 2, "0");
		game.finalScore = Label("FinalScore", over, 0, 1, "0");
		GameObject restart = Button("Restart", over, 0, -1, 4, 1.2f);
		restart.AddComponent<RestartButton>();
		// Restart starts inactive, and the game over panel's EnableButton holds it as its target.
		restart.SetActive(false);
		game.gameOverObject.AddComponent<EnableButton>().target = restart;
		Button("Menu", over, 0, -2.5f, 4, 1.2f).AddComponent<ReturnToMain>();
		// The game over panel and everything under it start hidden.
		game.gameOverObject.SetActive(false);

		// z −1 puts the loading screen in front of the game objects at z 0.
		game.loadingScreen = Picture("LoadingScreen", hud, 0, 0, Blank("loading", 17.8f, 10), -1).gameObject;
		// At z 20 the sky is the farthest layer, behind the city strips at z 8 and z 5.
		Picture("Sky", hud, 0, 0, Blank("sky", 4, 3), 20).gameObject.AddComponent<ScaleToScreenSize>();

		// The player: a jump of 15 under gravity scale 3 rises about 3.8 and stays up about a second.
		GameObject player = Picture("Player", null, -5.8f, -1, Blank("player", 1, 1)).gameObject;
		player.AddComponent<BoxCollider2D>();
		player.AddComponent<Rigidbody2D>().gravityScale = 3;
		player.AddComponent<Animator>();
		PlayerController controller = player.AddComponent<PlayerController>();
		// The player's 1 × 1 box at y −1 spans −1.5 to −0.5, so the ground check at −1.6 is 0.1
		// below its feet, just under the start roof's top at −1.5.
		controller.groundCheck = Make("GroundCheck", player.transform, -5.8f, -1.6f).transform;
		// The dead check is 0.7 ahead of the player's centre, 0.2 beyond its right edge at −5.3.
		controller.deadCheck = Make("DeadCheck", player.transform, -5.1f, -1).transform;
		controller.levelManager = level;
		input.player = controller;
		follow.followObject = player.transform;

		// The start building runs from −10 to 20; the level measures the next one from x = 0, so
		// its width is 20.
		level.startBuilding = Roof("StartBuilding", -10, -1.5f, 30, 20);
		level.newBuilding = Make("NewBuilding", null, 0, 0).transform;
		level.player = player.transform;
		level.followCamera = follow;
		level.buildingPrefabs = new GameObject[12];
		for(int i = 0; i < level.buildingPrefabs.Length; i++)
		{
			// Widths cycle 10, 12, 14, 16 with i; for example, i = 5 gives 10 + 1 × 2 = 12. Length
			// and width are the same for these roofs.
			float width = 10 + i % 4 * 2;
			GameObject building = Roof("Building", 0, 0, width, width);
			Box(building.transform, width / 2);
			// Only even i, the 10 and 14 wide roofs, get a second box 1.5 from the right end, e.g.
			// boxes at 7 and 12.5 on a 14 wide roof.
			if(i % 2 == 0)
				Box(building.transform, width - 1.5f);
			// Each template is built at the origin and left inactive in the scene.
			building.SetActive(false);
			level.buildingPrefabs[i] = building;
		}
		// There are two copies of each 20-unit strip. The middle city at z 5 and the back city at
		// z 8 lie between the play at z 0 and the sky at z 20.
		level.scrollingMiddle = new[] { Picture("Middle", null, 0, -1, Blank("city_middle", 20, 6), 5).transform, Picture("Middle", null, 0, -1, Blank("city_middle", 20, 6), 5).transform };
		level.scrollingBack = new[] { Picture("Back", null, 0, 1, Blank("city_back", 20, 8), 8).transform, Picture("Back", null, 0, 1, Blank("city_back", 20, 8), 8).transform };
	}
}
