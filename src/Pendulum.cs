/*
 * Swings or spins every direct child of this object around the object's position in the XY plane,
 * and each child keeps its Start distance from the pivot. Start records each child's radius and
 * world position. Each frame, LateUpdate rebuilds every child's position from that recorded
 * offset, rotated by an angle. In rotation mode the angle grows steadily; otherwise it moves
 * between -angle and +angle along a sine. PauseGame and UnPauseGame stop and resume the motion by
 * disabling the component.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Control/Pendulum")]
public class Pendulum : MonoBehaviour
{
	// Public
	public bool   rotation = false;
	public float  angle = 0.0f;
	public bool   linearMove = false;
	public float speedToPendulum = 1.0f;
	private float	mDAngle = 0.0f;
	private float	mSpeed;
	private Quaternion 	mFromAngle;
	private Quaternion 	mToAngle;

	// Private
	class ChildRays
	{
		public float ray;
		public Vector3 firstPos;
		public Transform transform;
		public ChildRays(float r,Vector3 fp,Transform t)
		{
			ray = r;
			firstPos = fp;
			transform = t;
		}
	}
	private List<ChildRays> mChildRays = new List<ChildRays>();
	private List<Vector3> mChildFirstPos = new List<Vector3>();

	public void PauseGame()
	{
		this.enabled = false;
	}

	public void UnPauseGame()
	{
		this.enabled = true;
	}

	void Start()
	{
		gameObject.tag = Tags.unsigned;
		mDAngle = 0.0f;
		mFromAngle = Quaternion.Euler(0.0f,0.0f,-angle);
		mToAngle = Quaternion.Euler(0.0f,0.0f,angle);
		// One full sine cycle of mDAngle (360) takes speedToPendulum*4 seconds. For example, a
		// speedToPendulum of 1 gives 90 degrees per second, so a complete back-and-forth swing
		// lasts 4 seconds.
		mSpeed = 360.0f / (speedToPendulum*4.0f) ;

		mChildFirstPos.Clear();
		mChildRays.Clear();
		
		Vector3 pos = transform.position;
		foreach(Transform t in transform)
		{
			mChildRays.Add(new ChildRays((t.position-pos).magnitude,t.position,t));
			mChildFirstPos.Add(t.position-pos);
		}
	}
	
	void LateUpdate()
	{
		if(rotation)
		{
			Quaternion rotP = Quaternion.Euler(0.0f,0.0f,mDAngle);
			Vector3 tPos = transform.position;
			foreach(ChildRays cr in mChildRays)
			{
				Vector3 start = cr.firstPos - tPos;
				// The offset is taken from the position recorded at Start, not the current one, so
				// each frame's rotation is absolute and does not build up.
				start = rotP * start.normalized * cr.ray;
				cr.transform.position = tPos + start;
			}
			
			// In rotation mode, angle is a speed in degrees per second rather than a swing limit.
			mDAngle += angle*Time.deltaTime;
			if(mDAngle > 360)
				mDAngle -= 360;
			else if(mDAngle < -360)
				mDAngle += 360;
		}
		else
		{
			// The sine is mapped into 0..1, so Lerp reaches -angle at a phase of 270 and +angle at
			// a phase of 90.
			float rotV = (1+Mathf.Sin(Mathf.Deg2Rad*mDAngle))/2.0f;
			Quaternion rotP = Quaternion.Lerp(mFromAngle,mToAngle,rotV);
			Vector3 tPos = transform.position;
			foreach(ChildRays cr in mChildRays)
			{
				Vector3 start = cr.firstPos - tPos;
				start = rotP * start.normalized * cr.ray;
				cr.transform.position = tPos + start;
			}
			mDAngle += mSpeed*Time.deltaTime;
			
			// Wrapping keeps mDAngle within plus or minus 360, and the sine and Euler results are
			// unchanged by it.
			if(mDAngle > 360)
				mDAngle -= 360;
			else if(mDAngle < -360)
				mDAngle += 360;
		}
	}

}
