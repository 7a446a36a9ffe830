// The start: the host's part for one level. It registers the builder of "1_level_1", loads the
// level and plays it, a frame each 1/60 s, with a tap at the centre of the screen at each time
// given on the command line, and prints what a player would see happen.
//   dotnet run --project examples/Level -- [--seconds 20] [tap seconds...]
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = 20f;
		List<float> taps = new List<float>();
		// --seconds takes the following argument; every other argument is a tap time in seconds,
		// and an unparsable one throws.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seconds")
				seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
			else
				taps.Add(float.Parse(args[i], CultureInfo.InvariantCulture));
		}
		// Sorted so the frame loop only ever looks at the front of the list.
		taps.Sort();

		Host.AddLevel(LevelScene.levelName, delegate { LevelScene.Build(); });
		Application.LoadLevel(LevelScene.levelName);
		Watch watch = new Watch();
		const float frame = 1f / 60f;
		// Frame n ends at n/60 s, so 20 s gives 1200 frames; the 1e-4 slack keeps the last frame
		// from being lost to float rounding.
		for (int n = 1; n * frame <= seconds + 1e-4f; n++)
		{
			// A tap at 1.0 s goes in before frame 60, the first whose end reaches it; taps falling
			// within one frame are all sent before it.
			while (taps.Count > 0 && taps[0] <= n * frame + 1e-4f)
			{
				taps.RemoveAt(0);
				// The centre is (400, 240) on the default 800 by 480 screen.
				Host.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
				watch.Say("tap");
			}
			Host.Frame(frame);
			watch.Look();
		}

		Console.WriteLine("saved:");
		// Only stored keys print: the level key holds total-collected text, keys starting with
		// climb are floats, the rest ints.
		foreach (string key in new string[] { LevelScene.levelName, "screw_count", ClimbTop.PREF_BEST_CLIMB, ClimbTop.PREF_LAST_CLIMB,
			GuyHit.PREF_POINTS_LAST, GuyHit.PREF_POINTS_BEST })
			if (PlayerPrefs.HasKey(key))
				Console.WriteLine("  {0} = {1}", key, key == LevelScene.levelName ? PlayerPrefs.GetString(key, "")
					: key.StartsWith("climb") ? PlayerPrefs.GetFloat(key, 0f).ToString("0.00", CultureInfo.InvariantCulture)
					: PlayerPrefs.GetInt(key, 0).ToString());
	}

	/// <summary>Reads the scene after each frame and says what changed on the screen.</summary>
	class Watch
	{
		/// <summary>
		/// Last seen states, so Look speaks only of changes.
		/// </summary>
		GameObject mGuy;
		string mLevel = string.Empty;
		bool mRunning, mJumping, mBlinking, mActive;
		Transform mParent;
		int mScrews;
		/// <summary>
		/// Windows seen open, so each opening is told once until that window is hidden again.
		/// </summary>
		readonly HashSet<InfoWindow> mOpen = new HashSet<InfoWindow>();

		public void Say(string what)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,6:0.00}  {1}", Time.time, what));
		}

		public void Look()
		{
			if (mLevel != Application.loadedLevelName)
			{
				mLevel = Application.loadedLevelName;
				Say("level " + mLevel + " is loaded");
				mGuy = GameObject.FindWithTag(Tags.guy);
				mActive = mGuy != null;
			}
			foreach (InfoWindow w in (InfoWindow[])UnityEngine.Object.FindObjectsOfType(typeof(InfoWindow)))
			{
				if (w.enabled && mOpen.Add(w))
					Say("the window \"" + w.caption + "\" opens");
				else if (!w.enabled)
					mOpen.Remove(w);
			}
			if (mGuy == null)
				return;
			// Gone is said once, on the frame the guy turns inactive; after that Look stops before
			// reading the guy's components.
			if (mActive && !mGuy.active)
				Say("the guy is gone");
			if (!(mActive = mGuy.active))
				return;
			GuyMove move = mGuy.GetComponent<GuyMove>();
			GuyJumper jumper = mGuy.GetComponent<GuyJumper>();
			GuyHit hit = mGuy.GetComponent<GuyHit>();
			// Each of these checks tells only a change to true, and records the new state as it
			// tests it.
			if (move != null && move.enabled != mRunning && (mRunning = move.enabled))
				Say("the guy runs " + move.walkDirection + " at x " + Format(mGuy.transform.position.x));
			if (jumper != null && jumper.enabled != mJumping && (mJumping = jumper.enabled))
				Say("the guy is in the air, moving " + mGuy.rigidbody.velocity);
			if (mGuy.transform.parent != mParent && (mParent = mGuy.transform.parent) != null)
				Say("the guy sticks to " + mParent.name + " at y " + Format(mGuy.transform.position.y));
			if (Screw.screwCount > mScrews)
				Say("the guy collects a screw (" + (mScrews = Screw.screwCount) + ")");
			if (hit.isBlinking != mBlinking && (mBlinking = hit.isBlinking))
				Say("the guy is hit, " + hit.maxHits + " lives left");
		}

		static string Format(float v)
		{
			return v.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
