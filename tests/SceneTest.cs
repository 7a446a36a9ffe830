// The base of every test: an empty world (the stand-in's world is static, so tests run one at a
// time), and the player's part: loading a scene through Application.LoadLevel, playing frames,
// tapping and clicking what is on the screen.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected const float frame = 1f / 60f;

	protected SceneTest()
	{
		Host.Reset();
		Button.lockAllButtons = false;
		Screw.Clear();
	}

	/// <summary>Registers the scene's builder, asks for it and plays the frame that loads it.</summary>
	protected static void Load(string name, Action builder)
	{
		Host.AddLevel(name, builder);
		Application.LoadLevel(name);
		Host.Frame(frame);
	}

	/// <summary>The level of examples/Level; returns the guy.</summary>
	protected static GameObject LoadLevel()
	{
		Load(LevelScene.levelName, delegate { LevelScene.Build(); });
		return GameObject.FindWithTag(Tags.guy);
	}

	protected static void Play(float seconds)
	{
		for (float t = 0f; t < seconds - 1e-4f; t += frame)
			Host.Frame(frame);
	}

	/// <summary>Plays until the condition holds; fails past the limit.</summary>
	protected static void PlayUntil(Func<bool> condition, float limit)
	{
		for (float t = 0f; !condition(); t += frame)
		{
			Assert.True(t < limit, "not within " + limit + " s");
			Host.Frame(frame);
		}
	}

	/// <summary>Plays until GuyStarter has handed the guy over to his scripts.</summary>
	protected static void PlayToStart(GameObject guy)
	{
		PlayUntil(delegate { return guy.GetComponent<GuyMove>() != null; }, 6f);
	}

	protected static void Tap()
	{
		Host.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
		Host.Frame(frame);
	}

	/// <summary>What the last frame's OnGUI drew with that text or texture name, or null.</summary>
	protected static GUIDrawn Drawn(string kind, string content)
	{
		return Host.drawn.Find(delegate(GUIDrawn d) { return d.kind == kind && d.content == content; });
	}

	/// <summary>Clicks the middle of a button drawn in the last frame, then plays the frame that takes it.</summary>
	protected static void ClickButton(string content)
	{
		GUIDrawn button = Drawn("Button", content);
		Assert.NotNull(button);
		Host.Click(new Vector2(button.rect.center.x, Screen.height - button.rect.center.y));
		Host.Frame(frame);
	}
}
