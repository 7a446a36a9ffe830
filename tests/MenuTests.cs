// The menus: main menu, menu buttons, level select, time-attack score, ads and rewards.
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D();
		t.name = name;
		return t;
	}

	/// <summary>The main camera at z -10, looking at the buttons at z 0.</summary>
	static GameObject Cam()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>();
		return cam;
	}

	static Fade FadeOut()
	{
		// Disabled until a button starts a load: the tests read fade.enabled as that sign, and its
		// 0.5 s is why loads are awaited for 0.6 s.
		Fade fade = new GameObject("Fade out").AddComponent<Fade>();
		fade.tag = Tags.fadeOut;
		fade.fadeDirection = Fade.FadeDirection.fadeOut;
		fade.time = 0.5f;
		fade.enabled = false;
		return fade;
	}

	static T Btn<T>(float x, float y) where T : Button
	{
		// A 2 by 2 box centred at (x, y, 0) for Click to hit, named after the button type.
		return LevelScene.Box(typeof(T).Name, new Vector3(x, y, 0f), new Vector3(2f, 2f, 1f)).AddComponent<T>();
	}

	/// <summary>Clicks the screen point in front of (x, y, 0): 41.57 pixels a unit at the camera's distance.</summary>
	static void Click(float x, float y)
	{
		// On an 800 by 480 screen the centre is (400, 240); at distance 10 a 60° field is 10 × tan
		// 30° = 5.7735 units half-high, and 240 / 5.7735 = 41.57 pixels a unit.
		Host.Click(new Vector2(400f + x * 41.57f, 240f + y * 41.57f));
		Host.Frame(frame);
	}

	[Fact]
	public void TheMainMenuDrawsItsFourButtonsScaledToTheScreen()
	{
		// 2 × 800 wide and 1.5 × 480 high, so each rect is expected scaled by 2 across and 1.5
		// down: play's (300, 100, 200, 80) becomes (600, 150, 400, 120).
		Screen.SetResolution(1600, 720, true);
		Load("menu", delegate
		{
			MainMenu m = new GameObject("Menu").AddComponent<MainMenu>();
			m.buttonPlay = new Rect(300f, 100f, 200f, 80f);
			m.buttonMusic = new Rect(20f, 400f, 60f, 60f);
			m.buttonSound = new Rect(100f, 400f, 60f, 60f);
			m.buttonMoreGames = new Rect(600f, 400f, 180f, 60f);
			m.texPlay = Tex("play");
			m.texMusic = Tex("music");
			m.texSound = Tex("sound");
			m.texMoreGames = Tex("more");
		});
		Host.Frame(frame);
		Assert.Equal(new Rect(600f, 150f, 400f, 120f), Drawn("Button", "play").rect);
		Assert.Equal(new Rect(40f, 600f, 120f, 90f), Drawn("Button", "music").rect);
		Assert.Equal(new Rect(200f, 600f, 120f, 90f), Drawn("Button", "sound").rect);
		Assert.Equal(new Rect(1200f, 600f, 360f, 90f), Drawn("Button", "more").rect);
	}

	[Fact]
	public void MenuButtonsFlipMusicAndSoundAndPlayLoadsAfterTheFadeUnlessLocked()
	{
		AudioSource music = null;
		Fade fade = null;
		ButtonPlay play = null;
		Load("menu", delegate
		{
			GameObject cam = Cam();
			new GameObject("Guy").tag = Tags.guy;
			music = LevelScene.Child(cam, "Music").AddComponent<AudioSource>();
			music.clip = new AudioClip();
			cam.AddComponent<Camerra>().music = music.gameObject;
			fade = FadeOut();
			play = Btn<ButtonPlay>(-4f, 0f);
			play.levelName = "game";
			Btn<ButtonMusic>(0f, 0f);
			Btn<ButtonSound>(4f, 0f);
		});
		// A clip is set and playOnAwake defaults to true, so the music plays from the load.
		Assert.True(music.isPlaying);
		// Each click on the music button at (0, 0) flips the music and saves 0 or 1.
		Click(0f, 0f);
		Assert.False(music.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt(ButtonMusic.PREF_MUSIC));
		Click(0f, 0f);
		Assert.True(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt(ButtonMusic.PREF_MUSIC));
		Click(4f, 0f);
		Assert.Equal(0, PlayerPrefs.GetInt(ButtonSound.PREF_SOUND, 1));
		// With every button locked, the click must not flip sound back to 1; the static flag is
		// cleared after.
		Button.lockAllButtons = true;
		Click(4f, 0f);
		Assert.Equal(0, PlayerPrefs.GetInt(ButtonSound.PREF_SOUND, 1));
		Button.lockAllButtons = false;
		play.lockButton = true;
		Click(-4f, 0f);
		Assert.False(fade.enabled);
		play.lockButton = false;
		Click(-4f, 0f);
		Assert.True(fade.enabled);
		// A 0.5 s fade must end in loading play's levelName within 0.6 s.
		PlayUntil(delegate { return Application.loadedLevelName == "game"; }, 0.6f);
	}

	/// <summary>A zone of three level buttons, as SceneButton.Awake expects them.</summary>
	static ZoneGroup Group(string name, float x)
	{
		ZoneGroup g = new GameObject(name).AddComponent<ZoneGroup>();
		g.groupName = name;
		g.buttonsUnlocked = 1;
		g.transform.position = Vector3.right * x;
		for (int i = 1; i <= 3; i++)
		{
			GameObject b = LevelScene.Child(g.gameObject, "Level " + i);
			// Children sit at x -4, 0 and 4 from the group: with the group at 0, levels 1 to 3 are
			// clicked there.
			b.transform.localPosition = Vector3.right * (4f * i - 8f);
			b.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
			b.AddComponent<SceneButton>().sceneNumber = i;
			foreach (string c in new string[] { "locked", "screwTable", "scewLabel", "txt" })
			{
				GameObject o = LevelScene.Child(b, c);
				o.AddComponent<Renderer>();
				o.AddComponent<TextMesh>();
			}
		}
		return g;
	}

	static Component Part(ZoneGroup g, int level, string part)
	{
		return g.transform.GetChild(level - 1).FindChild(part);
	}

	[Fact]
	public void LevelSelectSlidesTheSavedZoneInUnlocksAndLoadsLevels()
	{
		// Zone 1 is last selected, two levels of "1_level" are unlocked, and its level 1 has
		// "3-2", which is expected later as "2 / 3".
		PlayerPrefs.SetInt(ZoneMover.lastZoneSelected, 1);
		PlayerPrefs.SetInt(ZoneGroup.buttonUnlocked + "1_level", 2);
		PlayerPrefs.SetString("1_level_1", "3-2");
		ZoneMover mover = null;
		Fade fade = null;
		ZoneLevelSelected[] marks = new ZoneLevelSelected[2];
		Load("menu_levels", delegate
		{
			Cam();
			fade = FadeOut();
			mover = new GameObject("Zones").AddComponent<ZoneMover>();
			mover.tag = Tags.zoneDriver;
			// begin at x -20 is where a zone is expected to stop after sliding out.
			LevelScene.Child(mover.gameObject, "begin").transform.position = Vector3.left * 20f;
			LevelScene.Child(mover.gameObject, "end");
			mover.zones = new ZoneGroup[] { Group("1_level", 0f), Group("2_level", 20f) };
			mover.buttons = new ButtonZone[] { Btn<ButtonZone>(-4f, -3f), Btn<ButtonZone>(4f, -3f) };
			mover.buttons[1].zoneIndex = 1;
			for (int i = 0; i < 2; i++)
			{
				marks[i] = LevelScene.Box("Mark", Vector3.up * 5f, Vector3.one).AddComponent<ZoneLevelSelected>();
				marks[i].gameObject.AddComponent<Renderer>();
			}
		});
		ZoneGroup z0 = mover.zones[0], z1 = mover.zones[1];
		// Zone 0 slides out, then zone 1 in; a click on zone 0's button meanwhile is ignored.
		PlayUntil(delegate { return z0.transform.position.x < -19.9f; }, 3f);
		// Clicked while zone 1 slides in, it is expected to be ignored: the saved zone stays 1.
		Click(-4f, -3f);
		PlayUntil(delegate { return !mover.enabled; }, 5f);
		Assert.InRange(z1.transform.position.x, -0.1f, 0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt(ZoneMover.lastZoneSelected));
		// Clicked when idle, it selects zone 0, which returns to 0 as zone 1 leaves to -20.
		Click(-4f, -3f);
		Assert.Equal(0, PlayerPrefs.GetInt(ZoneMover.lastZoneSelected));
		PlayUntil(delegate { return !mover.enabled; }, 5f);
		Assert.InRange(z0.transform.position.x, -0.1f, 0.1f);
		Assert.InRange(z1.transform.position.x, -20.1f, -19.9f);
		// Levels 1 and 2 are open, 1 was played, 3 is locked.
		Assert.Equal("2 / 3", Part(z0, 1, "scewLabel").GetComponent<TextMesh>().text);
		Assert.True(Part(z0, 1, "screwTable").renderer.enabled);
		Assert.False(Part(z0, 2, "locked").renderer.enabled);
		Assert.False(Part(z0, 2, "screwTable").renderer.enabled);
		Assert.True(Part(z0, 3, "locked").renderer.enabled);
		marks[1].ShowMe();
		Assert.False(marks[0].renderer.enabled);
		Assert.True(marks[1].renderer.enabled);
		// (4, 0) is the locked level 3 and must not start the fade; (-4, 0) is level 1, which
		// loads "1_level_1".
		Click(4f, 0f);
		Assert.False(fade.enabled);
		Click(-4f, 0f);
		Assert.True(fade.enabled);
		PlayUntil(delegate { return Application.loadedLevelName == "1_level_1"; }, 0.6f);
	}

	[Theory]
	[InlineData(23, 125.7f, null)]
	[InlineData(24, 0f, "-- --")]
	[InlineData(24, 125.7f, "02:06")]
	[InlineData(24, 179.6f, "03:00")]
	public void TheBestTimeShowsOnlyOnceAll24LevelsArePerfect(int perfect, float best, string text)
	{
		// The key for i = 9 is "2_level_2"; only i = 0 gets "_game" appended. The first perfect
		// levels get "3-3", the rest "3-2".
		for (int i = 0; i < 24; i++)
			PlayerPrefs.SetString((i / 8 + 1) + "_level_" + (i % 8 + 1) + (i == 0 ? "_game" : ""), i < perfect ? "3-3" : "3-2");
		// Best 0 leaves the key unset, which is expected as "-- --"; 125.7 and 179.6 are expected
		// as "02:06" and "03:00", rounded to whole seconds.
		if (best > 0f)
			PlayerPrefs.SetFloat(TimeAtack.BEST_TIME_PREFF_KEY, best);
		ButtonPlay play = null;
		GameObject cover = null;
		TextMesh score = null;
		Fade fade = null;
		Load("menu", delegate
		{
			Cam();
			fade = FadeOut();
			play = Btn<ButtonPlay>(0f, 0f);
			play.levelName = "time_attack";
			play.gameObject.AddComponent<Animation>();
			play.gameObject.AddComponent<AudioSource>();
			cover = new GameObject("Cover");
			score = LevelScene.Child(play.gameObject, "Score").AddComponent<TextMesh>();
			score.gameObject.AddComponent<BestTimeAtackScore>().cover = cover;
		});
		Host.Frame(frame);
		Assert.Equal(text == null, cover.active);
		Assert.Equal(text != null, play.enabled);
		Assert.Equal(text != null, score.gameObject.active);
		if (text != null)
			Assert.Equal(text, score.text);
		// a click on the play button loads only while it is enabled
		Click(0f, 0f);
		// A second outlasts the 0.5 s fade, so the level is loaded only if the button took the
		// click.
		Play(1f);
		Assert.Equal(text != null, Application.loadedLevelName == "time_attack");
	}

	[Fact]
	public void AnAdComesOnTheFirstLaunchAndEveryFourthAndTheRewardButtonShowsItsState()
	{
		// These counters and the button state are static, so each is set first.
		AdBuddizBinding.showAdCount = 0;
		GiftizBinding.buttonClickedCount = 0;
		GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.BADGE;
		PlayerPrefs.SetInt("GiftizDone", 12);
		PlayerPrefs.SetInt("AdBuddiz", 3);
		Load("menu", delegate
		{
			GameObject g = new GameObject("Ads");
			g.AddComponent<GiftizStart>();
			g.AddComponent<AdBuddizGUI>();
			GiftzGUI gift = g.AddComponent<GiftzGUI>();
			gift.styleButton = new GUIStyle();
			gift.textureNaked = Tex("naked");
			gift.textureBadge = Tex("badge");
		});
		// GiftizDone 12 is expected to be zeroed within 0.95 s, and the first ad to come in the
		// next 0.1 s.
		Play(0.95f);
		Assert.Equal(0, PlayerPrefs.GetInt("GiftizDone", 1));
		Assert.Equal(0, AdBuddizBinding.showAdCount);
		Play(0.1f);
		Assert.Equal(1, AdBuddizBinding.showAdCount);
		// In the BADGE state the badge texture is drawn at (50, 50, 50, 50); a click on it is
		// counted once.
		Assert.Equal(new Rect(50f, 50f, 50f, 50f), Drawn("Button", "badge").rect);
		ClickButton("badge");
		Assert.Equal(1, GiftizBinding.buttonClickedCount);
		GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.NAKED;
		Host.Frame(frame);
		Assert.NotNull(Drawn("Button", "naked"));
		// Later launches: the fourth one after the first gets an ad.
		for (int n = 1; n <= 4; n++)
		{
			Load("ads", delegate { new GameObject("Ads").AddComponent<AdBuddizGUI>(); });
			Play(1.1f);
			// 1.1 s per load passes the ad's delay; only the fourth reload is expected to add an
			// ad.
			Assert.Equal(n < 4 ? 1 : 2, AdBuddizBinding.showAdCount);
		}
	}
}
