/*
 * Pairs two lockers with a mutual link: Connect points this locker and its target at each other,
 * and Disconnect clears both sides. Start takes the Bungle from the parent object, and a gizmo
 * marks each locker in the editor.
 */
using UnityEngine;

public class Locker : MonoBehaviour
{
	public Bungle bungle;
	
	// Private
	private Locker connected;
	
	// Public
	public bool IsConnected
	{
		get
		{
			return connected != null;
		}
	}
	
	public Locker LockerConnect
	{
		get
		{
			return this.connected;
		}
	}
	
	public bool Connect(Locker to)
	{
		// A null target leaves the current link as it is and returns false.
		if(to == null) return false;
		connected = to;
		to.connected = this;
		return true;
	}
	
	public void Disconnect()
	{
		if(connected == null) return;
		connected.connected = null;
		connected = null;
	}
	
	// Debug
	private void OnDrawGizmos()
	{
		Vector3 pos = transform.position;
		Gizmos.color = Color.white;
		Gizmos.DrawLine(pos+Vector3.left,pos+Vector3.right);
		Gizmos.DrawLine(pos+Vector3.down,pos+Vector3.up);
		Gizmos.DrawLine(pos+Vector3.forward,pos+Vector3.back);
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(pos,0.25f);
	}

	// Use this for initialization
	void Start ()
	{
		bungle = transform.parent.GetComponent<Bungle>();
	}
}
