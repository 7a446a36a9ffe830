/*
 * Drives the character's airborne phase: the component is disabled at Awake, and enabling it is
 * what starts a jump or free fall. In static-move mode, OnEnable launches the body and FixedUpdate
 * holds the horizontal speed from the walk direction. Free-fall entry points turn static move off
 * so physics keeps the velocity, and they enable bouncing off walls. OnDisable restores static
 * move for the next jump. Collisions skip surfaces that can catch the character and damp the
 * velocity on side or ceiling hits.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Jumper")]
public class GuyJumper : MonoBehaviour
{
	public static readonly float jumpSpeed = 12f;

	private GuyMove mMoved;

	private Rigidbody mBody;

	private bool mFallPlaying;

	private float mTimeDisableCollision;

	/// <summary>
	/// One-shot flag: it is set only while disabled and cleared by the next OnEnable, so it mutes
	/// exactly one jump animation.
	/// </summary>
	private bool mDontPlayJump;

	private bool mBounceEnvir;

	private bool mStaticMove = true;

	private bool mGamePause;

	public bool bounceEnvir
	{
		set
		{
			mBounceEnvir = value;
		}
	}

	public void Jump()
	{
		mFallPlaying = false;
		enabled = true;
	}

	public void StopMe()
	{
		enabled = false;
	}

	public void NoStaticMove()
	{
		mStaticMove = false;
	}

	public void DontPlayJump()
	{
		if (!enabled)
		{
			mDontPlayJump = true;
		}
	}

	public void PlayJump()
	{
		mDontPlayJump = false;
	}

	public void Disconnect()
	{
		SendMessage("PlayAnimation", Animations.fall);
		ActiveFreeFall(true);
	}

	public void DisconnectJumper()
	{
		SendMessage("PlayAnimation", Animations.fall);
		ActiveFreeFall(false);
	}

	/// <summary>
	/// Attaches a bubble bullet aimed along the zone's local right axis. The character is then
	/// detached and put in free fall, with the fall animation already marked as playing.
	/// </summary>
	public void BubleShotIn(GameObject goZone)
	{
		BubleBullet bubleBullet = gameObject.AddComponent<BubleBullet>();
		bubleBullet.Go(goZone.transform.rotation * Vector3.right, goZone);
		transform.rotation = Quaternion.identity;
		SendMessage("PlayAnimation", Animations.fall);
		SendMessage("BubleRotate", true);
		transform.parent = null;
		rigidbody.drag = GuyMove.drag;
		ActiveFreeFall(true);
		mFallPlaying = true;
	}

	public void BubleShotOut()
	{
		SendMessage("BubleRotate", false);
		if (transform.parent == null)
		{
			mBody.useGravity = true;
			Disconnect();
		}
	}

	public void ActiveFreeFall(bool dontPlayJump)
	{
		if (dontPlayJump)
		{
			DontPlayJump();
		}
		NoStaticMove();
		bounceEnvir = true;
		Jump();
	}

	public void PauseGame()
	{
		mGamePause = true;
	}

	public void UnPauseGame()
	{
		mGamePause = false;
	}

	private void Awake()
	{
		enabled = false;
		mBody = rigidbody;
	}

	private void OnEnable()
	{
		if (mMoved == null)
		{
			mMoved = GetComponent<GuyMove>();
		}
		if (mStaticMove)
		{
			// Launch velocity is walk direction times move speed horizontally and 12 upward; it is
			// skipped for free falls, which keep their current velocity.
			mBody.velocity = new Vector3((int)mMoved.walkDirection * GuyMove.moveSpeed, jumpSpeed);
		}
		if (!mDontPlayJump)
		{
			SendMessage("PlayAnimation", Animations.jump);
			SendMessage("PlayJump");
		}
		mDontPlayJump = false;
	}

	private void OnDisable()
	{
		mStaticMove = true;
	}

	private void FixedUpdate()
	{
		if (mGamePause)
		{
			return;
		}
		Vector3 velocity = mBody.velocity;
		if (mStaticMove)
		{
			velocity.x = (int)mMoved.walkDirection * GuyMove.moveSpeed;
			mBody.velocity = velocity;
		}
		// The fall animation starts once per jump, when vertical speed drops to 0.1 or below;
		// Jump() resets the flag.
		if (!mFallPlaying && velocity.y <= 0.1f)
		{
			mFallPlaying = true;
			SendMessage("PlayAnimation", Animations.fall);
		}
	}

	private void OnCollisionEnter(Collision c)
	{
		// Collisions are ignored while parented or before bouncing is enabled. A glue or slide
		// wall hit on its good side, a spiral, rotate box, invisible ground, an accepted jumper,
		// or a track zone all return without a bounce.
		if (mBounceEnvir && transform.parent == null)
		{
			string tag = c.collider.tag;
			if (tag == Tags.glueWall)
			{
				GlueWall glue = c.gameObject.GetComponent<GlueWall>();
				if (glue.IsGoodSide(c.contacts[0].point, -c.contacts[0].normal))
				{
					return;
				}
			}
			else if (tag == Tags.slideWall)
			{
				SlideWall slide = c.gameObject.GetComponent<SlideWall>();
				if (slide.IsGoodSide(c.contacts[0].point, -c.contacts[0].normal))
				{
					return;
				}
			}
			else if (tag == Tags.spiral || tag == Tags.rotateBox || tag == Tags.invisibleGround)
			{
				return;
			}
			else if (tag == Tags.jumper)
			{
				Jumper jumper = c.gameObject.GetComponent<Jumper>();
				if (jumper.IsJumped(c.contacts[0], -c.contacts[0].normal))
				{
					return;
				}
			}
			else if (tag == Tags.track)
			{
				Track track = c.gameObject.GetComponent<Track>();
				if (track.isTrackZone)
				{
					return;
				}
			}
			CheckCollisionDirection(c);
		}
	}

	private void CheckCollisionDirection(Collision c)
	{
		foreach (ContactPoint contactPoint in c.contacts)
		{
			Vector3 vContact = contactPoint.point - transform.position;
			Vector3 vDown = c.gameObject.transform.rotation * Vector3.down;
			// A contact within 50 degrees of the other object's local down direction, measured
			// from the character, counts as a landing and cancels the bounce.
			float angle = Vector3.Angle(vDown, vContact);
			if (angle <= 50f)
			{
				return;
			}
		}
		Vector3 velocity = mBody.velocity;
		Vector3 relativeVelocity = c.relativeVelocity;
		// When horizontal speed is at most 1, the collision's relative x velocity is used instead,
		// and the result is damped by 0.85. For example, a velocity of (0.5, -3) with a relative x
		// of 4 becomes (3.4, -2.55).
		if (Mathf.Abs(velocity.x) <= 1f)
		{
			velocity.x = relativeVelocity.x;
		}
		mBody.velocity = velocity * 0.85f;
	}
}
