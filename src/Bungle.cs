/*
 * A chain link whose LockerUp and LockerDown children are found in Start; Connect joins this
 * link's upper locker to another link's lower one.
 */
using UnityEngine;

public class Bungle : MonoBehaviour
{
	private Locker up;
	private Locker down;
	
	public Locker LockerUp{
		get{ return up; }
	}
	public Locker LockerDown{
		get{ return down; }
	}

	public bool Connect(Bungle to)
	{
		return up.Connect(to.down);
	}

	// Use this for initialization
	public void Start ()
	{
		up = transform.FindChild("LockerUp").GetComponent<Locker>();
		down = transform.FindChild("LockerDown").GetComponent<Locker>();
	}
}
