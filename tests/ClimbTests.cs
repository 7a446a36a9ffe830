// The endless climb: segments added and removed, the background tiles, the reward height.
using UnityEngine;
using Xunit;

public class ClimbTests : SceneTest
{
	/// <summary>A segment 4 high: a Bungle with its lockers 2 above and 2 below.</summary>
	static GameObject Seg(string name, float y)
	{
		GameObject s = new GameObject(name);
		s.transform.position = new Vector3(0f, y, 0f);
		s.AddComponent<Bungle>();
		// Segments 4 apart meet locker to locker: S0's up locker at 0 + 2 and S1's down locker at
		// 4 - 2 are both at 2.
		LevelScene.Child(s, "LockerUp").AddComponent<Locker>().transform.localPosition = Vector3.up * 2f;
		LevelScene.Child(s, "LockerDown").AddComponent<Locker>().transform.localPosition = Vector3.down * 2f;
		return s;
	}

	static Locker L(GameObject s, string name)
	{
		return s.transform.FindChild(name).GetComponent<Locker>();
	}

	static BungleArea Area(string name, int count)
	{
		BungleArea a = new GameObject(name).AddComponent<BungleArea>();
		a.bungles = new GameObject[count];
		for (int i = 0; i < count; i++)
			a.bungles[i] = Seg(name + i, -20f);
		return a;
	}

	[Fact]
	public void ThePathReusesALinkedSegmentThenAddsEachPrefabOfAnAreaOnceAndRepeatsTheLastArea()
	{
		LevelPath path = null;
		Load("climb", delegate
		{
			GameObject s0 = Seg("S0", 0f), s1 = Seg("S1", 4f);
			L(s0, "LockerUp").Connect(L(s1, "LockerDown"));
			path = new GameObject("Path").AddComponent<LevelPath>();
			// The border is 2.5 above the path, so with the path at 0 it is past S0's up locker at
			// 2, and the linked S1 is expected to be used.
			LevelScene.Child(path.gameObject, "Border").transform.localPosition = Vector3.up * 2.5f;
			LevelScene.Child(path.gameObject, "BorderDown");
			path.currentLocker = L(s0, "LockerUp");
			path.areas = new BungleArea[] { Area("A", 2), Area("B", 1) };
			LineMover m = LevelScene.Child(path.areas[0].bungles[0], "Mover").AddComponent<LineMover>();
			m.speed = 90f;
			m.dystans = 2f;
		});
		Host.Frame(frame);
		// S0's locker reached the border: the linked S1 goes on, nothing is added.
		Assert.Equal(2, Object.FindObjectsOfType(typeof(Bungle)).Length);
		string added = "";
		for (int i = 1; i <= 4; i++)
		{
			// Each lift of 4 takes the border past the top segment's up locker, so one segment is
			// expected on top: at 8, 12, 16 and 20.
			path.transform.position += Vector3.up * 4f;
			Host.Frame(frame);
			Transform top = path.currentLocker.transform.parent;
			Assert.Equal(4f + 4f * i, top.position.y, 3);
			added += top.name.Replace("(Clone)", "");
		}
		// A's two prefabs may come in either order; after B's only prefab, the last area is
		// expected to give B0 again.
		Assert.Contains(added, new string[] { "A0A1B0B0", "A1A0B0B0" });
		// S0, S1 and the four added.
		Assert.Equal(6, Object.FindObjectsOfType(typeof(Bungle)).Length);
		// The mover of the new A0 swings from where its segment was put.
		Transform mover = ((LineMover)Object.FindObjectsOfType(typeof(LineMover))[0]).transform;
		Play(0.5f);
		// With speed 90 and dystans 2, the mover is expected level with its segment and 0.1 to 2
		// to the side.
		Assert.Equal(mover.parent.position.y, mover.position.y, 3);
		Assert.InRange(mover.position.x, 0.1f, 2f);
	}

	[Fact]
	public void TheKillerDestroysTheLowestSegmentOnceItsUpperLockerDropsBelowIt()
	{
		GameObject s0 = null, s1 = null, s2 = null;
		BungleKiller killer = null;
		Load("climb", delegate
		{
			s0 = Seg("S0", 0f);
			s1 = Seg("S1", 4f);
			s2 = Seg("S2", 8f);
			L(s0, "LockerUp").Connect(L(s1, "LockerDown"));
			L(s1, "LockerUp").Connect(L(s2, "LockerDown"));
			killer = new GameObject("Killer").AddComponent<BungleKiller>();
			killer.transform.position = Vector3.up * 1.5f;
			killer.currentToDell = s0.GetComponent<Bungle>();
		});
		// The killer at 1.5 is below S0's up locker at 2, so S0 stays; at 2.5 it is past it.
		Play(0.1f);
		Assert.True(s0);
		killer.transform.position = Vector3.up * 2.5f;
		Play(0.1f);
		Assert.False(s0);
		Assert.True(s1);
		// 6.5 passes S1's up locker at 6, so after deleting S0 the killer is expected to watch S1.
		killer.transform.position = Vector3.up * 6.5f;
		Play(0.1f);
		Assert.False(s1);
		Assert.True(s2);
	}

	static GameObject Tile(GameObject parent, float y)
	{
		// Markers 5 above and below make a tile 10 tall, so tiles at 0 and 10 cover -5 to 15.
		GameObject t = LevelScene.Child(parent, "Tile");
		t.transform.localPosition = Vector3.up * y;
		Bacground b = t.AddComponent<Bacground>();
		b.up = LevelScene.Child(t, "up");
		b.up.transform.localPosition = Vector3.up * 5f;
		b.down = LevelScene.Child(t, "down");
		b.down.transform.localPosition = Vector3.down * 5f;
		return t;
	}

	[Fact]
	public void TheBottomTileMovesOnTopAsTheUpperBorderPassesAndBackAsTheLowerOnePasses()
	{
		GameObject t0 = null, t1 = null, borders = null;
		Load("climb", delegate
		{
			BacgroundDuplicate d = new GameObject("Background").AddComponent<BacgroundDuplicate>();
			t0 = Tile(d.gameObject, 0f);
			t1 = Tile(d.gameObject, 10f);
			// The view between the borders, 8 high.
			borders = new GameObject("Borders");
			borders.transform.position = Vector3.up * 4f;
			d.levelPathBorder = LevelScene.Child(borders, "Border");
			d.levelPathBorder.transform.localPosition = Vector3.up * 4f;
			d.levelPathBorderDown = LevelScene.Child(borders, "BorderDown");
			d.levelPathBorderDown.transform.localPosition = Vector3.down * 4f;
		});
		Play(0.1f);
		Assert.Equal(0f, t0.transform.position.y, 3);
		// The upper border at 16 passes t1's top at 15, so the bottom tile t0 is expected at 20,
		// on top.
		borders.transform.position = Vector3.up * 12f;
		Play(0.1f);
		Assert.Equal(20f, t0.transform.position.y, 3);
		Assert.Equal(10f, t1.transform.position.y, 3);
		// The lower border at 0 passes t1's bottom at 5, so t0 is expected back under it at 0.
		borders.transform.position = Vector3.up * 4f;
		Play(0.1f);
		Assert.Equal(0f, t0.transform.position.y, 3);
		Assert.Equal(10f, t1.transform.position.y, 3);
	}

	[Fact]
	public void ReachingHeight85CompletesTheRewardMissionOnce()
	{
		// The counter is static, so it is zeroed to count only this test.
		GiftizBinding.missionCompleteCount = 0;
		GameObject guy = LoadLevel();
		Play(0.5f);
		Assert.Equal(0, GiftizBinding.missionCompleteCount);
		guy.transform.position = new Vector3(0f, 90f, 0f);
		Play(0.5f);
		Assert.Equal(1, GiftizBinding.missionCompleteCount);
		Assert.NotEqual(0, PlayerPrefs.GetInt("GiftizDone"));
	}

	[Fact]
	public void BungleAreaGivesEachPrefabOnceThenNone()
	{
		BungleArea area = null;
		Load("climb", delegate { area = Area("P", 5); });
		string[] names = new string[5];
		for (int i = 0; i < 5; i++)
			names[i] = area.NextInstance.name;
		Assert.Distinct(names);
		Assert.Null(area.NextInstance);
	}
}
