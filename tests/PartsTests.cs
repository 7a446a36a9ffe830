// The level parts the guy rides, added to the example level: slide wall, bubbles, spiral, rotating
// box, track and moving platform, rising jelly, invisible ground.
using UnityEngine;
using Xunit;

/// <summary>
/// Adds one part at a time to the example level, plays the scene and checks the guy's parent,
/// velocity, position and clip as he meets it. Level returns the guy found by tag, so most tests
/// first let him reach the start, then tap or wait. Parts builds a scene without the level, holding
/// only the tap controller and the part, for checks that time a part on its own. Zone, Ball and
/// Bubble make the triggers and spheres the parts sit on. Model reads the animation on the guy's
/// first child.
/// </summary>
public class PartsTests : SceneTest
{
	/// <summary>The example level with a part added; returns the guy.</summary>
	static GameObject Level(System.Action<GameObject> add)
	{
		// The delegate receives the object returned by LevelScene.Build. A test can therefore move
		// it before play, as the track test does.
		Load(LevelScene.levelName, delegate { add(LevelScene.Build()); });
		return GameObject.FindWithTag(Tags.guy);
	}

	static GameObject Ball(Vector3 center, float radius)
	{
		GameObject ball = new GameObject("Ball");
		ball.transform.position = center;
		ball.AddComponent<SphereCollider>().radius = radius;
		return ball;
	}

	static void Near(float expected, float actual)
	{
		// Accepts actual within 0.15 either side of expected.
		Assert.InRange(actual, expected - 0.15f, expected + 0.15f);
	}

	[Theory]
	[InlineData(false, -3.7f, 0f, "fall")]
	[InlineData(true, -4.44f, 11.8f, "wall_jump")]
	public void TheSlideWallSlidesHimDownUntilATapOrItsEndLetsHimGo(bool tap, float vx, float vy, string clip)
	{
		GameObject wall = null;
		GameObject guy = Level(delegate { wall = LevelScene.Box("Slide", new Vector3(1.8f, 4.5f, 0f), new Vector3(0.6f, 6f, 2f)); wall.AddComponent<SlideWall>(); });
		PlayToStart(guy);
		Tap();
		// Being parented to the wall marks that the slide has caught him.
		PlayUntil(delegate { return guy.transform.parent == wall.transform; }, 1f);
		float y = guy.transform.position.y;
		Play(0.4f);
		Near(-1.5f, guy.rigidbody.velocity.y);
		Assert.True(Model(guy).IsPlaying(Animations.wall));
		// 0.4 s at the expected slide speed of -1.5 drops him 0.6.
		Near(0.6f, y - guy.transform.position.y);
		if (tap)
			Tap();
		// Without a tap he slides to the wall's end and falls. A tap throws him off at -4.44, 11.8
		// with the wall_jump clip.
		PlayUntil(delegate { return guy.transform.parent == null; }, 2f);
		Near(vx, guy.rigidbody.velocity.x);
		Near(vy, guy.rigidbody.velocity.y);
		Assert.True(Model(guy).IsPlaying(clip));
	}

	[Fact]
	public void BubblesCatchHimAndShootHimAlongTheirRightAxis()
	{
		GameObject click = null, plain = null;
		GameObject guy = Level(delegate
		{
			// The clickable bubble sits in his jump path, turned 90° so its right axis points up.
			// The plain bubble, turned 30°, sits higher up and fires without a tap.
			click = Bubble(new Vector3(2f, 1.4f, 0f), 90f, true);
			plain = Bubble(new Vector3(2f, 7f, 0f), 30f, false);
			LevelScene.Child(plain, "ring").AddComponent<Animation>().AddClip(new AnimationClip(), "shoot");
			foreach (string tag in new string[] { "ShooterGreen", "ShooterRed" })
				new GameObject(tag).AddComponent<ParticleSystem>().tag = tag;
		});
		PlayToStart(guy);
		PlayUntil(delegate { return guy.transform.parent == click.transform; }, 1f);
		Play(1f);
		Assert.True(Vector3.Distance(guy.transform.position, click.transform.position) < 0.1f);
		Assert.True(Model(guy).IsPlaying(Animations.bubble));
		Assert.True(Played("ShooterGreen"));
		Tap();
		PlayUntil(delegate { return guy.GetComponent<BubleBullet>() != null; }, 0.1f);
		Play(0.1f);
		// The clickable bubble shoots along its right axis, which points straight up, at speed 10.
		Assert.True(Vector3.Distance(new Vector3(0f, 10f, 0f), guy.rigidbody.velocity) < 0.15f);
		PlayUntil(delegate { return guy.transform.parent == plain.transform; }, 1f);
		float caught = Time.time;
		Assert.True(Played("ShooterRed"));
		PlayUntil(delegate { return guy.GetComponent<BubleBullet>() != null; }, 1f);
		// The plain bubble must fire between 0.55 and 0.6 s after catching him, with no tap.
		Assert.InRange(Time.time - caught, 0.55f, 0.6f);
		Assert.True(plain.transform.FindChild("ring").animation.IsPlaying("shoot"));
		Vector3 face = guy.transform.GetChild(0).rotation * Vector3.forward;
		Play(0.1f);
		// His velocity must follow the plain bubble's right axis at speed 10, and his model must
		// turn by more than 30°.
		Assert.True(Vector3.Distance(plain.transform.rotation * Vector3.right * 10f, guy.rigidbody.velocity) < 0.15f);
		Assert.True(Vector3.Angle(face, guy.transform.GetChild(0).rotation * Vector3.forward) > 30f);
		PlayUntil(delegate { return guy.GetComponent<BubleBullet>() == null; }, 2f);
		// Once the bullet component is gone, his bubble rotation is off and he is at height about
		// 11.6.
		Assert.False(guy.GetComponent<GuyBubleRotate>().enabled);
		Near(11.6f, guy.transform.position.y);
	}

	[Fact]
	public void TheSpiralCarriesHimRoundAndATapThrowsHimOutWithItsSpin()
	{
		GameObject spiral = null;
		GameObject guy = Level(delegate
		{
			spiral = Ball(new Vector3(2.5f, 4.5f, 0f), 1f);
			// A rotation speed of 0.5 maps to 210° per second, as the spiral speed test below
			// checks.
			spiral.AddComponent<Spiral>().rotationSpeed = 0.5f;
		});
		PlayToStart(guy);
		Tap();
		PlayUntil(delegate { return guy.transform.parent == spiral.transform; }, 1f);
		Vector3 r = guy.transform.position - spiral.transform.position;
		Play(0.25f);
		Vector3 r2 = guy.transform.position - spiral.transform.position;
		Near(r.magnitude, r2.magnitude);
		// 0.25 s at 210° per second is 52.5° round the centre, at an unchanged radius.
		Near(52.5f, Vector3.Angle(r, r2));
		Assert.True(Model(guy).IsPlaying(Animations.stuff));
		Tap();
		PlayUntil(delegate { return guy.transform.parent == null; }, 0.1f);
		// 0.75 of 13.8 outward and 210 * 0.06 along the spin.
		Vector3 v = guy.rigidbody.velocity;
		Near(14f, v.magnitude);
		// A positive z of r2 × v means the velocity turns anticlockwise about the spiral's centre.
		Assert.True(Vector3.Cross(r2, v).z > 9f);
		Assert.True(guy.transform.FindChild("Trail").renderer.enabled);
	}

	[Theory]
	[InlineData(false, -8.7f, 0f)]
	[InlineData(true, 0f, 11.8f)]
	public void TheRotateBoxHoldsHimTurnsByQuarterTurnsAndATapThrowsHim(bool afterTurn, float vx, float vy)
	{
		GameObject box = null;
		GameObject guy = Level(delegate
		{
			box = LevelScene.Box("Box", new Vector3(2.5f, 2.2f, 0f), new Vector3(2f, 2f, 2f));
			box.AddComponent<TightenGuy>();
			// A negative rotation speed turns the box clockwise.
			box.AddComponent<RotateBox>().rotateSpeed = -1200f;
		});
		PlayToStart(guy);
		Tap();
		PlayUntil(delegate { return guy.transform.parent == box.transform; }, 1f);
		float y = guy.transform.position.y - 2.2f;
		Play(0.2f);
		// He is caught more than 0.6 above the box's centre and, 0.2 s later, is held between 0
		// and 0.6 above it.
		Assert.True(y > 0.6f);
		Assert.InRange(guy.transform.position.y - 2.2f, 0f, 0.6f);
		if (afterTurn)
		{
			Vector3 at = guy.transform.position;
			PlayUntil(delegate { return Vector3.Distance(guy.transform.position, at) > 0.5f; }, 3f);
			// Turning clockwise after its 3 s pause carries him from the left face to the top.
			Assert.InRange(Time.time, 6f, 6.2f);
			Play(0.2f);
			Near(1.4f, guy.transform.position.y - 2.2f);
		}
		Tap();
		PlayUntil(delegate { return guy.transform.parent == null; }, 0.1f);
		// Thrown from the left face he goes left at 8.7. From the top, after the turn, he goes
		// straight up at 11.8.
		Near(vx, guy.rigidbody.velocity.x);
		Near(vy, guy.rigidbody.velocity.y);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HeRidesTheTrackInsideItsZoneAndAMovingPlatformCarriesHim(bool tap)
	{
		GameObject plat = null, track = null;
		GameObject guy = Level(delegate(GameObject g)
		{
			// g is the guy. He is placed at 1.2, just above the platform, whose top is at 0.5.
			g.transform.position = new Vector3(0f, 1.2f, 0f);
			plat = LevelScene.Box("Plat", new Vector3(0f, 0.25f, 0f), new Vector3(1.6f, 0.5f, 2f));
			Zone(plat, 1.6f);
			plat.AddComponent<MovingPlat>();
			// The track lies flush with the floor, its zone above it.
			track = LevelScene.Box("Track", new Vector3(3.5f, -0.5f, 0f), new Vector3(3f, 1f, 2f));
			Zone(track, 3f);
			track.AddComponent<TrackTight>();
			track.AddComponent<Track>();
		});
		Play(1f);
		Assert.Equal(plat.transform, guy.transform.parent);
		// Shifting the platform 0.5 right must carry its child along within one frame.
		plat.transform.position += Vector3.right * 0.5f;
		Host.Frame(frame);
		Near(0.5f, guy.transform.position.x);
		PlayToStart(guy);
		PlayUntil(delegate { return guy.transform.parent == track.transform; }, 2f);
		Play(1f);
		Assert.Equal(track.transform, guy.transform.parent);
		// Inside the zone he settles near x 3.2, within the track's span of 2 to 5.
		Near(3.2f, guy.transform.position.x);
		// A tap makes him jump off upward at 11. Otherwise, raising the first child 5 up takes the
		// zone away from him, and he drops with no speed.
		if (tap)
			Tap();
		else
			track.transform.GetChild(0).localPosition = Vector3.up * 5f;
		PlayUntil(delegate { return guy.transform.parent == null; }, 0.1f);
		Near(0f, guy.rigidbody.velocity.x);
		Near(tap ? 11f : 0f, guy.rigidbody.velocity.y);
		Assert.True(Model(guy).IsPlaying(tap ? Animations.stuffJump : Animations.fall));
	}

	[Fact]
	public void TrackTightLeavesAGuyWhoJoinsWithinRayOfTheLine()
	{
		GameObject track = null;
		GameObject guy = Level(delegate
		{
			track = LevelScene.Box("Track", new Vector3(3.5f, -0.5f, 0f), new Vector3(0.4f, 1f, 2f));
			Zone(track, 0.4f);
			track.AddComponent<TrackTight>();
			track.AddComponent<Track>();
		});
		PlayToStart(guy);
		PlayUntil(delegate { return guy.transform.parent == track.transform; }, 2f);
		float x = guy.transform.position.x;
		Play(1f);
		// On a track 0.4 wide, his x must stay within 0.01 for a full second.
		Assert.Equal(x, guy.transform.position.x, 0.01f);
	}

	[Fact]
	public void TheJellyRisesAfterItsDelaySlowsHimAndKillsHim()
	{
		GameObject jelly = null, screw = null;
		GameObject guy = Level(delegate
		{
			// The jelly: a slowing band on top of a deadly body, starting under its border.
			jelly = new GameObject("Jelly");
			// The jelly starts at -9. Its 3 s offset time is expected to hold it there at first.
			jelly.transform.position = new Vector3(5f, -9f, 0f);
			WaweMove move = jelly.AddComponent<WaweMove>();
			move.offSetTime = 3f;
			move.jellyBorder = new GameObject("Border");
			move.jellyBorder.transform.position = new Vector3(0f, -6f, 0f);
			GameObject band = LevelScene.Child(jelly, "Slow");
			band.transform.localPosition = new Vector3(0f, 4.5f, 0f);
			band.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 2f);
			band.AddComponent<WaveSloow>();
			GameObject body = LevelScene.Child(jelly, "Die");
			body.transform.localPosition = new Vector3(0f, 2f, 0f);
			body.AddComponent<BoxCollider>().size = new Vector3(40f, 4f, 2f);
			body.AddComponent<WaveDie>();
			screw = LevelScene.Box("Far screw", new Vector3(12f, 3f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
			screw.collider.isTrigger = true;
			screw.AddComponent<Rigidbody>().useGravity = false;
			screw.AddComponent<Screw>();
		});
		Play(2.9f);
		// At 2.9 s, before the offset ends, the jelly has not moved.
		Near(-9f, jelly.transform.position.y);
		PlayToStart(guy);
		// By the time he reaches the start, the jelly has risen to about -5.3.
		Near(-5.3f, jelly.transform.position.y);
		Play(0.6f);
		// In the slowing band he runs at about 1.48, with the run clip slowed to 0.8.
		Near(1.48f, guy.rigidbody.velocity.x);
		Assert.Equal(0.8f, Model(guy)[Animations.run].speed, 3);
		Tap();
		Play(0.3f);
		Near(0.4f, guy.transform.position.y);
		// He dies in the deadly body. After that the far screw's Screw is off, and a Retry button
		// is drawn 1 s later.
		PlayUntil(delegate { return !guy.active; }, 1f);
		Assert.False(screw.GetComponent<Screw>().enabled);
		Play(1f);
		Assert.NotNull(Drawn("Button", "Retry"));
	}

	[Fact]
	public void HePassesTheInvisibleGroundFromBelowAndStandsOnItFromAbove()
	{
		GameObject ground = null;
		GameObject guy = Level(delegate
		{
			ground = LevelScene.Box("Invisible", new Vector3(4.5f, 4f, 0f), new Vector3(9f, 0.2f, 2f));
			ground.AddComponent<InvisibleGround>();
		});
		PlayToStart(guy);
		Tap();
		// He rises through the ground from below while it is still a trigger.
		PlayUntil(delegate { return guy.transform.position.y > 4.6f; }, 1f);
		Assert.True(guy.rigidbody.velocity.y > 0f);
		Play(frame);
		// One frame after he passes above it, the ground is solid.
		Assert.False(ground.collider.isTrigger);
		PlayUntil(delegate { return guy.GetComponent<GuyMove>().enabled; }, 2f);
		// He lands on it and stands at about 4.5.
		Near(4.5f, guy.transform.position.y);
		PlayUntil(delegate { return guy.transform.position.y < 3.3f; }, 2f);
		// Once he drops below 3.3 the ground is a trigger again.
		Assert.True(ground.collider.isTrigger);
	}

	[Theory]
	[InlineData(1f / 60f, 1200f)]
	[InlineData(0.03f, -700f)]
	public void RotateBoxQuarterTurnEndsAtNinetyDegreesWhateverTheFrame(float dt, float speed)
	{
		GameObject box = null;
		Parts(delegate
		{
			box = LevelScene.Box("Box", Vector3.zero, Vector3.one);
			box.AddComponent<TightenGuy>();
			box.AddComponent<RotateBox>().rotateSpeed = speed;
		});
		// By 4.5 s the first quarter turn is over. Both frame lengths must land exactly on 90°,
		// with the right axis pointing up or down by the speed's sign.
		while (Time.time < 4.5f)
			Host.Frame(dt);
		Vector3 right = box.transform.rotation * Vector3.right;
		Assert.True(Vector3.Distance(new Vector3(0f, speed < 0f ? -1f : 1f, 0f), right) < 1e-5f);
	}

	[Theory]
	[InlineData(0f, 100f)]
	[InlineData(0.5f, 210f)]
	[InlineData(3f, 320f)]
	[InlineData(-1.5f, -320f)]
	public void SpiralSpeedIsClampedAndMappedOntoItsRange(float rotationSpeed, float degreesPerSecond)
	{
		GameObject spiral = null;
		Parts(delegate
		{
			spiral = Ball(Vector3.zero, 1f);
			spiral.AddComponent<Spiral>().rotationSpeed = rotationSpeed;
		});
		Play(0.25f);
		Vector3 right = spiral.transform.rotation * Vector3.right;
		// The angle of the right axis after 0.25 s, times 4, gives degrees per second. 0 maps to
		// 100, 0.5 to 210, 3 is held at 320 and -1.5 at -320.
		Assert.Equal(degreesPerSecond, Mathf.Atan2(right.y, right.x) * Mathf.Rad2Deg * 4f, 1);
	}

	/// <summary>A scene of parts with only the tap controller.</summary>
	static void Parts(System.Action add)
	{
		Load("parts", delegate
		{
			LevelScene.Box("Controler", Vector3.zero, Vector3.one).AddComponent<ControlerPac>();
			add();
		});
	}

	/// <summary>A TrackDirection trigger over the part.</summary>
	static void Zone(GameObject part, float width)
	{
		GameObject zone = LevelScene.Child(part, "Zone");
		// The trigger sits one unit above the part's centre and is as wide as the part.
		zone.transform.localPosition = Vector3.up;
		zone.AddComponent<BoxCollider>().size = new Vector3(width, 1f, 2f);
		zone.AddComponent<TrackDirection>();
	}

	static Animation Model(GameObject guy)
	{
		return guy.transform.GetChild(0).animation;
	}

	static GameObject Bubble(Vector3 center, float angle, bool clickable)
	{
		GameObject bubble = Ball(center, 1f);
		bubble.transform.rotation = Quaternion.Euler(0f, 0f, angle);
		// The bubble's sphere is a trigger, so it does not block him.
		bubble.collider.isTrigger = true;
		bubble.AddComponent<GoZone>().clickable = clickable;
		return bubble;
	}

	/// <summary>Whether a copy of the tagged effect template plays.</summary>
	static bool Played(string tag)
	{
		// True when any object with the tag has a particle system that is playing.
		return System.Array.Exists(GameObject.FindGameObjectsWithTag(tag), delegate(GameObject g) { return g.GetComponent<ParticleSystem>().isPlaying; });
	}
}
