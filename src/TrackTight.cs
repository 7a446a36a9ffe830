/*
 * Slides an attached guy toward a point ray units to one side of the TrackDirection child, keeping
 * his height. Go picks that target and enables Update. Update eases his local position toward it
 * and disables itself once he is no longer parented to this transform.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Track/Track Tight")]
public class TrackTight : MonoBehaviour {
	
	public static readonly float ray = 0.3f;
	
	private Vector3 mToPosition;
	private Vector3 mFromPosition;
	
	private Transform mGuyTransform;
	
	public void FreeGuy(){
		mGuyTransform = null;
		this.enabled = false;
	}

	public void Go(GameObject guy,TrackDirection trackDir){
		
		Vector3 tToPos = trackDir.transform.localPosition; 
		tToPos.y = guy.transform.localPosition.y;
		
		mToPosition = tToPos;
		mGuyTransform = guy.transform;
		
		mFromPosition = mGuyTransform.localPosition;
		float t = mGuyTransform.localPosition.x;
		
		float tDisM = (mFromPosition - (mToPosition + Vector3.left * ray)).magnitude;
		float tDisP = (mFromPosition - (mToPosition + Vector3.right * ray)).magnitude;
		
		if(t >= mToPosition.x - ray && t <= mToPosition.x + ray){
			FreeGuy();
			return;
		}
			
		mToPosition += tDisM < tDisP ? Vector3.left * ray : Vector3.right * ray;
		this.enabled = true;
	}
	
	void Awake(){
		this.enabled = false;
	}
	
	void Update(){
		
		if(mGuyTransform == null || mGuyTransform.parent != transform){
			FreeGuy ();
			return;
		}
		
		// Each frame closes 5 × deltaTime of the remaining gap, so at 0.02 s per frame a tenth of
		// it closes per frame.
		mGuyTransform.localPosition = Vector3.Lerp(mGuyTransform.localPosition,mToPosition,5f * Time.deltaTime);
		
		
	}
}
