/*
 * A bubble zone. When the guy enters the trigger, it captures him with the bubble animation, plays
 * the catch sound and a particle effect, and on every physics step pulls him toward its centre
 * with raised drag. A clickable zone releases him on a ScreenHit tap; a non-clickable zone
 * releases him once the halt timer drops below zero. A release sends BubleShotIn with this object,
 * clears mGuy, plays the shoot sound and starts the children's animations.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[AddComponentMenu("Scripts/Go zone/Go zone")]
public class GoZone : MonoBehaviour {
	/// <summary>
	/// This is a minimum for the guy's drag while he is held; nothing here lowers the drag again.
	/// </summary>
	public static readonly float dragMove = 6;
	public static readonly float speedMove = 2f;
	public static readonly float haltAllTime = 0.55f;
	
	public bool clickable;
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	bool mKeyDown;
	GameObject mGuy;
	float mTimeHaltGuy;
	ParticleSystem mDoing;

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
	
	void Awake() {
		gameObject.tag = Tags.unsigned;
	}
	
	void Start() {
		mGuy = null;
		mTimeHaltGuy = 0;
		mDoing = GetDoingParticle();
		
		TakeAudio();
		
		if (clickable) {
			GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit +=
				new ControlerPac.DelegScreenHit( delegate()
			                                {
				mKeyDown = true;
			});
		}

		ButtonSound.CheckAudio(gameObject);
	}

	void TakeAudio() {
		if (audioIn == null)
			audioIn = Resources.Load("bubble_catch") as AudioClip;
		
		if (audioOut == null)
			audioOut = Resources.Load("bubble_shoot") as AudioClip;
		
		gameObject.AddComponent(typeof(AudioSource));
		
		audio.playOnAwake = false;
	}

	/// <summary>
	/// The green shooter effect is used for clickable zones and the red one otherwise, both found
	/// by tag; the result is null if no such object exists.
	/// </summary>
	ParticleSystem GetDoingParticle() {
		if (clickable) {
			GameObject go = GameObject.FindWithTag("ShooterGreen");
			if (go != null)
				return go.GetComponent<ParticleSystem>();
		} else {
			GameObject go = GameObject.FindWithTag("ShooterRed");
			if (go != null)
				return go.GetComponent<ParticleSystem>();
		}
		return null;
	}
	
	void FixedUpdate() {
		if (mGuy != null) {
			// The pull is the offset to the centre with z zeroed, applied as a velocity change
			// scaled by 2: a guy 0.5 units to the left gains 1 unit per second toward the right on
			// each step.
			Vector3 v = this.transform.position - mGuy.transform.position;
			v.z = 0;
			if (mTimeHaltGuy > 0)
				mTimeHaltGuy -= Time.deltaTime;
			Rigidbody r = mGuy.rigidbody;
			if (r.drag < dragMove)
				r.drag = dragMove;
			r.AddForce(v * speedMove, ForceMode.VelocityChange);
			
			if (clickable) {
				if (mKeyDown)
					ThrowBullet();
			} else {
				if (mTimeHaltGuy < 0)
					ThrowBullet();
			}
		}
		// The tap flag lasts only one physics step.
		mKeyDown = false;
	}

	void OnTriggerEnter(Collider c) {
		if (c.tag == Tags.guy && mGuy == null) {
			mGuy = c.gameObject;
			mTimeHaltGuy = haltAllTime;
			mGuy.SendMessage("BubleShotOut");
			mGuy.SendMessage("DisconnectParent");
			// The last argument is the x component of the zone's rotated right axis.
			mGuy.GetComponent<GuyMove>().JoinTo(this.transform, Animations.bubble, 0, (this.transform.rotation * Vector3.right).x);

			PlayAudioIn();
			PlayDoing();
		}
	}

	void ThrowBullet() {
		if (mGuy == null)
			return;
		mGuy.SendMessage("BubleShotIn", this.gameObject);
		mGuy = null;

		PlayAudioOut();

		PlayChildrenAnimation();
	}

	void PlayDoing() {
		if (mDoing == null)
			return;

		// The clone is placed 0.2 units along negative z and destroyed after 2 seconds.
		ParticleSystem p2d = Instantiate(mDoing, this.transform.position + Vector3.back * 0.2f, Quaternion.identity) as ParticleSystem;
		p2d.Play();
		Destroy(p2d.gameObject, 2);
	}

	void PlayChildrenAnimation() {
		foreach (Transform child in transform) {
			if (child.animation)
				child.animation.Play();
		}
	}
}
