// Stands in for Unity's engine: the host's part, which Unity itself plays (not Unity's API).
// It holds the scene's objects, runs the frame (Start, fixed steps with physics, Update, Invoke,
// LateUpdate, OnGUI, destroys, level loads) and takes the player's clicks, touches and keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		const float fixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool building;

		class Pending
		{
			public Object target;
			public string method;
			public double time;
		}

		static readonly List<Pending> sDestroys = new List<Pending>();
		static readonly List<Pending> sInvokes = new List<Pending>();
		static readonly List<string> sLevels = new List<string>();
		static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
		static string sLevelToLoad;
		static double sTime, sFixedTime;
		static Vector2? sClick, sNextClick;
		static Touch[] sNextTouches = new Touch[0];
		static readonly List<KeyCode> sNextKeys = new List<KeyCode>();

		/// <summary>What the last OnGUI pass drew.</summary>
		public static readonly List<GUIDrawn> drawn = new List<GUIDrawn>();

		/// <summary>Empties the world, PlayerPrefs, time, the input and the registered levels.</summary>
		public static void Reset()
		{
			objects.Clear();
			sDestroys.Clear();
			sInvokes.Clear();
			sLevels.Clear();
			sBuilders.Clear();
			sLevelToLoad = null;
			sTime = sFixedTime = 0;
			Time.time = Time.deltaTime = 0f;
			sClick = sNextClick = null;
			sNextTouches = Input.touches = new Touch[0];
			sNextKeys.Clear();
			Input.keys.Clear();
			drawn.Clear();
			PlayerPrefs.DeleteAll();
			Physics.Reset();
			Screen.SetResolution(800, 480, true);
			Application.loadedLevelName = string.Empty;
			Application.loadedLevel = -1;
			GUI.Reset();
		}

		/// <summary>Registers the builder of a scene; its index is its place in the order of registration.</summary>
		public static void AddLevel(string name, Action builder)
		{
			if (!sBuilders.ContainsKey(name))
				sLevels.Add(name);
			sBuilders[name] = builder;
		}

		public static void Click(Vector2 screenPoint)
		{
			sNextClick = screenPoint;
		}

		public static void Touch(Vector2 screenPoint)
		{
			Touch t = new Touch();
			t.phase = TouchPhase.Began;
			t.position = screenPoint;
			sNextTouches = new Touch[] { t };
		}

		public static void Key(KeyCode key)
		{
			sNextKeys.Add(key);
		}

		/// <summary>The editor's scene-view pass: OnDrawGizmos of every script of the active objects.</summary>
		public static List<GizmoDrawn> DrawGizmos()
		{
			Gizmos.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours())
				b.Call("OnDrawGizmos", null, false);
			return new List<GizmoDrawn>(Gizmos.drawn);
		}

		/// <summary>One frame of the given length.</summary>
		public static void Frame(float seconds)
		{
			sTime += seconds;
			Time.time = (float)sTime;
			Time.deltaTime = seconds;
			sClick = sNextClick;
			sNextClick = null;
			Input.touches = sNextTouches;
			sNextTouches = new Touch[0];
			Input.keys.Clear();
			Input.keys.AddRange(sNextKeys);
			sNextKeys.Clear();

			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b))
					b.StartOnce();
			while (sFixedTime + fixedStep <= sTime + 1e-6)
			{
				sFixedTime += fixedStep;
				Time.deltaTime = fixedStep;
				Call("FixedUpdate");
				Physics.Step(fixedStep);
			}
			Time.deltaTime = seconds;
			MouseDown();
			Call("Update");
			RunInvokes();
			Call("LateUpdate");
			drawn.Clear();
			GUI.Reset();
			GUI.click = sClick.HasValue ? new Vector2(sClick.Value.x, Screen.height - sClick.Value.y) : (Vector2?)null;
			Call("OnGUI");
			GUI.click = null;
			RunDestroys();
			if (sLevelToLoad != null)
				Load();
		}

		internal static void LoadLevel(string name)
		{
			sLevelToLoad = name;
		}

		internal static void LoadLevel(int index)
		{
			sLevelToLoad = sLevels[index];
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			sDestroys.Add(new Pending { target = target, time = sTime + delay });
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			sInvokes.Add(new Pending { target = target, method = method, time = sTime + delay });
		}

		/// <summary>Awake (then OnEnable when enabled) for the not yet awoken components of the active objects.</summary>
		internal static void Awaken(List<GameObject> list)
		{
			foreach (GameObject g in list)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c.awoken || c.destroyed || !g.active)
						continue;
					c.awoken = true;
					c.Awake();
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled && !b.destroyed && g.active)
						b.SendEnabled(true);
				}
			}
		}

		/// <summary>Applies an activation change, then wakes or enables what came on and disables what went off.</summary>
		internal static void ChangeActivity(GameObject root, Action change)
		{
			List<GameObject> all = root.SelfAndDescendants();
			bool[] was = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
				was[i] = all[i].active;
			change();
			List<GameObject> on = new List<GameObject>();
			for (int i = 0; i < all.Count; i++)
			{
				bool now = all[i].active;
				if (now && !was[i])
					on.Add(all[i]);
				else if (!now && was[i])
					foreach (Component c in all[i].components.ToArray())
						if (c is Behaviour && c.awoken)
							((Behaviour)c).SendEnabled(false);
			}
			if (building)
				return;
			foreach (GameObject g in on)
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour && c.awoken && ((Behaviour)c).enabled && g.active)
						((Behaviour)c).SendEnabled(true);
			Awaken(on);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.active)
					foreach (Component c in g.components)
						if (c is MonoBehaviour && !c.destroyed)
							all.Add((MonoBehaviour)c);
			return all;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.active;
		}

		/// <summary>Calls an update message on every enabled script of the active objects; Start comes first.</summary>
		static void Call(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!Runs(b) || !b.Has(message))
					continue;
				b.StartOnce();
				if (Runs(b))
					b.Call(message, null, false);
			}
		}

		/// <summary>A click sends OnMouseDown to the first collider on the ray from the main camera.</summary>
		static void MouseDown()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			if (sClick.HasValue && cam != null && Physics.Raycast(cam.ScreenPointToRay(sClick.Value), out hit))
				hit.collider.gameObject.Send("OnMouseDown", null, false);
		}

		static void RunInvokes()
		{
			foreach (Pending p in sInvokes.ToArray())
			{
				if (p.time > sTime + 1e-6)
					continue;
				sInvokes.Remove(p);
				MonoBehaviour b = (MonoBehaviour)p.target;
				if (b && b.gameObject)
					b.Call(p.method, null, false);
			}
		}

		static void RunDestroys()
		{
			foreach (Pending p in sDestroys.ToArray())
			{
				if (p.time > sTime + 1e-6)
					continue;
				sDestroys.Remove(p);
				if (p.target is GameObject)
					DestroyNow((GameObject)p.target);
				else if (p.target)
					DestroyNow((Component)p.target);
			}
		}

		static void DestroyNow(Component c)
		{
			if (c is Behaviour && c.awoken && c.gameObject.active)
				((Behaviour)c).SendEnabled(false);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed)
				return;
			List<GameObject> all = g.SelfAndDescendants();
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray())
					if (c is Behaviour && c.awoken && o.active)
						((Behaviour)c).SendEnabled(false);
			if (g.transform.parent != null)
				g.transform.parent.children.Remove(g.transform);
			foreach (GameObject o in all)
			{
				o.destroyed = true;
				foreach (Component c in o.components)
					c.destroyed = true;
				objects.Remove(o);
			}
		}

		/// <summary>Every object goes, the registered builder makes the scene, it is awoken and told it was loaded.</summary>
		static void Load()
		{
			string name = sLevelToLoad;
			sLevelToLoad = null;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null)
					DestroyNow(g);
			Physics.Reset();
			Application.loadedLevelName = name;
			Application.loadedLevel = sLevels.IndexOf(name);
			Action builder;
			if (sBuilders.TryGetValue(name, out builder))
			{
				building = true;
				try
				{
					builder();
				}
				finally
				{
					building = false;
				}
			}
			Awaken(new List<GameObject>(objects));
			foreach (GameObject g in objects.ToArray())
				g.Send("OnLevelWasLoaded", Application.loadedLevel, true);
		}
	}
}
