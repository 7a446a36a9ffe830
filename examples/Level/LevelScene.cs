// The scene "1_level_1", built in code as Unity loads it from the level's scene file: the host
// registers this builder, and the engine wakes the objects once it returns.
using UnityEngine;

public static class LevelScene
{
	/// <summary>
	/// Host registers the builder under this name, and Program reads the saved screw status back
	/// under it.
	/// </summary>
	public const string levelName = "1_level_1";

	public static GameObject Build()
	{
		// With radius 0.4 at y 0.45, the sphere's bottom sits 0.05 above the floor's top at y 0.
		GameObject guy = Guy(new Vector3(0f, 0.45f, 0f));
		// In this setup a missing skin file gives null, which the fade, the windows and ClimbTop
		// then all receive.
		GUISkin skin = Asset<GUISkin>(InfoWindow.resourceGuiSkin);

		Camera(new Vector3(8f, 3f, -14f));
		Fade fade = new GameObject("Fade").AddComponent<Fade>();
		fade.tag = Tags.fade;
		// The color texture stays opaque for 0.2 s, then its alpha falls from 1 to 0 over 0.5 s,
		// so the view is clear at 0.7 s.
		fade.fadeDirection = Fade.FadeDirection.fadeIn;
		fade.color = Resources.Load(InfoWindow.resourceTextureColor) as Texture2D;
		fade.skin = skin;
		fade.offsetStartTime = 0.2f;
		fade.time = 0.5f;

		// Each window starts hidden; its three labels fill the button slots left to right, and
		// Failed passes null for the third.
		Window(Tags.guiPause, skin, "Pause", "Resume", "Menu", "Restart");
		Window(Tags.guiFailed, skin, "Failed", "Retry", "Menu", null);
		Window(Tags.guiContinue, skin, "Level complete", "Next", "Menu", "Restart");
		new GameObject("WindowScrew").AddComponent<WindowScew>().tag = Tags.windowScrew;
		ClimbTop top = new GameObject("ClimbTop").AddComponent<ClimbTop>();
		top.guy = guy;
		top.skin = skin;

		// The ground, the jump pad flush with it, the wall on the left and the glue wall on the right.
		Box("Floor", new Vector3(5f, -0.5f, 0f), new Vector3(16f, 1f, 2f));
		// Spans x 13 to 15 with its top at y 0, flush between Floor (x -3 to 13) and Floor right
		// (x 15 to 20).
		GameObject pad = Box("Jumper", new Vector3(14f, -0.5f, 0f), new Vector3(2f, 1f, 2f));
		pad.AddComponent<Animation>().AddClip(new AnimationClip(), "jump");
		pad.AddComponent<Jumper>();
		Box("Floor right", new Vector3(17.5f, -0.5f, 0f), new Vector3(5f, 1f, 2f));
		Box("Wall left", new Vector3(-3.5f, 10f, 0f), new Vector3(1f, 22f, 2f));
		Box("Glue wall", new Vector3(19.5f, 7f, 0f), new Vector3(1f, 14f, 2f)).AddComponent<GlueWall>();
		// The upper floor that the wall jump reaches, with the exit at its left end.
		Box("Floor up", new Vector3(11f, 12.5f, 0f), new Vector3(10f, 1f, 2f));
		// Its base at y 13 rests on Floor up, which spans x 6 to 16 with its top at y 13.
		Box("Exit", new Vector3(7f, 14f, 0f), new Vector3(1f, 2f, 2f)).AddComponent<Exiter>();

		GameObject screw = Box("Screw", new Vector3(2.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
		// A trigger, so contacts are reported without the guy being blocked; gravity is off so its
		// Rigidbody does not pull it down from y 0.5.
		screw.collider.isTrigger = true;
		screw.AddComponent<Rigidbody>().useGravity = false;
		screw.AddComponent<Screw>();
		// Spans x 5.2 to 5.8 and y 0 to 1, standing on Floor between the screw and the pad.
		GameObject enemy = Box("Enemy", new Vector3(5.5f, 0.5f, 0f), new Vector3(0.6f, 1f, 2f));
		enemy.AddComponent<Renderer>();
		enemy.AddComponent<Enemy>();
		return guy;
	}

	/// <summary>The guy as the scripts expect him: child 0 animated with the "hero" mesh, a trail, the effects they look up.</summary>
	static GameObject Guy(Vector3 position)
	{
		GameObject guy = new GameObject("Guy");
		guy.tag = Tags.guy;
		guy.transform.position = position;
		guy.AddComponent<SphereCollider>().radius = 0.4f;
		guy.AddComponent<Rigidbody>();
		guy.AddComponent<GuyStarter>().nextLevelName = "1_level_2";
		GuyHit hit = guy.AddComponent<GuyHit>();
		hit.skin = Asset<GUISkin>(GuyStarter.resourceGuiSkin);
		hit.imageLife = Asset<Texture2D>(GuyStarter.resourceTextureLive);
		hit.imageDot = Asset<Texture2D>(GuyStarter.resourceTextureDot);
		hit.imageScrew = Asset<Texture2D>(GuyStarter.resourceTextureScrew);
		hit.imagePause = Asset<Texture2D>("Assets/GUI/gfx_ui/g_pause.psd");
		GuySound sound = guy.AddComponent<GuySound>();
		sound.audioCollect = Clip("collect");
		sound.audioJump = Clip("jump");
		sound.audioWallHit = Clip("wall_hit");
		sound.audioDieEnergy = Clip("die_energy");
		sound.audioDieJelly = Clip("die_jelly");
		sound.audioFall = Clip("fall");
		guy.AddComponent<GuyStreak>();

		// Made before the trail, so it is child 0 of the guy.
		GameObject model = Child(guy, "model");
		Animation animation = model.AddComponent<Animation>();
		foreach (string clip in new string[] { Animations.run, Animations.jump, Animations.fall, Animations.wall, Animations.wallJump,
			Animations.stuff, Animations.stuffJump, Animations.bubble, Animations.bubbleShot, Animations.hitTurn, Animations.hit })
			animation.AddClip(new AnimationClip(), clip);
		Child(model, GuyStarter.resourceMeshRenderer).AddComponent<Renderer>();
		Child(guy, "Trail").AddComponent<TrailRenderer>();

		// Effect names each template after its tag; the fall effect keeps its particle system on a
		// child named dust.
		Effect("ParticleGuyHit").AddComponent<ParticleSystem>();
		Child(Effect("ParticleGuyFall"), "dust").AddComponent<ParticleSystem>();
		Effect("ParticleGuyScrew").AddComponent<ParticleSystem>();

		GameObject body = Effect("GuyShotDie");
		body.AddComponent<Rigidbody>().useGravity = false;
		body.AddComponent<GuyShotDie>();
		Child(body, "Hero").AddComponent<Renderer>();
		return guy;
	}

	/// <summary>The camera, its music and the ControlerPac collider filling the view just in front of it.</summary>
	static void Camera(Vector3 position)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = position;
		cam.AddComponent<Camera>();
		GameObject music = Child(cam, "Music");
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Clip("music");
		source.loop = true;
		cam.AddComponent<Camerra>().music = music;
		// Placed 1 unit along the camera's local z, at world (8, 3, -13) while the camera is
		// unrotated, as a 2.5 by 1.5 plate 0.02 deep.
		GameObject pac = Child(cam, "Controler");
		pac.transform.localPosition = new Vector3(0f, 0f, 1f);
		pac.AddComponent<BoxCollider>().size = new Vector3(2.5f, 1.5f, 0.02f);
		pac.AddComponent<ControlerPac>();
	}

	static void Window(string tag, GUISkin skin, string caption, string a, string b, string c)
	{
		InfoWindow window = new GameObject(caption).AddComponent<InfoWindow>();
		window.tag = tag;
		window.skin = skin;
		window.caption = caption;
		// The label array is replaced whole; InfoWindow draws slot i only once Show gives it a
		// callback.
		window.buttonLabels = new string[] { a, b, c };
	}

	/// <summary>
	/// The box is an invisible collider: only a BoxCollider, centred at center with full size size,
	/// and no renderer.
	/// </summary>
	public static GameObject Box(string name, Vector3 center, Vector3 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = center;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parenting first, then zeroing the local position, puts the child at the parent's origin
		// wherever the parent is; Unity keeps the world position when parenting.
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>Effect templates wait out of sight, as in the level.</summary>
	static GameObject Effect(string tag)
	{
		GameObject effect = new GameObject(tag);
		effect.tag = tag;
		effect.transform.position = new Vector3(0f, -50f, 0f);
		return effect;
	}

	static T Asset<T>(string path) where T : Object
	{
		return (T)Resources.LoadAssetAtPath(path, typeof(T));
	}

	static AudioClip Clip(string name)
	{
		// The clip is only named, never loaded from a file.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
}
