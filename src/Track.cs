/*
 * Lets the guy ride this object and jump off it on a tap. A collision attaches him only while the
 * child TrackDirection trigger reports him inside. A screen-hit event from ControlerPac sets a
 * flag, and the next FixedUpdate consumes it to launch him along the track's up axis plus the
 * track's horizontal velocity. Leaving the trigger or the collision drops him into a fall.
 * guyMustExit keeps OnCollisionStay from reattaching him between a jump and the end of the
 * collision.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Track/Track")]
[RequireComponent (typeof (BoxCollider))]
public class Track : MonoBehaviour {

	private GameObject mGuy;

	private TrackDirection mTrack;
	private TrackTight mTight;
	
	private bool mKeyDown;
	
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	void Awake(){
		gameObject.tag = Tags.track;
	}
	
	// Use this for initialization
	void Start () {
		mGuy = null;
		mKeyDown = false;
		
		mTrack = this.FindTrack();
		mTight = GetComponent<TrackTight>();
		
		this.TakeAudio();
		
		// The handler only sets a flag. The launch runs in FixedUpdate with physics, and the flag
		// is cleared every fixed step, so a tap with no attached guy is discarded.
		GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit +=
			delegate() {mKeyDown = true;};
		
		ButtonSound.CheckAudio(this.gameObject);
	}

	private TrackDirection FindTrack(){
		
		foreach(Transform tChild in transform){
			if(tChild.tag == Tags.trackDirection){
				return tChild.gameObject.GetComponent<TrackDirection>();
			}
		}
		
		return null;
		
	}
	
	private Vector3 mLastPosition;
	
	private void TakeAudio(){
		if(audioIn == null){audioIn = Resources.Load("glue") as AudioClip;}
		if(audioOut == null){audioOut = Resources.Load("glue_jump") as AudioClip;}
		
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
	
	void FixedUpdate(){
		Vector3 tPos = transform.position;
		// Velocity comes from the position at the last fixed step, damped by 0.97. Moving 0.02
		// units in a 0.02 s step gives 1 × 0.97 = 0.97 units per second.
		Vector3 tSpeed = (tPos - mLastPosition) * (1f/Time.deltaTime) * 0.97f;
		
		if(mGuy != null && mKeyDown){
			
			GameObject tGuy = mGuy;
			// Cleared before the messages are sent, so one tap cannot launch him twice and
			// OnCollisionExit takes its else branch instead of treating the jump as a fall.
			mGuy = null;
			
			guyMustExit = true;
			
			if(mTight != null){
				mTight.enabled = false;
			}
			
			Vector3 tJump = (transform.rotation * Vector3.up).normalized;
			tJump = (tJump * Spiral.jump) * 4.5f;
			tJump.x += tSpeed.x;
			tGuy.SendMessage("DisconnectTo",tJump);
			
			tGuy.SendMessage("PlayAnimation",Animations.stuffJump);
			
		}
		
		mKeyDown = false;
		mLastPosition = tPos;
	}
	
	void OnCollisionEnter(Collision c){
		
		if(mTrack == null) {return;}
		
		if(mGuy == null && c.collider.tag == Tags.guy && mTrack.guyIsOnTrack){
			
			c.gameObject.SendMessage("DisconnectParent");
			
			mGuy = c.gameObject;
			
			mGuy.GetComponent<GuyMove>()
				.JoinTo(transform,Animations.stuff,0f,0f);
			
			mGuy.transform.localRotation = Quaternion.identity;
			
			Debug.Log("bla bla");
			
			if(mTight != null){
				mTight.Go(mGuy.gameObject,mTrack);
			}
			
				PlayAudioIn();
		}
		
	}

	void OnCollisionExit(Collision c){
		
		if(mGuy != null && mGuy == c.gameObject){
			GameObject tGuy = mGuy;
			mGuy = null;
			guyMustExit = false;
			
			GuyFallFromTrack(tGuy);
			
		}
		else if(c.gameObject.tag == Tags.guy){
			guyMustExit = false;
		}
	}
	
	public void FreeGuy(){
		mGuy = null;
	}
	
	public void DisconnectTrack(){
		
		if(mGuy == null){return;}
		

		mGuy.transform.parent = null;
		mGuy.rigidbody.useGravity = true;
		
		GuyFallFromTrack(mGuy);
		
		PlayAudioOut();
		
		mGuy = null;
		

	}

	private bool guyMustExit = false;
	void OnCollisionStay(Collision c){
		if(mGuy == null && c.collider.tag == Tags.guy && !guyMustExit){
			OnCollisionEnter(c);		
		}
		
	}
	
	public void SilencePlease(){
		audio.enabled = false;
	}
	
	public void PlayAudioIn(){
		
		if(!audio.enabled){return;}
		
		audio.loop = false;
		audio.clip = audioIn;
		audio.Play();
		
	}

	public void PlayAudioOut(){
		
		if(!audio.enabled){return;}
		
		audio.loop = false;
		audio.clip = audioOut;
		audio.Play();
		
	}
	
	public bool isTrackZone{
		get{
			return mTrack != null ? mTrack.guyIsOnTrack : false;
		}
	}
	
	public void GuyFallFromTrack(GameObject g){
		g.SendMessage("DisconnectTo",Vector3.zero);				
		g.SendMessage("PlayAnimation",Animations.fall);
	}
}
