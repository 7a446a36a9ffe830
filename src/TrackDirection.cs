/*
 * Trigger child of a track that records whether the guy is inside it; Track reads this flag before
 * attaching him. With onlyUp set, entry is ignored while this object's up axis is more than 70°
 * from world up. Leaving sends DisconnectTrack up the hierarchy so the parent Track drops him.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Track/Track Direction")]
[RequireComponent (typeof (BoxCollider))]
public class TrackDirection : MonoBehaviour {
	
	public bool onlyUp = false;
	
	public bool guyIsOnTrack{
		
		get{
			return mGuyIsOnTrack;
		}		
	}
	
	private bool mGuyIsOnTrack  = false;
	
	void OnDrawGizmos() {
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position,TrackTight.ray);
	}
	
	void Awake(){
		this.gameObject.tag = Tags.trackDirection;
		this.collider.isTrigger = true;
	}
	
	
	void OnTriggerEnter(Collider c){
		if (c.tag == Tags.guy){
			if(onlyUp){
				float tAngle = Mathf.Abs(Vector3.Angle(transform.rotation * Vector3.up,Vector3.up));
				if(tAngle > 70f) {return;}
			}
			mGuyIsOnTrack = true;	
		}
	}
		
	void OnTriggerExit(Collider c){
		if(c.tag == Tags.guy){
			mGuyIsOnTrack = false;
			this.SendMessageUpwards("DisconnectTrack",SendMessageOptions.DontRequireReceiver);
		}
			
	}
}
