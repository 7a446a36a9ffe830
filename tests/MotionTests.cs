// Splines, moving parts and gizmos, each in a small scene.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds small scenes of spline followers, moving level parts and gizmo-drawing parts, plays them
/// through the shared scene-test helpers, and checks positions, rotations, mesh heights and drawn
/// markers against hand-worked values. The static helpers at the end create the objects. Obj places
/// a named object under an optional parent, Part puts a component on an object named after its type
/// at a given x, and Spline builds a controller with child nodes and one interpolator. Near
/// compares vectors by distance. Same compares quaternions by the absolute dot product, so q and -q
/// count as one rotation.
/// </summary>
public class MotionTests : SceneTest
{
	[Fact]
	public void ObjectsFollowAClosedSplineInALoopAndAnOpenOneOnce()
	{
		Transform loop = null, once = null;
		Load("splines", delegate
		{
			loop = Spline(true, Vector3.zero, V(4, 0), V(4, 4), V(0, 4));
			once = Spline(false, V(10, 0), V(10, 4), V(14, 4));
		});
		// Playing to one frame short of 1 s, then one frame more, keeps the open spline's position
		// just before its second node. The pace check below compares against that step.
		Play(1f - frame);
		Vector3 before = once.position;
		Play(frame);
		// The loop's duration equals its 4 points, so at 1 s it is at node 1. Spline turned that
		// node by 90°, which the rotation check expects.
		Near(V(4, 0), loop.position);
		Near(V(10, 4), once.position);
		Assert.True(Same(Quaternion.Euler(0f, 0f, 90f), loop.rotation));
		// it passes the node at an even pace
		Vector3 at = once.position;
		Play(frame);
		// The step after the node divided by the step before it. A stop or a jump at the node
		// would push this ratio outside 0.5 to 2.
		Assert.InRange(Vector3.Distance(at, once.position) / Vector3.Distance(before, at), 0.5f, 2f);
		// At 3 s the loop is at its fourth node. The open spline has a duration of 2 for its 3
		// points, so it has reached its end and holds there.
		Play(2f - frame);
		Near(V(0, 4), loop.position);
		Near(V(14, 4), once.position);
		// At 5 s the loop has wrapped past its 4 s period back to node 1 at 4,0. The open spline
		// still sits on its last node, p2, which Spline turned 180°.
		Play(2f);
		Near(V(4, 0), loop.position);
		Near(V(14, 4), once.position);
		Assert.True(Same(Quaternion.Euler(0f, 0f, 180f), once.rotation));
	}

	[Fact]
	public void MovingPartsMoveUntilTheGamePauses()
	{
		LineMover line = null;
		PendulumTransformRot rot = null;
		Transform bob = null, arm = null;
		Mesh mesh = new Mesh();
		Load("parts", delegate
		{
			// The line mover sits at the origin with speed 2 and dystans 6. The checks below
			// expect it at x 3 after 1 s and again after 3 s.
			line = Part<LineMover>(0);
			line.lineMove = true;
			line.speed = 2f;
			line.dystans = 6f;
			Pendulum p = Part<Pendulum>(10);
			p.angle = 30f;
			// The bob hangs 2 below its pendulum at x 10. For a 30° swing that gives about 10 ± 1
			// across, since 2·sin30 = 1, and -1.73 down, since 2·cos30 ≈ 1.73.
			bob = Obj("bob", V(10, -2), p.gameObject).transform;
			p = Part<Pendulum>(20);
			p.rotation = true;
			p.angle = 90f;
			// The arm is 2 right of its pivot at 20. Turning that offset by 90° gives 20, 2, which
			// is checked after 1 s.
			arm = Obj("arm", V(22, 0), p.gameObject).transform;
			rot = Part<PendulumTransformRot>(0);
			rot.angle = 30f;
			MeshFilter w = Part<MeshFilter>(0);
			w.mesh = mesh;
			w.gameObject.AddComponent<WaterWave>().border = new Vector2(4f, 3f);
			// Builds a 4 by 3 grid of vertices with x from 0 to 3 and z from 0 to 2. Only the
			// inner vertices 5 and 6 are expected to rise; the border ones stay at 0.
			Vector3[] v = new Vector3[12];
			for (int i = 0; i < 12; i++)
				v[i] = new Vector3(i % 4, 0f, i / 4);
			mesh.vertices = v;
			// one with no mesh filter of its own: RequireComponent gives it one
			Part<WaterWave>(30);
		});
		// as the level path does with a new segment: its scripts on, then Init
		line.enabled = true;
		line.BroadcastMessage("Init", SendMessageOptions.DontRequireReceiver);
		Play(1f);
		Near(V(3, 0), line.transform.position);
		Near(V(11, -1.73f), bob.position);
		Near(V(20, 2), arm.position);
		Assert.True(Same(Quaternion.Euler(0f, 0f, 30f), rot.transform.rotation));
		float wave = mesh.vertices[5].y;
		Play(2f);
		Near(V(3, 0), line.transform.position);
		// After 3 s in all, the bob is expected on the other side of its swing, at x 9.
		Near(V(9, -1.73f), bob.position);
		Vector3[] now = mesh.vertices;
		Assert.NotEqual(wave, now[5].y);
		for (int i = 0; i < 12; i++)
			Assert.True(i == 5 || i == 6 ? now[i].y > 0f : now[i].y == 0f);
		// Sends PauseGame to every object. Over the next 0.5 s every part and the water mesh must
		// stay exactly where they were.
		foreach (GameObject g in Object.FindObjectsOfType(typeof(GameObject)) as GameObject[])
			g.SendMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
		Vector3 l = line.transform.position, b = bob.position, a = arm.position;
		Quaternion r = rot.transform.rotation;
		Play(0.5f);
		Assert.True(l == line.transform.position && b == bob.position && a == arm.position && r == rot.transform.rotation);
		Assert.Equal(now[5].y, mesh.vertices[5].y);
		// a long frame carries the line past its end; it turns back once, though the next frames are shorter
		line.UnPauseGame();
		Host.Frame(1.5f);
		Host.Frame(0.1f);
		Host.Frame(0.1f);
		// After frames of 1.5 s, 0.1 s and 0.1 s, the mover is about 3.9 left of where it paused.
		// Turning back more than once would leave it elsewhere.
		Near(l + V(-3.9f, 0), line.transform.position, 0.05f);
	}

	[Fact]
	public void LevelPartsDrawTheirMarkersInTheEditor()
	{
		Load("gizmos", delegate
		{
			Bacground bg = Part<Bacground>(0);
			bg.up = Obj("up", V(0, 2), bg.gameObject);
			bg.down = Obj("down", V(0, -2), bg.gameObject);
			GameObject d = Part<BacgroundDuplicate>(10).gameObject;
			Obj("a", V(9, 0), d);
			Obj("b", V(11, 0), d);
			Part<BubleBullet>(20).gameObject.AddComponent<SphereCollider>();
			Part<BungleArea>(30).bungles = new GameObject[0];
			Part<BungleKiller>(40);
			Part<ClimbTop>(50);
			GameObject c = Part<ControlerPac>(60).gameObject;
			c.GetComponent<BoxCollider>().size = V(2, 1);
			c.transform.localScale = new Vector3(2f, 2f, 1f);
			GameObject p = Part<LevelPath>(70).gameObject;
			Obj("Border", V(70, 3), p);
			Obj("BorderDown", V(70, -3), p);
			Part<Locker>(80);
			Part<MainMenu>(90);
			Part<TrackDirection>(100);
			ZoneMover z = Part<ZoneMover>(120);
			z.zones = new ZoneGroup[] { Part<ZoneGroup>(110) };
			z.buttons = new ButtonZone[] { z.gameObject.AddComponent<ButtonZone>() };
			Obj("begin", V(118, 0), z.gameObject);
			Obj("end", V(122, 0), z.gameObject);
		});
		PlayerPrefs.SetFloat(ClimbTop.PREF_BEST_CLIMB, 7f);
		List<GizmoDrawn> g = Host.DrawGizmos();
		// 55 is the total number of markers drawn by all the parts loaded above. One part drawing
		// more or fewer changes this count.
		Assert.Equal(55, g.Count);
		Color red = Color.red;
		// Has matches kind, colour and centre together. Centres are compared with Vector3 ==,
		// which Unity treats as equal within a small tolerance.
		bool Has(string kind, float x, float y, Color color)
		{
			return g.Exists(s => s.kind == kind && s.center == V(x, y) && s.color.Equals(color));
		}
		Assert.True(Has("Sphere", 0, -2, red) && Has("Line", 9, 0, red) && Has("WireCube", 10, 0, Color.white));
		Assert.True(Has("WireSphere", 20, 0, red) && Has("WireCube", 30, 2, red) && Has("Cube", 40, 0, red));
		Assert.True(Has("WireCube", 50, 0, Color.blue) && Has("Line", -15, 7, new Color(1f, 0f, 1f, 0.4f)));
		// The ControlerPac box has size 2,1 and is scaled by 2, so it is expected to draw as a 4
		// by 2 cube at 60,0.
		Assert.Contains(g, s => s.center == V(60, 0) && s.size == V(4, 2) && s.color.Equals(Color.yellow));
		Assert.True(Has("Cube", 70, 0, Color.blue) && Has("Sphere", 70, 3, red) && Has("Sphere", 70, -3, Color.yellow));
		Assert.True(Has("Sphere", 80, 0, Color.green) && Has("Line", 89.5f, 0, red) && Has("WireSphere", 100, 0, red));
		Assert.True(Has("Line", 109.5f, 0, red) && Has("WireSphere", 120, 0, red) && Has("Line", 118, 0, Color.green));
	}

	[Fact]
	public void EaseKeepsItsEndsAndRisesAndSquadRunsFromQ1ToQ2()
	{
		// With ease values 0 and 1 the curve is expected to be linear, so 0.3 maps to 0.3.
		Assert.Equal(0.3f, QuatMath.Ease(0.3f, 0f, 1f), 4);
		foreach (Vector2 k in new Vector2[] { new Vector2(0f, 1f), new Vector2(0.3f, 0.8f), Vector2.zero, new Vector2(0.9f, 0.4f) })
		{
			Assert.Equal(0f, QuatMath.Ease(0f, k.x, k.y), 4);
			Assert.Equal(1f, QuatMath.Ease(1f, k.x, k.y), 4);
			// Steps of 0.05 check that the curve strictly rises for each pair. The pairs include
			// all zeros and 0.9, 0.4, whose sum passes 1.
			for (float t = 0f; t < 0.95f; t += 0.05f)
				Assert.True(QuatMath.Ease(t + 0.05f, k.x, k.y) > QuatMath.Ease(t, k.x, k.y));
		}
		Quaternion q0 = Quaternion.identity, q1 = Quaternion.Euler(20f, 30f, 10f), q2 = Quaternion.Euler(40f, 0f, 90f), q3 = Quaternion.Euler(0f, 60f, 180f);
		// Each intermediate control quaternion is built from one node and its two neighbours.
		// Squad must still start exactly at q1 at t 0 and end at q2 at t 1.
		Quaternion a1 = QuatMath.GetSquadIntermediate(q0, q1, q2), a2 = QuatMath.GetSquadIntermediate(q1, q2, q3);
		Assert.True(Same(q1, QuatMath.GetQuatSquad(0f, q1, q2, a1, a2)));
		Assert.True(Same(q2, QuatMath.GetQuatSquad(1f, q1, q2, a1, a2)));
	}

	[Fact]
	public void AutoClosePadsTheLoopAndTheCurvePassesItsNodes()
	{
		Vector3[] p = { Vector3.zero, V(4, 0), V(4, 4), V(0, 4) };
		List<SplineNode> n = new List<SplineNode>();
		// Four nodes at times 0 to 3, all with ease values 0 and 1.
		for (int i = 0; i < 4; i++)
			n.Add(new SplineNode(p[i], Quaternion.identity, i, new Vector2(0f, 1f)));
		SplineController.SetAutoCloseMode(n, 4f);
		// Auto-close with period 4 grows the 4 nodes to 7. Node 5 repeats the first point at time
		// 4, which closes the loop.
		Assert.Equal(7, n.Count);
		Assert.True(n[5].point == p[0] && n[5].time == 4f);
		// Times 0 to 4 must pass through the points in order, with time 4 wrapping back to point
		// 0.
		for (int i = 0; i < 5; i++)
			Near(p[i % 4], SplineController.GetHermiteAtTime(n, i), 1e-4f);
		// the loop leaves its first point the way it comes back to it
		Vector3 outward = SplineController.GetHermiteAtTime(n, 0.02f) - p[0], inward = p[0] - SplineController.GetHermiteAtTime(n, 3.98f);
		// Directions taken 0.02 either side of the seam must agree to within about 8°, so the
		// curve has no corner at the join.
		Assert.True(Vector3.Dot(outward.normalized, inward.normalized) > 0.99f);
	}

	[Theory]
	[InlineData(180f, LineMover.DirectMove.horizontal, 2f, 0f)]
	[InlineData(-90f, LineMover.DirectMove.vertical, 0f, -2f)]
	[InlineData(120f, LineMover.DirectMove.both, 2f, 2f)]
	public void TheSwingIsCentredOneAmplitudeAlongItsMotionFromTheStart(float speed, LineMover.DirectMove direct, float x, float y)
	{
		LineMover m = null;
		Load("swing", delegate
		{
			m = Obj("swing", V(1, 1)).AddComponent<LineMover>();
			m.speed = speed;
			m.direct = direct;
			m.dystans = 4f;
		});
		m.enabled = true;
		m.BroadcastMessage("Init", SendMessageOptions.DontRequireReceiver);
		Vector3 lo = V(1, 1), hi = lo;
		// Samples one full period, 360 over |speed| seconds, one frame at a time, and grows the
		// box that bounds every position.
		for (float t = 0f; t < 360f / Mathf.Abs(speed); t += frame)
		{
			Host.Frame(frame);
			Vector3 at = m.transform.position;
			lo = V(Mathf.Min(lo.x, at.x), Mathf.Min(lo.y, at.y));
			hi = V(Mathf.Max(hi.x, at.x), Mathf.Max(hi.y, at.y));
		}
		// The box's centre must lie x, y from the start, and its size must be twice |x|, |y|. For
		// example, speed -90 on the vertical axis expects centre 1,-1 and size 0,4.
		Near(V(1 + x, 1 + y), (lo + hi) * 0.5f, 0.01f);
		Near(V(Mathf.Abs(x), Mathf.Abs(y)) * 2f, hi - lo, 0.01f);
	}

	static GameObject Obj(string name, Vector3 at, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		if (parent)
			g.transform.parent = parent.transform;
		// The position is set after parenting, so at is always a world position.
		g.transform.position = at;
		return g;
	}

	static T Part<T>(float x) where T : Component
	{
		return Obj(typeof(T).Name, V(x, 0)).AddComponent<T>();
	}

	// children made last first (taken in name order), each turned 90° more; returns the mover
	static Transform Spline(bool close, params Vector3[] points)
	{
		SplineController c = new GameObject("spline").AddComponent<SplineController>();
		c.autoClose = close;
		c.wrapMode = close ? SplineController.WrapMode.loop : SplineController.WrapMode.once;
		// Duration is one time unit per segment: 4 for a closed square, 2 for an open path of
		// three points.
		c.duration = points.Length - (close ? 0 : 1);
		for (int i = points.Length - 1; i >= 0; i--)
			Obj("p" + i, points[i], c.gameObject).transform.rotation = Quaternion.Euler(0f, 0f, 90f * i);
		GameObject mover = new GameObject("mover");
		// The single interpolator's object is the mover that the tests follow.
		c.interpolators = new SplineInterpolator[] { mover.AddComponent<SplineInterpolator>() };
		return mover.transform;
	}

	static Vector3 V(float x, float y)
	{
		return new Vector3(x, y, 0f);
	}

	static void Near(Vector3 want, Vector3 got, float within = 0.2f)
	{
		Assert.True(Vector3.Distance(want, got) < within, "at " + got);
	}

	static bool Same(Quaternion a, Quaternion b)
	{
		// Dot above 0.9999 means the two rotations differ by under about 1.6°. Taking the absolute
		// value accepts either sign of the quaternion.
		return Mathf.Abs(Quaternion.Dot(a, b)) > 0.9999f;
	}
}
