/*
 * A wall the guy sticks to. On a collision it checks that the contact is on an allowed side,
 * attaches the guy through GuyMove.JoinTo and plays the in-sound. A ScreenHit from the controller
 * sets a flag, and FixedUpdate uses that flag to launch the attached guy off the wall and play the
 * out-sound. Start must run before any collision, because it computes the edge offsets and adds
 * the AudioSource. FreeGuy drops the attached guy without a jump.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Glue Wall")]
[RequireComponent(typeof(BoxCollider))]
public class GlueWall : MonoBehaviour {
	public enum Direction {
		both = 0,
		left,
		right
	}

	public Direction direction;

	public AudioClip audioIn;
	public AudioClip audioOut;
	
	GameObject mGuy;
	bool mKeyDown;
	Vector3 mCollisionVector;
	
	BoxCollider mBoxCollider;
	Vector3 mLeftColl;
	Vector3 mRightColl;

	/// <summary>
	/// Accepts a contact only when the normal is within 20 degrees of horizontal, the point lies
	/// near the matching edge and direction allows that side. For example, with a wall at x 0 and a
	/// size.x of 1, cRight is 0.4, so a left-pointing normal needs a contact x of at least 0.35,
	/// and a normal of (-0.9, 0.4), which is about 24 degrees off, is rejected.
	/// </summary>
	public static bool CheckCollisionDirection(GameObject g, Vector3 c, Vector3 collVector, Vector3 cLeft, Vector3 cRight,
	                                           GlueWall.Direction collDir) {
		// br: detecta se esta do lado certo do box collider
		// verifico a redondes de 20 graus
		if (collVector.x < 0) {
			Vector3 v1 = c;
			Vector3 v2 = g.transform.position + cRight;
			float ang = Mathf.Abs(Vector3.Angle(collVector, Vector3.left));
			if (ang > 20 || v1.x < v2.x - 0.05f || collDir == GlueWall.Direction.left)
				return false;
		} else {
			Vector3 v1 = c;
			Vector3 v2 = g.transform.position + cLeft;
			float ang = Mathf.Abs(Vector3.Angle(collVector, Vector3.right));
			if (ang > 20 || v1.x > v2.x + 0.05f || collDir == GlueWall.Direction.right)
				return false;
		}
		return true;
	}

	public void PlayAudioIn() {
		if (!audio.enabled)
			return;
		
		audio.loop = false;
		audio.clip = this.audioIn;
		audio.Play();
	}
	
	public void PlayAudioOut() {
		if (!audio.enabled)
			return;
		
		audio.loop = false;
		audio.clip = this.audioOut;
		audio.Play();
	}

	/// <summary>
	/// After this call PlayAudioIn and PlayAudioOut return early, because the source stays
	/// disabled.
	/// </summary>
	public void SilencePlease() {
		audio.enabled = false;
	}

	public void FreeGuy() {
		mGuy = null;
	}

	public bool IsGoodSide(Vector3 c, Vector3 n) {
		return CheckCollisionDirection(gameObject, c, n, mLeftColl, mRightColl, direction);
	}

	void Awake() {
		gameObject.tag = Tags.glueWall;
	}

	void Start() {
		mGuy = null;
		mKeyDown = false;
		
		TakeAudio();
		
		CalculateVectorCollision();
		
		// Start needs an object with the controler tag that carries a ControlerPac. The handler
		// only sets a flag, so the jump itself happens in the physics step.
		GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit +=
			new ControlerPac.DelegScreenHit( delegate()
		                                {
			mKeyDown = true;
		});

		ButtonSound.CheckAudio(gameObject);
	}

	void CalculateVectorCollision() {
		mBoxCollider = (BoxCollider) this.collider;
		// The offsets are 0.4 of the collider's local width and are not scaled by the transform's
		// scale.
		mLeftColl = Vector3.left * mBoxCollider.size.x * 0.4f;
		mRightColl = Vector3.right * mBoxCollider.size.x * 0.4f;
	}

	void TakeAudio() {
		if (audioIn == null)
			audioIn = Resources.Load("glue_wall") as AudioClip;
		
		if (audioOut == null)
			audioOut = Resources.Load("glue_jump") as AudioClip;
		
		gameObject.AddComponent(typeof(AudioSource));
		
		audio.playOnAwake = false;
	}

	void FixedUpdate() {
		if (mGuy != null && mKeyDown) {
			// The stored normal's x becomes a unit sign opposite to itself: a normal x of -1 gives
			// +1, so the guy is pushed along +x at 1.2 times the move speed.
			mCollisionVector.x = ((mCollisionVector.x < 0) ? 1 : -1);
			GameObject go = mGuy;
			go.SendMessage("DisconnectTo",
			               new Vector3(GuyMove.moveSpeed * 1.2f * mCollisionVector.x, GuyJumper.jumpSpeed));
			go.SendMessage("PlayAnimation", Animations.wallJump);
			
			PlayAudioOut();
			
			mGuy = null;
		}
		// The flag is cleared on every physics step, so a tap made while no guy is attached is
		// thrown away.
		mKeyDown = false;
	}

	void OnCollisionEnter(Collision c) {
		// Only one guy can be held at a time; later contacts are ignored until mGuy is cleared.
		if (c.collider.tag == Tags.guy && mGuy == null) {
			mCollisionVector = c.contacts[0].normal;
			mGuy = c.collider.gameObject;
			// DisconnectParent is sent before the side check, so even a rejected contact detaches
			// the guy from his parent.
			mGuy.SendMessage("DisconnectParent");

			// br: detecta se esta do lado certo do box collider
			if (!CheckCollisionDirection(gameObject, c.contacts[0].point, mCollisionVector, mLeftColl, mRightColl, direction)) {
				mGuy = null;
				return;
			}

			// The guy attaches only when his GuyMove is disabled; otherwise he is released
			// straight away.
			if (mGuy.GetComponent<GuyMove>().enabled == false) {
				mGuy.GetComponent<GuyMove>().JoinTo(this.transform, Animations.wall, mCollisionVector.x, 0);
				PlayAudioIn();
			} else {
				mGuy = null;
			}
		}
	}
}
