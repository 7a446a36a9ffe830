/*
 * A box that alternately rests and makes quarter turns about Z, catching the guy on contact and
 * throwing him off when the screen is hit during a rest. Update runs a two-state cycle: a
 * countdown of timeStop seconds, then a turn of exactly 90 degrees at rotateSpeed.
 * OnCollisionEnter attaches the guy, orients him to the nearest face, and hands him to
 * GuyMove.JoinTo and TightenGuy. The ScreenHit event only sets keyDown. FixedUpdate consumes that
 * flag, releases the guy with GetThrowVelocity, and clears the flag every physics step, so a hit
 * made during a turn is dropped.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Rotate Box/Rotate Box")]
[RequireComponent(typeof(BoxCollider),typeof(TightenGuy))]
public class RotateBox : MonoBehaviour
{
	// Public
	public float rotateSpeed = 1200.0f;
	public float timeStop = 3.0f;
	public bool rotating = true;
	public AudioClip audioIn;
	public AudioClip audioOut;
	public float catchRay = 0.6f;

	// Private
	private enum State { stop, rotation }
	private GameObject	guy;
	private State 	state;
	/// <summary>
	/// This holds the position at the previous physics step. FixedUpdate subtracts it to get the
	/// box's own movement, which is added to the throw.
	/// </summary>
	private Vector3 dmove = Vector3.zero;
	private bool	keyDown;
	private float	timeCount;
	private float	rott;
	private GuyMove.GuyWalkDirection lastWalkDir;
	/// <summary>
	/// Counts finished quarter turns. After four, a full turn, the box snaps back to identity
	/// before the next turn starts.
	/// </summary>
	private int rottCount;

	public void PlayAudioIn()
	{
		// Playback is skipped once SilencePlease has disabled the source.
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

	public void SilencePlease()
	{
		audio.enabled = false;
	}

	public void FreeGuy()
	{
		guy = null;
	}
	
	public void PauseGame()
	{
		this.enabled = false;
	}
	
	public void UnPauseGame()
	{
		this.enabled = true;
	}

	public void Awake()
	{
		gameObject.tag = Tags.rotateBox;
	}

	public void Start()
	{
		// The box starts at rest and waits the full timeStop before its first turn.
		timeCount = timeStop;
		rott = 0.0f;
		state = State.stop;
		guy = null;
		keyDown = false;
		// TakeAudio adds the AudioSource that the audio methods play through.
		TakeAudio();
		GameObject controler = GameObject.FindWithTag(Tags.controler);
		// The handler only raises a flag, so the throw itself happens on a physics step in
		// FixedUpdate.
		controler.GetComponent<ControlerPac>().ScreenHit += delegate
		{
			keyDown = true;
		};
		ButtonSound.CheckAudio(gameObject);
	}

	public void FixedUpdate()
	{
		Vector3 dM = transform.position - dmove;
		if(state == State.stop)
		{
			// The guy is only thrown while the box rests; a hit during a turn is cleared below
			// without effect.
			if(guy != null && keyDown)
			{
				guy.SendMessage("DisconnectTo",GetThrowVelocity(dM));
				guy = null;
			}
		}
		dmove = transform.position;
		keyDown = false;
	}

	public void Update()
	{
		switch(state)
		{
			case State.stop:
				if(rotating)
				{
					timeCount -= Time.deltaTime;
					if(timeCount <= 0)
					{
						state = State.rotation;
						rott = 0.0f;
						// rottCount reaches 4 only after a full turn, and the snap to identity is
						// applied as the new turn begins.
						if(rottCount >= 4)
						{
							rottCount = 0;
							transform.rotation = Quaternion.identity;
						}
					}
				}
				break;
				
			case State.rotation:
				float step = rotateSpeed*Time.deltaTime;
				rott += step;
				// Abs lets a negative rotateSpeed count toward 90 in the same way as a positive
				// one.
				if(Mathf.Abs(rott) >= 90.0f)
				{
					rottCount++;
					timeCount = timeStop;
					state = State.stop;
					// Only the part of this step that reaches 90 is applied, so each turn ends
					// exactly on the quarter. For example, rott at 85 with a step of 20 becomes
					// 105, and delta is 20 - 15 = 5 degrees.
					float delta = Mathf.Abs(step) - (Mathf.Abs(rott)-90.0f);
					float signA = rotateSpeed < 0? -1.0f : 1.0f;
					transform.Rotate(0,0,delta*signA);
				}
				else
				{
					transform.Rotate(0,0,step);
				}
				break;
		}
	}

	public void OnCollisionEnter(Collision c)
	{
		if(guy == null && c.collider.tag == Tags.guy)
		{
			guy = c.collider.gameObject;
			guy.SendMessage("DisconnectParent");
			Transform tr = guy.transform;
			// Finds which of the box's four rotated side directions lies closest to the guy's
			// direction from the centre. On ties the earlier test wins, starting with left.
			Vector3 Wdir = (tr.position-transform.position).normalized;
			float Wangle1 = Mathf.Abs(Vector3.Angle(transform.rotation*Vector3.left,Wdir));
			float Wangle2 = Mathf.Abs(Vector3.Angle(transform.rotation*Vector3.right,Wdir));
			float Wangle3 = Mathf.Abs(Vector3.Angle(transform.rotation*Vector3.up,Wdir));
			float Wangle4 = Mathf.Abs(Vector3.Angle(transform.rotation*Vector3.down,Wdir));
			Vector3 Wpos = transform.rotation*Vector3.right;
			if(Wangle1 <= Wangle2 && Wangle1 <= Wangle3 && Wangle1 <= Wangle4)
			{
				Wpos = transform.rotation*Vector3.left;
			}
			else if(Wangle2 <= Wangle1 && Wangle2 <= Wangle3 && Wangle2 <= Wangle4)
			{
				Wpos = transform.rotation*Vector3.right;
			}
			else if(Wangle3 <= Wangle1 && Wangle3 <= Wangle2 && Wangle3 <= Wangle4)
			{
				Wpos = transform.rotation*Vector3.up;
			}
			else if(Wangle4 <= Wangle1 && Wangle4 <= Wangle2 && Wangle4 <= Wangle3)
			{
				Wpos = transform.rotation*Vector3.down;
			}
			// The walking direction is saved so that GetThrowVelocity can restore it after a
			// sideways throw.
			lastWalkDir = guy.GetComponent<GuyMove>().walkDirection;
			// The -90 Z turn maps his up axis onto right, and FromToRotation then turns right onto
			// the face, so his up axis points out of the face he landed on.
			tr.rotation = Quaternion.FromToRotation(Vector3.right,Wpos)*Quaternion.AngleAxis(-90.0f,Vector3.forward);
			// Passes the box's turn speed negated, or zero when the box does not rotate.
			guy.GetComponent<GuyMove>().JoinTo(this.transform,Animations.stuff,0.0f,rotating?-rotateSpeed:0.0f);
			PlayAudioIn();
			CheckGlueDirection();
		}
	}
	
	public void OnCollisionExit(Collision c)
	{
		if(c.collider.tag == Tags.guy)
		{
			PlayAudioOut();
		}
	}
	
	private void TakeAudio()
	{
		if(audioIn == null) audioIn = Resources.Load("glue") as AudioClip;
		if(audioOut == null) audioOut = Resources.Load("glue_jump") as AudioClip;
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
	
	/// <summary>
	/// Sets the guy's velocity directly from his side of the box. A mostly sideways offset
	/// (normalized x beyond 0.7, e.g. offset (1,0.5) gives 0.894) gives a horizontal push of 2.5
	/// times walking speed; anything else gives a straight jump. The box's displacement over the
	/// last step, times 30, is added to the returned value that DisconnectTo receives.
	/// </summary>
	private Vector3 GetThrowVelocity(Vector3 dM)
	{
		Vector3 velocity = (guy.transform.position - transform.position).normalized;
		if(Mathf.Abs(velocity.x) > 0.7f)
		{
			guy.rigidbody.velocity = new Vector3(velocity.x*(GuyMove.moveSpeed*2.5f),0.05f);
		}
		else
		{
			guy.rigidbody.velocity = Vector3.up*GuyJumper.jumpSpeed;
		}
		velocity = guy.rigidbody.velocity;
		if(Mathf.Abs(velocity.x) > 0.0f)
			guy.GetComponent<GuyMove>().WalkDirection((int)lastWalkDir);
		velocity += dM*30;
		return velocity;
	}

	/// <summary>
	/// Decides whether the guy landed away from the middle of the face he touched, and if so asks
	/// TightenGuy to pull him in. His local position, scaled to world size, picks the face. On a
	/// left or right face his height is tested against catchRay; on other faces his horizontal
	/// offset is tested. A value beyond catchRay is reduced to its sign.
	/// </summary>
	private void CheckGlueDirection()
	{
		Vector3 dir = guy.transform.localPosition;
		dir.Scale(transform.lossyScale);
		float v1 = Mathf.Abs(Vector3.Angle(Vector3.left,dir));
		float v2 = Mathf.Abs(Vector3.Angle(Vector3.right,dir));
		float v3 = Mathf.Abs(Vector3.Angle(Vector3.up,dir));
		float v4 = Mathf.Abs(Vector3.Angle(Vector3.down,dir));
		if(v1 <= v2 && v1 <= v3 && v1 <= v4)
		{
			float ay = Mathf.Abs(dir.y);
			if(ay > catchRay)
			{
				// dir becomes a unit axis toward that end of the face. For example, y = -0.8 with
				// catchRay 0.6 gives (0,-1,0), and the negated vector is what TightenGuy receives.
				dir.y /= ay;
				dir.x = 0.0f;
				dir.z = 0.0f;
			}
			else
			{
				dir = Vector3.zero;
			}
		}
		else if(v2 <= v1 && v2 <= v3 && v2 <= v4)
		{
			float ay = Mathf.Abs(dir.y);
			if(ay > catchRay)
			{
				dir.y /= ay;
				dir.x = 0.0f;
				dir.z = 0.0f;
			}
			else
			{
				dir = Vector3.zero;
			}
		}
		else if(v3 <= v1 && v3 <= v2 && v3 <= v4)
		{
			float ax = Mathf.Abs(dir.x);
			if(ax > catchRay)
			{
				dir.x /= ax;
				dir.y = 0.0f;
				dir.z = 0.0f;
			}
			else
			{
				dir = Vector3.zero;
			}
		}
		else if(v4 <= v1 && v4 <= v2 && v4 <= v3)
		{
			float ax = Mathf.Abs(dir.x);
			if(ax > catchRay)
			{
				dir.x /= ax;
				dir.y = 0.0f;
				dir.z = 0.0f;
			}
			else
			{
				dir = Vector3.zero;
			}
		}
		// A position within catchRay of the face's middle leaves dir at zero, and the guy is left
		// where he is.
		if(dir != Vector3.zero)
		{
			GetComponent<TightenGuy>().ComeOn(guy,dir*-1.0f,catchRay);
		}
	}
	
}
