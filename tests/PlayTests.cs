// Playing the level of examples/Level: running, jumping, the glue wall, the jump pad, enemies, screws.
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example level and checks the guy running, jumping, sticking to the glue wall, riding
/// the jump pad, being hit and collecting a screw. Two theories also call GlueWall and Jumper
/// checks directly. The guy is kept in a static field, set either by Wrap or by a test's own Load
/// delegate. Anim and the V property read his model's clip and his velocity through that field, so
/// each test must build its level before using them.
/// </summary>
public class PlayTests : SceneTest
{
	static GameObject guy;

	static void Wrap(System.Action part)
	{
		Load(LevelScene.levelName, delegate { guy = LevelScene.Build(); part(); });
	}

	static bool Anim(string name)
	{
		return guy.transform.GetChild(0).animation.IsPlaying(name);
	}

	static Enemy Foe(float x, float y)
	{
		GameObject e = LevelScene.Box("Foe", new Vector3(x, y, 0f), new Vector3(0.6f, 1f, 2f));
		e.AddComponent<Renderer>();
		return e.AddComponent<Enemy>();
	}

	static Vector3 V
	{
		get { return guy.rigidbody.velocity; }
	}

	[Fact]
	public void RunsTurnsAtAWallFallsPastAnEdgeAndGetsUnstuck()
	{
		// Left of the level's left wall: a low corner under a ceiling (made first, so that it holds him
		// down before the floor is checked), a floor, a flush piece with an edge, a lower floor.
		Load(LevelScene.levelName, delegate
		{
			LevelScene.Box("Ceiling", new Vector3(-4.5f, 1.3f, 0f), Vector3.one);
			guy = LevelScene.Build();
			guy.transform.position = new Vector3(-4.4f, 0.4f, 0f);
			LevelScene.Box("A", new Vector3(-6f, -0.5f, 0f), new Vector3(4f, 1f, 2f));
			LevelScene.Box("B", new Vector3(-9f, -0.5f, 0f), new Vector3(2f, 1f, 2f));
			LevelScene.Box("C", new Vector3(-12f, -3.5f, 0f), new Vector3(6f, 1f, 2f));
		});
		PlayToStart(guy);
		GuyMove move = guy.GetComponent<GuyMove>();
		GuyJumper jumper = guy.GetComponent<GuyJumper>();
		// A jump into the corner holds him still: GuyHit puts him back on the floor after 0.2 s.
		Tap();
		PlayUntil(delegate { return jumper.enabled; }, 0.1f);
		float stuck = Time.time;
		PlayUntil(delegate { return move.enabled; }, 0.5f);
		Assert.InRange(Time.time - stuck, 0.15f, 0.3f);
		Assert.False(jumper.enabled);
		// The wall turns him left; past the edge of B he falls.
		PlayUntil(delegate { return V.x < -3.6f; }, 0.3f);
		PlayUntil(delegate { return !move.enabled; }, 3f);
		// The wall turns him left. He leaves B, which spans -10 to -8, near x -10.4, and falls.
		Assert.InRange(guy.transform.position.x, -10.6f, -10.2f);
		Assert.True(Anim(Animations.fall));
		PlayUntil(delegate { return move.enabled; }, 2f);
		Play(0.3f);
		Assert.InRange(V.x, -3.7f, -3.6f);
		// He lands on C, whose top is at -3, running left at about 3.65.
		Assert.InRange(guy.transform.position.y, -2.65f, -2.55f);
		Assert.True(Anim(Animations.run));
		// A 30° tilt must be undone within one frame.
		guy.transform.rotation = Quaternion.AngleAxis(30f, Vector3.forward);
		Host.Frame(frame);
		Assert.True(guy.transform.rotation == Quaternion.identity);
	}

	[Fact]
	public void AClickJumpsHimAndAFreeFallBouncesOffAClosedWall()
	{
		// Sets the first glue wall found to the right direction. The test expects him to bounce
		// off its closed side.
		Wrap(delegate { ((GlueWall)Object.FindObjectsOfType(typeof(GlueWall))[0]).direction = GlueWall.Direction.right; });
		PlayToStart(guy);
		GuyJumper jumper = guy.GetComponent<GuyJumper>();
		Host.Click(new Vector2(400f, 240f));
		PlayUntil(delegate { return jumper.enabled; }, 0.1f);
		Assert.False(guy.GetComponent<GuyMove>().enabled);
		Assert.InRange(V.x, 3.6f, 3.7f);
		Assert.InRange(V.y, 11.5f, 12f);
		Assert.True(Anim(Animations.jump));
		Assert.True(guy.audio.isPlaying && guy.audio.clip == guy.GetComponent<GuySound>().audioJump);
		PlayUntil(delegate { return Anim(Animations.fall); }, 1.5f);
		Assert.InRange(V.y, -0.3f, 0.1f);
		// The jump pad throws him into the closed side of the glue wall.
		Vector3 v = V;
		// v keeps the last velocity seen before x turns negative, which is the speed just before
		// the bounce.
		PlayUntil(delegate { bool back = V.x < 0f; if (!back) v = V; return back; }, 6f);
		// The speed coming back is about 0.84 of the speed going in.
		Assert.InRange(-V.x / v.x, 0.82f, 0.86f);
		Assert.Null(guy.transform.parent);
	}

	[Fact]
	public void HeSticksToTheGlueWallAndATapThrowsHimOff()
	{
		Wrap(delegate { });
		PlayToStart(guy);
		PlayUntil(delegate { return guy.transform.position.x > 2f; }, 1f);
		Tap();
		PlayUntil(delegate { return guy.transform.parent != null; }, 6f);
		GameObject wall = guy.transform.parent.gameObject;
		Assert.Equal("Glue wall", wall.name);
		Assert.True(Anim(Animations.wall));
		Assert.True(wall.audio.isPlaying && wall.audio.clip.name == "glue_wall");
		Play(0.5f);
		Assert.Equal(Vector3.zero, V);
		Tap();
		PlayUntil(delegate { return guy.transform.parent == null; }, 0.1f);
		// The wall throws him left at about 4.4 and up at 11.5 to 12.
		Assert.InRange(V.x, -4.44f, -4.3f);
		Assert.InRange(V.y, 11.5f, 12f);
		Assert.True(Anim(Animations.wallJump));
		Assert.Equal("glue_jump", wall.audio.clip.name);
	}

	[Fact]
	public void TheJumpPadThrowsHimUpShowsHisStreakAndStopsTheJelly()
	{
		WaweMove jelly = null;
		Wrap(delegate
		{
			jelly = new GameObject("Jelly").AddComponent<WaweMove>();
			// The jelly acts as its own border and starts far below the level.
			jelly.jellyBorder = jelly.gameObject;
			jelly.transform.position = new Vector3(0f, -20f, 0f);
			((Jumper)Object.FindObjectsOfType(typeof(Jumper))[0]).gameObject.AddComponent<StopMoveJelly>();
		});
		PlayToStart(guy);
		PlayUntil(delegate { return guy.transform.position.x > 2f; }, 1f);
		Tap();
		PlayUntil(delegate { return V.y > 15f; }, 5f);
		Assert.InRange(V.x, 7.3f, 7.4f);
		Assert.InRange(V.y, 16f, 16.3f);
		GameObject pad = GameObject.FindWithTag(Tags.jumper);
		Assert.True(pad.animation.IsPlaying("jump"));
		Assert.True(pad.audio.isPlaying && pad.audio.clip.name == "jumper");
		Assert.True(guy.transform.FindChild("Trail").renderer.enabled);
		// StopMoveJelly on the pad has turned the jelly off.
		Assert.False(jelly.enabled);
	}

	[Fact]
	public void AnEnemyKnocksHimBackAndBlinksATimedOneSleeps()
	{
		// A timed enemy on his way, asleep from 2 s on, and one in the arc of his knock-back.
		Enemy sleeper = null;
		Wrap(delegate
		{
			sleeper = Foe(1.5f, 0.5f);
			sleeper.flipeTimeing = true;
			sleeper.timeSleep = 99f;
			Foe(3.8f, 1.9f);
		});
		GuyHit hit = guy.GetComponent<GuyHit>();
		PlayToStart(guy);
		PlayUntil(delegate { return guy.transform.position.x > 2.3f; }, 1f);
		// The timed enemy is hidden as he passes it, because it is asleep.
		Assert.False(sleeper.renderer.enabled);
		// He starts with 3 hits. The knock-back costs one, and two dots are then drawn.
		Assert.Equal(3, hit.maxHits);
		PlayUntil(delegate { return hit.isBlinking; }, 2f);
		Assert.InRange(V.x, -2.4f, -2.3f);
		Assert.Equal(2, Host.drawn.FindAll(delegate(GUIDrawn d) { return d.content == hit.imageDot.name; }).Count);
		bool hidden = false;
		// While he blinks the count must stay at 2, and he must be hidden at least once.
		PlayUntil(delegate { Assert.Equal(2, hit.maxHits); hidden |= hit.IsHide(); return !hit.isBlinking; }, 3f);
		Assert.True(hidden);
		// Two more hits: the third one kills him.
		PlayUntil(delegate { return !guy.active; }, 12f);
		Assert.True(GameObject.FindWithTag(Tags.shotDie).GetComponent<GuyShotDie>().enabled);
	}

	[Fact]
	public void AScrewFliesToHimAndIsCollected()
	{
		Wrap(delegate { });
		PlayToStart(guy);
		GameObject screw = GameObject.FindWithTag(Tags.screw);
		PlayUntil(delegate { return screw.rigidbody.velocity != Vector3.zero; }, 1f);
		// The screw starts flying once he is 1.3 to 1.5 away from it.
		Assert.InRange((screw.transform.position - guy.transform.position).magnitude, 1.3f, 1.5f);
		Assert.NotNull(Drawn("Label", "0"));
		PlayUntil(delegate { return Screw.screwCount == 1; }, 0.5f);
		Assert.NotNull(Drawn("Label", "1"));
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[], delegate(AudioSource a) { return a.isPlaying && a.clip == guy.GetComponent<GuySound>().audioCollect; });
		Assert.Contains(GameObject.FindGameObjectsWithTag("ParticleGuyScrew"), delegate(GameObject g) { return g.GetComponent<ParticleSystem>().isPlaying; });
	}

	[Theory]
	[InlineData(0.5f, 0f, -1f, 0f, GlueWall.Direction.both, true)]
	[InlineData(-0.5f, 0f, 1f, 0f, GlueWall.Direction.both, true)]
	[InlineData(0.5f, 0f, -1f, 0f, GlueWall.Direction.left, false)]
	[InlineData(-0.5f, 0f, 1f, 0f, GlueWall.Direction.right, false)]
	[InlineData(0.2f, 0.5f, -1f, 0f, GlueWall.Direction.both, false)]
	[InlineData(0.5f, 0.5f, -0.7f, -0.7f, GlueWall.Direction.both, false)]
	public void GlueWallTakesOnlyTheOpenSides(float x, float y, float nx, float ny, GlueWall.Direction side, bool sticks)
	{
		GameObject wall = new GameObject("wall");
		wall.transform.position = new Vector3(10f, 3f, 0f);
		Vector3 at = wall.transform.position + new Vector3(x, y, 0f);
		// Each side's end is ±0.4 from the wall. Contacts on an open side face stick. Contacts at
		// y 0.5, or with a slanted normal, must not stick.
		Assert.Equal(sticks, GlueWall.CheckCollisionDirection(wall, at, new Vector3(nx, ny, 0f), Vector3.left * 0.4f, Vector3.right * 0.4f, side));
	}

	[Theory]
	[InlineData(0f, 0.7f, -0.8f, true)]
	[InlineData(0f, 1f, -0.5f, false)]
	[InlineData(90f, 1f, 0f, true)]
	[InlineData(90f, 0f, -1f, false)]
	public void JumperLaunchesOffTheFaceBelowItsLocalDown(float turn, float nx, float ny, bool jumps)
	{
		Load("pad", delegate { LevelScene.Box("pad", Vector3.zero, Vector3.one).AddComponent<Jumper>().transform.rotation = Quaternion.AngleAxis(turn, Vector3.forward); });
		Jumper pad = GameObject.FindWithTag(Tags.jumper).GetComponent<Jumper>();
		// The pad launches only for contact normals close enough to its turned local down. With no
		// turn, ny -0.8 passes and -0.5 fails. Turned 90°, the normal 1,0 passes.
		Assert.Equal(jumps, pad.IsJumped(new ContactPoint(), new Vector3(nx, ny, 0f)));
	}
}
