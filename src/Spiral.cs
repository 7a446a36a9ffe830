/*
 * A spinning sphere that catches the guy on contact and flings him off when the screen is hit.
 * Start clamps rotationSpeed to -1..1 and turns it into a spin rate between speedMin and speedMax
 * degrees per second. Update spins the object at that rate unless activeRotate is off. FixedUpdate
 * consumes the ScreenHit flag and throws the guy outward from the centre, with a sideways push in
 * the spin direction. A short mWaitLittle delay then keeps contacts from catching him again right
 * away.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Spiral")]
[RequireComponent(typeof(SphereCollider))]
public class Spiral : MonoBehaviour
{
	public bool activeRotate = true;
	// Public
	public static readonly float speedMax = 320.0f;
	public static readonly float speedMin = 100.0f;
	public static readonly float jump = 2.5f;
	public static readonly float rotationDrag = 0.06f;
	public float rotationSpeed = 0.0f;
	public AudioClip audioIn;
	public AudioClip audioOut;

	// Private
	private GameObject mGuy;
	private Transform mGuyTransform;
	private Vector3 mRadiusPosition;
	private float mRotSpeed;
	private float mWaitLittle;
	private bool mKeyDown;

	public void FreeGuy()
	{
		mGuy = null;
		mGuyTransform = null;
	}

	public void SilencePlease()
	{
		audio.enabled = false;
	}
	
	public void PlayAudioIn()
	{
		if(!audio.enabled) return;
		audio.loop = false;
		audio.clip = audioIn;
		audio.Play();
	}
	
	public void PlayAudioOut()
	{
		if(!audio.enabled) return;
		audio.loop = false;
		audio.clip = audioOut;
		audio.Play();
	}

	public void PauseGame()
	{
		this.enabled = false;
	}
	
	public void UnPauseGame()
	{
		this.enabled = true;
	}

	void Awake()
	{
		gameObject.tag = Tags.spiral;
	}
	
	void Start()
	{
		mGuy = null;
		mGuyTransform = null;
		mWaitLittle = 0.0f;
		mKeyDown = false;
		TakeAudio();
		mRotSpeed = CalculateRotationSpeed();
		GameObject controler = GameObject.FindWithTag(Tags.controler);
		controler.GetComponent<ControlerPac>().ScreenHit += delegate
		{
			mKeyDown = true;
		};
		ButtonSound.CheckAudio(gameObject);
	}

	private void TakeAudio()
	{
		if(audioIn == null) audioIn = Resources.Load("glue") as AudioClip;
		if(audioOut == null) audioOut = Resources.Load("glue_jump") as AudioClip;
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}

	/// <summary>
	/// For example, a rotationSpeed of -0.5 adds 220*0.5 = 110 to 100, giving -210 degrees per
	/// second. A value of 0 gives speedMin, 100, turning in the positive direction.
	/// </summary>
	private float CalculateRotationSpeed()
	{
		if(rotationSpeed > +1.0f) rotationSpeed = +1.0f;
		else if(rotationSpeed < -1.0f) rotationSpeed = -1.0f;
		float v = Mathf.Abs(rotationSpeed);
		float cantidad = (speedMax-speedMin) * v;
		// This avoids dividing by zero when rotationSpeed is zero.
		float sign = (rotationSpeed != 0.0f)? rotationSpeed/v : 1.0f;
		return (speedMin+cantidad)*sign;
	}
	
	void FixedUpdate()
	{
		if(mGuy != null && mKeyDown)
		{
			Vector3 throwV = (mGuyTransform.position - transform.position).normalized;
			// The outward throw is 1.15 times jump speed, before the 0.75 scale applied when it is
			// sent.
			throwV *= GuyJumper.jumpSpeed*1.15f;
							
			// Give a little rotation on propulse
			// Calculate the normal radius with 90 grate rotation
			Vector3 normalR = Quaternion.Euler(0.0f,0.0f,90.0f*(mRotSpeed<0?-1:1)) * throwV.normalized;
			// Make a proportional vector
			normalR *= Mathf.Abs(mRotSpeed)*rotationDrag;

			if(!activeRotate)
				normalR = Vector3.zero;

			GameObject g = mGuy;
			// The whole sum is scaled by 0.75, so the outward part ends at about 0.86 times jump
			// speed.
			g.SendMessage("DisconnectTo",(throwV+normalR)*0.75f);
			g.SendMessage("PlayAnimation",Animations.stuffJump);
			g.SendMessage("ShowStreak",SendMessageOptions.DontRequireReceiver);
			mGuy = null;
			// OnCollisionEnter ignores contacts until Update has counted this value down to zero.
			mWaitLittle = 0.01f;
		}
		mKeyDown = false;
	}

	void Update()
	{
		if(mWaitLittle > 0.0f) mWaitLittle -= Time.deltaTime;

		if(!activeRotate)
			return;

		float step = mRotSpeed*Time.deltaTime;
		transform.Rotate(0,0,step);
	}
	
	void OnCollisionEnter(Collision c)
	{
		if(mWaitLittle > 0.0f) return;
		if(mGuy == null && c.collider.tag == Tags.guy)
		{
			mGuy = c.collider.gameObject;
			mGuyTransform = mGuy.transform;
			mGuy.SendMessage("DisconnectParent");
			mRadiusPosition = (mGuyTransform.position-transform.position).normalized;
			// The guy is turned so his up axis points away from the centre. His right axis is
			// aligned with the radius, then he is rotated -90 degrees about his own Z.
			mGuyTransform.rotation = Quaternion.FromToRotation(Vector3.right,mRadiusPosition);
			mGuyTransform.Rotate(0,0,-90.0f);
			// This passes the clamped -1..1 rotationSpeed, negated, not the degrees-per-second
			// rate held in mRotSpeed.
			mGuy.GetComponent<GuyMove>().JoinTo(this.transform,Animations.stuff,0.0f,-rotationSpeed);
			PlayAudioIn();
		}
	}
	
	void OnCollisionExit(Collision c)
	{
		if(c.collider.tag == Tags.guy)
		{
			PlayAudioOut();
		}
	}
}
