// The windows, HUD, camera, music, sound setting and scores of the level of examples/Level.
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from the world the base constructor reset, loads a scene through Load and
/// checks what the player would see and what PlayerPrefs holds.
/// </summary>
public class WindowTests : SceneTest
{
	/// <summary>
	/// The tests treat an enabled InfoWindow as an open window, so they read and compare this
	/// component's enabled flag.
	/// </summary>
	static InfoWindow Window(string tag)
	{
		return GameObject.FindWithTag(tag).GetComponent<InfoWindow>();
	}

	/// <summary>
	/// Tests read both isPlaying and mute, because a muted track that keeps playing is a different
	/// state from a stopped one.
	/// </summary>
	static AudioSource Music()
	{
		return Camera.main.transform.FindChild("Music").audio;
	}

	static bool Blinking(GameObject guy)
	{
		return guy.GetComponent<GuyHit>().isBlinking;
	}

	/// <summary>Jumps the enemy, then plays until he sticks to the glue wall.</summary>
	static void ToGlueWall(GameObject guy)
	{
		// The tap makes the jump over the enemy; a non-null parent is taken as stuck, and later
		// asserts read the wall's audio through that parent.
		Tap();
		PlayUntil(() => guy.transform.parent != null, 5f);
	}

	/// <summary>Clicks a window's button: the scene stays for the fade-out, then the level asked for loads.</summary>
	static void LoadsAfterFade(string button, string level)
	{
		// Only the fade object is captured before the click; once it reads as destroyed, the old
		// scene has been replaced by the new level.
		GameObject old = GameObject.FindWithTag(Tags.fade);
		float t = Time.time;
		ClickButton(button);
		PlayUntil(() => old == null, 2f);
		// The click must not load at once: the switch has to come between 0.6 s and 0.7 s later,
		// after the fade-out.
		Assert.InRange(Time.time - t, 0.6f, 0.7f);
		Assert.Equal(level, Application.loadedLevelName);
		// Only the level scene has a guy, so the menu must have none and a retry or restart must
		// have one.
		Assert.Equal(level == LevelScene.levelName, GameObject.FindWithTag(Tags.guy) != null);
	}

	[Theory]
	[InlineData("Retry", LevelScene.levelName)]
	[InlineData("Menu", "menu_levels")]
	public void OnTheLastLifeHisBodyFliesOffAndTheFailWindowOpens(string button, string level)
	{
		GameObject guy = LoadLevel();
		Transform body = GameObject.FindWithTag(Tags.shotDie).transform;
		// The guy going inactive marks the loss of the last life; the music must keep playing
		// while muted.
		PlayUntil(() => !guy.active, 16f);
		Assert.True(Music().isPlaying && Music().mute);
		Vector3 at = body.position;
		Play(0.5f);
		// Over half a second the body must rise more than 2 units and move more than 2 units back
		// in z.
		Assert.True(body.position.y > at.y + 2f && body.position.z < at.z - 2f);
		Assert.False(Window(Tags.guiFailed).enabled);
		// The fail window stays closed for the first half second and opens within the second.
		Play(0.5f);
		Assert.True(Window(Tags.guiFailed).enabled);
		Assert.Equal("1-1", PlayerPrefs.GetString(LevelScene.levelName, ""));
		Assert.True(PlayerPrefs.HasKey(ClimbTop.PREF_LAST_CLIMB) && PlayerPrefs.HasKey(GuyHit.PREF_POINTS_LAST));
		LoadsAfterFade(button, level);
	}

	[Theory]
	[InlineData("Menu", "menu_levels")]
	[InlineData("Restart", LevelScene.levelName)]
	public void PEscapeOrThePauseButtonPauseEverything(string button, string level)
	{
		GameObject guy = LoadLevel();
		// 4.3 s is past the 4.2 s before which pause is refused.
		Play(4.3f);
		InfoWindow pause = Window(Tags.guiPause);
		// The same checks run for both keys: pausing freezes him for a full second, and after
		// Resume he moves again within 0.2 s.
		foreach (KeyCode key in new KeyCode[] { KeyCode.P, KeyCode.Escape })
		{
			Host.Key(key);
			Play(frame);
			Assert.True(pause.enabled && Music().mute);
			Vector3 at = guy.transform.position;
			Play(1f);
			Assert.Equal(at, guy.transform.position);
			ClickButton("Resume");
			Assert.False(pause.enabled || Music().mute);
			Play(0.2f);
			Assert.NotEqual(at, guy.transform.position);
		}
		// The on-screen pause button is checked last, and its window then leads into the button
		// under test.
		ClickButton("g_pause");
		Assert.True(pause.enabled);
		LoadsAfterFade(button, level);
	}

	[Fact]
	public void PausedOnASlideWallHeStaysOnIt()
	{
		GameObject wall = null;
		Load(LevelScene.levelName, delegate
		{
			LevelScene.Build();
			// The wall is built inside the builder so it exists in the loaded scene; the closure
			// hands it back to the test.
			wall = LevelScene.Box("Slide", new Vector3(2.4f, 5f, 0f), new Vector3(0.5f, 7f, 2f));
			wall.AddComponent<SlideWall>();
		});
		GameObject guy = GameObject.FindWithTag(Tags.guy);
		PlayToStart(guy);
		Tap();
		// Both conditions are needed: he must be on this wall and past 4.25 s, so the P key is not
		// refused.
		PlayUntil(() => guy.transform.parent == wall.transform && Time.time > 4.25f, 2f);
		Host.Key(KeyCode.P);
		Play(frame);
		Vector3 at = guy.transform.position;
		Play(1f);
		Assert.Equal(at, guy.transform.position);
		Assert.Equal(wall.transform, guy.transform.parent);
	}

	[Fact]
	public void NoPauseBefore4_2Seconds()
	{
		LoadLevel();
		Play(4f);
		Host.Key(KeyCode.P);
		Play(frame);
		ClickButton("g_pause");
		// At 4 s neither the key nor the button opens the window.
		Assert.False(Window(Tags.guiPause).enabled);
	}

	[Theory]
	[InlineData(100f, false)]
	[InlineData(5f, true)]
	public void AtTheExitScrewsAreSavedTheBestTimeKeptAndNextLoads(float stored, bool kept)
	{
		// The best time is stored before the load, so TimeAtack starts from it: 100 is beaten by a
		// run of 10 to 12.5 s, while 5 is kept.
		PlayerPrefs.SetFloat(TimeAtack.BEST_TIME_PREFF_KEY, stored);
		Load(LevelScene.levelName, delegate
		{
			LevelScene.Build();
			new GameObject("Time").AddComponent<TimeAtack>();
		});
		GameObject guy = GameObject.FindWithTag(Tags.guy);
		Play(4.25f);
		ToGlueWall(guy);
		// The second tap leaves the glue wall and carries him on to the exit.
		Tap();
		PlayUntil(() => Window(Tags.guiContinue).enabled, 5f);
		Assert.Equal("1-1", PlayerPrefs.GetString(LevelScene.levelName, ""));
		Assert.Equal(1, PlayerPrefs.GetInt("screw_count"));
		Assert.Null(Drawn("Label", "g_life"));
		float best = PlayerPrefs.GetFloat(TimeAtack.BEST_TIME_PREFF_KEY, 0f);
		if (kept)
			Assert.Equal(stored, best);
		else
			Assert.InRange(best, 10f, 12.5f);
		LoadsAfterFade("Next", "1_level_2");
	}

	[Fact]
	public void TheHudIsDrawnAtTheLayoutScaledToTheScreen()
	{
		// The resolution is set before the load, so the HUD is laid out for 1600x960.
		Screen.SetResolution(1600, 960, true);
		GameObject guy = LoadLevel();
		// Waiting for the blink means he has been hit once, so the HUD is shown with one life
		// gone.
		PlayUntil(() => Blinking(guy), 6f);
		Assert.Equal(new Rect(0f, 24f, 180f, 100f), Drawn("Label", "g_life").rect);
		var dots = Host.drawn.FindAll(d => d.content == "g_square");
		Assert.Equal(2, dots.Count);
		// The two dots sit side by side: 40 + 54 = 94.
		Assert.Equal(new Rect(40f, 90f, 54f, 54f), dots[0].rect);
		Assert.Equal(new Rect(94f, 90f, 54f, 54f), dots[1].rect);
		Assert.Equal(new Rect(1396f, 20f, 220f, 100f), Drawn("Label", "g_screw").rect);
		Assert.Equal(new Rect(1468f, 46f, 140f, 80f), Drawn("Label", "1").rect);
		Assert.Equal(new Rect(750f, 8f, 74f, 94f), Drawn("Button", "g_pause").rect);
	}

	[Theory]
	[InlineData(-1, true)]
	[InlineData(0, false)]
	public void TheCameraFollowsHisHeightAndTheMusicObeysTheSetting(int music, bool plays)
	{
		// With -1 the music setting stays unset, and the music must play by default; 0 turns it
		// off.
		if (music >= 0)
			PlayerPrefs.SetInt(ButtonMusic.PREF_MUSIC, music);
		GameObject guy = LoadLevel();
		Play(4.25f);
		ToGlueWall(guy);
		Play(1.5f);
		Vector3 cam = Camera.main.transform.position;
		Assert.InRange(cam.y - guy.transform.position.y, 0.35f, 0.45f);
		// Only the camera's height follows him, about 0.4 above; its x and z stay at 8 and -14.
		Assert.Equal(new Vector3(8f, 0f, -14f), new Vector3(cam.x, 0f, cam.z));
		Assert.Equal(plays, Music().isPlaying);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void WithTheSoundOffTheWallTheEnemyAndTheGuyPlayNothing(int sound)
	{
		PlayerPrefs.SetInt(ButtonSound.PREF_SOUND, sound);
		AudioSource delayed = null;
		Load(LevelScene.levelName, delegate
		{
			LevelScene.Build();
			delayed = new GameObject("Delayed").AddComponent<AudioSource>();
			delayed.playOnAwake = false;
			delayed.clip = new AudioClip();
			// With a 2 s delay the sound is silent at 1.9 s and plays at 2.1 s only when the sound
			// setting is 1.
			delayed.gameObject.AddComponent<DelaySoundPlay>().delayTime = 2f;
		});
		GameObject guy = GameObject.FindWithTag(Tags.guy);
		bool on = sound == 1;
		Play(1.9f);
		Assert.False(delayed.isPlaying);
		Play(0.2f);
		Assert.Equal(on, delayed.isPlaying);
		// The sound is stopped here, so the last assert shows that nothing starts it again.
		delayed.Stop();
		PlayUntil(() => Blinking(guy), 6f);
		Assert.Equal(on, GameObject.FindWithTag(Tags.enemy).audio.isPlaying);
		// Knocked back, he turns at the left wall; jump the enemy on the way back.
		PlayUntil(() => guy.rigidbody.velocity.x > 3f && guy.transform.position.x > 2f, 8f);
		ToGlueWall(guy);
		Assert.Equal(on, guy.audio.isPlaying);
		Assert.Equal(on, guy.transform.parent.audio.isPlaying);
		Assert.False(delayed.isPlaying);
	}

	static bool At(string text, float x)
	{
		// The x positions are compared exactly, because the drawn rects fall on whole layout
		// values.
		return Host.drawn.Exists(d => d.content == text && d.rect.x == x);
	}

	/// <summary>
	/// The TextMesh is returned so the test can read the text that component T wrote into it.
	/// </summary>
	static TextMesh Text<T>() where T : Component
	{
		GameObject g = new GameObject(typeof(T).Name);
		g.AddComponent<T>();
		return g.AddComponent<TextMesh>();
	}

	[Theory]
	[InlineData(100)]
	[InlineData(1)]
	public void TheRunsTopAndPointsAreShownSavedAndKeptWhenBest(int stored)
	{
		// The same stored value serves as both the best climb and the best points: 100 is kept,
		// while 1 is replaced by this run.
		PlayerPrefs.SetFloat(ClimbTop.PREF_BEST_CLIMB, stored);
		PlayerPrefs.SetInt(GuyHit.PREF_POINTS_BEST, stored);
		GameObject guy = LoadLevel();
		PlayUntil(() => Blinking(guy), 6f);
		Play(1f);
		// One frame after the hit the HUD shows the current points at x 600 and the stored best at
		// x 445.
		Assert.True(At("1", 600f) && At(stored.ToString(), 445f));
		PlayUntil(() => Window(Tags.guiFailed).enabled, 11f);
		float last = PlayerPrefs.GetFloat(ClimbTop.PREF_LAST_CLIMB, 0f);
		Assert.InRange(last, 1.5f, 2f);
		Assert.Equal(Mathf.Max(stored, last), PlayerPrefs.GetFloat(ClimbTop.PREF_BEST_CLIMB, 0f));
		// 5 for the one screw and 1 for the height
		Assert.Equal(6, PlayerPrefs.GetInt(GuyHit.PREF_POINTS_LAST));
		Assert.Equal(Mathf.Max(stored, 6), PlayerPrefs.GetInt(GuyHit.PREF_POINTS_BEST));
		TextMesh best = null, lastText = null;
		// The text objects are created inside the score scene's builder, so they read the prefs
		// just saved.
		Load("score", delegate
		{
			best = Text<TextPunktyBest>();
			lastText = Text<TextPunktyLast>();
		});
		Play(frame);
		// For example, with a stored 100 the expected texts are "100/6".
		Assert.Equal(Mathf.Max(stored, 6) + "/6", best.text + "/" + lastText.text);
	}

	/// <summary>A still guy, three screws (near of them within his reach) and the screw window.</summary>
	static void Screws(int near)
	{
		GameObject guy = new GameObject("Guy");
		guy.tag = Tags.guy;
		// With gravity off he stays still at the origin, so only the screws' positions decide
		// which of them he reaches.
		guy.AddComponent<SphereCollider>().radius = 0.4f;
		guy.AddComponent<Rigidbody>().useGravity = false;
		for (int i = 0; i < 3; i++)
		{
			// Screw i sits at height i; the first near of them are at x 1 and the rest at x 9. For
			// near 2 that is screws 0 and 1 near him and screw 2 far away.
			GameObject screw = LevelScene.Box("Screw", new Vector3(i < near ? 1f : 9f, i, 0f), Vector3.one * 0.5f);
			screw.collider.isTrigger = true;
			screw.AddComponent<Rigidbody>().useGravity = false;
			screw.AddComponent<Screw>();
		}
		new GameObject("WindowScrew").AddComponent<WindowScew>().tag = Tags.windowScrew;
	}

	[Fact]
	public void WindowScewKeepsTheBestScrewStatusOfALoadedLevel()
	{
		// The better run (2) comes first, so the second run's 1 must not overwrite the saved
		// "3-2": 3 screws in the scene, 2 at best.
		foreach (int near in new int[] { 2, 1 })
		{
			Load("3_level", delegate { Screws(near); });
			Play(1f);
			GameObject.FindWithTag(Tags.windowScrew).GetComponent<WindowScew>().SaveScrewStatus();
			// screw_count follows the latest run, so it drops to 1 while the saved status keeps 2.
			Assert.Equal(near, PlayerPrefs.GetInt("screw_count"));
			Assert.Equal("3-2", PlayerPrefs.GetString("3_level", ""));
		}
		Assert.Equal(new string[] { "3", "2" }, WindowScew.GetScrewStatusAll("3_level"));
		Assert.Equal(2, WindowScew.GetScrewStatus("3_level"));
		// A level with nothing saved reports 0.
		Assert.Equal(0, WindowScew.GetScrewStatus("other"));
		// the scene's total, and the last run's counts kept by the load
		Assert.Equal(new int[] { 3, 3, 2 }, new int[] { Screw.screwAllScene, Screw.buffScrewAll, Screw.buffScrewCount });
	}
}
