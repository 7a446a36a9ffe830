/*
 * Gives this object the same swing or spin as Pendulum, but writes the angle directly into its own
 * local rotation. Its children therefore follow through the hierarchy instead of being
 * repositioned one by one. The angle step, the sine mapping and the wrap at plus or minus 360
 * match Pendulum's.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Control/PendulumTransformRot")]
public class PendulumTransformRot : MonoBehaviour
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
		mDAngle = 0.0f;
		mFromAngle = Quaternion.Euler(0.0f,0.0f,-angle);
		mToAngle = Quaternion.Euler(0.0f,0.0f,angle);
		mSpeed = 360.0f / (speedToPendulum*4.0f) ;
		
		mChildFirstPos.Clear();
		
		Vector3 pos = transform.position;
		foreach(Transform t in transform)
		{
			mChildFirstPos.Add(pos-t.position);
		}
	}
	
	void LateUpdate()
	{
		if(rotation)
		{
			Quaternion rotP = Quaternion.Euler(0.0f,0.0f,mDAngle);
			// Any other local rotation is overwritten each frame, so the object only ever turns
			// about its local Z axis relative to its parent.
			transform.localRotation = rotP;
			
			mDAngle += angle*Time.deltaTime;
			if(mDAngle > 360)
				mDAngle -= 360;
			else if(mDAngle < -360)
				mDAngle += 360;
		}
		else
		{
			float rotV = (1+Mathf.Sin(Mathf.Deg2Rad*mDAngle))/2.0f;
			Quaternion rotP = Quaternion.Lerp(mFromAngle,mToAngle,rotV);
			transform.localRotation = rotP;

			mDAngle += mSpeed*Time.deltaTime;
			
			if(mDAngle > 360)
				mDAngle -= 360;
			else if(mDAngle < -360)
				mDAngle += 360;
		}
	}
	
}
