/*
 * Pulls an object toward this box's centre line. ComeOn stores the object, a per-step offset and a
 * stop distance, then enables the script. Each FixedUpdate then moves the object along this
 * transform's axes until its scaled local coordinate on the moving axis drops under that distance,
 * and then disables itself.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Rotate Box/Tighten Guy")]
public class TightenGuy : MonoBehaviour {
	
	private GameObject mGuy;
	private Vector3 mMoveTo;
	
	private float mDistance;
	public static readonly float speedMove = 0.15f;
	
	public void ComeOn(GameObject g,Vector3 m,float d){
		mGuy = g;
		// A direction of (-1,0,0) becomes a step of 0.15 local units per fixed update.
		mMoveTo = m * speedMove;
		mDistance = d;
		
		this.enabled = true;
		
	}
	
	void Awake(){
		enabled = false;
		mGuy = null;
		mMoveTo = Vector3.zero;
	}
	
	void FixedUpdate(){
		
		if(mGuy != null){
			
			mGuy.transform.Translate(mMoveTo,transform);
			

			Vector3 tGPos = mGuy.transform.localPosition;
			// Scaling by lossyScale makes the local coordinate comparable with mDistance in
			// world-sized units.
			tGPos.Scale(transform.lossyScale);
			if(mMoveTo.x != 0f){
				float tDis = Mathf.Abs(tGPos.x);
				if(tDis < mDistance){
					mGuy = null;
					this.enabled = false;
					return;
				}
			}
			else if(mMoveTo.y != 0f){
				float tDis = Mathf.Abs(tGPos.y);
				if(tDis < mDistance){
					mGuy = null;
					this.enabled = false;
					return;
				}
			}
		}
	}
	
}
