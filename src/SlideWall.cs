/*
 * A wall the guy sticks to and slides down, leaving with a wall jump when the screen is hit.
 * OnCollisionEnter attaches him and records the contact normal. FixedUpdate then sets his fall
 * speed on every physics step. If the ScreenHit flag was raised since the last step, it throws him
 * horizontally against the sign of the normal's x and plays the wall-jump animation. IsGoodSide
 * passes GlueWall the contact and reference points on either side of centre.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Slide Wall")]
[RequireComponent(typeof(BoxCollider))]
public class SlideWall : MonoBehaviour
{
	// Public
	public static readonly float slideSpeed = 1.5f;
	public AudioClip audioIn;
	public AudioClip audioOut;

	// Private
	private GameObject mGuy;
	private bool mKeyDown;
	private Vector3 mCollisionVector;
	private BoxCollider mBoxCollider;
	private Vector3 mLeftColl;
	private Vector3 mRightColl;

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

	public void SilencePlease()
	{
		audio.enabled = false;
	}

	public void FreeGuy()
	{
		mGuy = null;
	}
	
	public bool IsGoodSide(Vector3 c,Vector3 n)
	{
		return GlueWall.CheckCollisionDirection(this.gameObject,c,mCollisionVector,mLeftColl,mRightColl,GlueWall.Direction.both);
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
		gameObject.tag = Tags.slideWall;
	}
	
	// Use this for initialization
	void Start ()
	{
		mGuy = null;
		mKeyDown = false;
		TakeAudio();
		CalculateVectorCollision();
		GameObject controler = GameObject.FindWithTag(Tags.controler);
		controler.GetComponent<ControlerPac>().ScreenHit += delegate
		{
			mKeyDown = true;
		};
		ButtonSound.CheckAudio(gameObject);
	}

	private void TakeAudio()
	{
		if(audioIn == null) audioIn = Resources.Load("glue_wall") as AudioClip;
		if(audioOut == null) audioOut = Resources.Load("glue_jump") as AudioClip;
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}

	private void CalculateVectorCollision()
	{
		// mLeftColl and mRightColl lie at 40% of the box width on either side of centre, for
		// example 0.8 left and right for a width of 2.
		mBoxCollider = (BoxCollider)collider;
		mLeftColl = Vector3.left*mBoxCollider.size.x*0.4f;
		mRightColl = Vector3.right*mBoxCollider.size.x*0.4f;
	}
	
	void FixedUpdate()
	{
		if(mGuy != null)
		{
			// His velocity is overwritten on every step, so he slides at a steady 1.5 units per
			// second whatever gravity does.
			mGuy.rigidbody.velocity = Vector3.down*slideSpeed;
			if(mKeyDown)
			{
				// The normal's x is reduced to its sign so the jump has full strength on either
				// side. For example, a normal x of 0.9 gives a horizontal speed of -1.2 times
				// walking speed.
				mCollisionVector.x = mCollisionVector.x < 0.0f? -1.0f : 1.0f;
				GameObject g = mGuy;
				g.SendMessage("DisconnectTo",new Vector3(GuyMove.moveSpeed*1.2f*(mCollisionVector.x*-1.0f),GuyJumper.jumpSpeed));
				g.SendMessage("PlayAnimation",Animations.wallJump);
				PlayAudioOut();
				mGuy = null;
			}
		}
		mKeyDown = false;
	}

	void OnCollisionEnter(Collision c)
	{
		if(mGuy == null && c.collider.tag == Tags.guy)
		{
			// A guy parented to anything other than a slide wall is ignored; one parented to a
			// slide wall is detached first.
			if(c.gameObject.transform.parent != null)
			{
				Transform parent = c.gameObject.transform.parent;
				if(parent.tag == Tags.slideWall)
				{
					c.gameObject.SendMessage("DisconnectParent");
				}
				else
				{
					return;
				}
			}
			// Get contact
			mCollisionVector = c.contacts[0].normal;
			mGuy = c.collider.gameObject;
			// Remove parent
			mGuy.SendMessage("DisconnectParent");
			mGuy.GetComponent<GuyMove>().JoinTo(this.transform,Animations.wall,mCollisionVector.x,0.0f);
			// Play
			PlayAudioIn();
		}
	}

	void OnCollisionExit(Collision c)
	{
		if(mGuy == c.gameObject)
		{
			PlayAudioOut();
			// Leaving contact without a jump pushes him off at walking speed: to the right when
			// the normal's x is negative, to the left otherwise.
			mGuy.SendMessage("DisconnectTo",(mCollisionVector.x<0.0f? Vector3.right:Vector3.left)*GuyMove.moveSpeed);
		}
	}
}
