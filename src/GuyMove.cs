/*
 * Drives the character's ground walk. While enabled, FixedUpdate pushes the rigidbody sideways at
 * a fixed speed in walkDirection, turns it round once it has been blocked for about 0.1 s, and
 * hands over to falling or jumping by disabling itself, so enabled doubles as the walking/airborne
 * state. OnEnable is the landing step: it resets drag, facing and the run animation and spawns a
 * landing particle. Collision callbacks sort contacts into walls, floors and stopping surfaces,
 * and the Join/Disconnect methods attach the body to a parent transform or release it, working
 * through GuyJumper and GuyAnim.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Move")]
public class GuyMove : MonoBehaviour {
    /// <summary>
    /// Values are the sign of the horizontal velocity; FixedUpdate multiplies the int value by the
    /// speed, so left gives -3.7 and right +3.7 units per second.
    /// </summary>
    public enum GuyWalkDirection
    {
        left = -1,
        right = 1
    }

    static public readonly float moveSpeed = 3.7f;
    static public readonly float drag = 0.5f;
    /// <summary>
    /// Set by the controller's ScreenHit event and cleared at the end of every FixedUpdate, whether
    /// or not a jump happened.
    /// </summary>
    private bool  mKeyDown;
    public GuyWalkDirection walkDirection = GuyWalkDirection.left;
    private Rigidbody mBody;
    private bool mLockAndSloow;
    private GameObject mDoingFallGroundParticle;
    /// <summary>
    /// Floor currently stood on; null starts the fall countdown in FixedUpdate, while FindWalkFlor
    /// stores this object itself when nothing is below, which keeps it non-null.
    /// </summary>
    private GameObject mWalkFlor;
    /// <summary>
    /// Set just before the component disables itself so the next OnEnable keeps the current facing
    /// instead of taking it from the landing velocity.
    /// </summary>
    private bool mDontChangeDirectionWalk;
    private float mStopMoveCounter;
    private bool mGamePause;
    private Vector3 mBuffVelocity;
    /// <summary>
    /// Speed multiplier: 1 normally, 0.4 while jelly-slowed, giving 3.7 * 0.4 = 1.48 units per
    /// second.
    /// </summary>
    private float mSlowMove = 1f;
    readonly private float waitTime = 0.05f;
    /// <summary>
    /// Loaded with waitTime by OnCollisionExit and counted down by FixedUpdate while no floor is
    /// known.
    /// </summary>
    private float waitForFall;

    public void Move()
    {
        enabled = true;
    }

    public void StopMe() {
        enabled = false;
    }

    /// <summary>
    /// Zero keeps the current facing, and a parent tagged glue wall or slide wall blocks any change
    /// while attached to it.
    /// </summary>
    public void WalkDirection(float oxDirection)
    {
        if (oxDirection == 0f) {
            return;
        }

		Transform parent = transform.parent;
		if(parent != null)
		{
			if(parent.tag == Tags.glueWall || parent.tag == Tags.slideWall)
			{
				return;
			}
		}

        // For example -2.5 gives left (-1) and 0.3 gives right (1).
        walkDirection = (GuyWalkDirection)((oxDirection < 0) ? -1 : 1);
        SendMessage("AnimationDirection", walkDirection);
    }

    /// <summary>
    /// Slows walking to 40% and, through mLockAndSloow, blocks jumping until JellySlowOff.
    /// </summary>
    public void JellySlowOn()
    {
        mLockAndSloow = true;
        mSlowMove = 0.4f;
        SendMessage("SlowAnimation");
    }

    public void JellySlowOff()
    {
        mLockAndSloow = false;
        mSlowMove = 1f;
        SendMessage("UnslowAnimation");
    }

    /// <summary>
    /// Makes the character a passenger: velocity is zeroed and gravity turned off so the parent
    /// carries it, then the given animation and facing are applied.
    /// </summary>
    public void JoinTo(Transform pParent, string pAnimation, float pAnimationDirection, float pWalkDirection)
    {
        SendMessage("StopMe");
        mBody.velocity = Vector3.zero;
        mBody.useGravity = false;
        transform.parent = pParent;
        GuyAnim gAnim = GetComponent<GuyAnim>();
        gAnim.PlayAnimation(pAnimation);
        gAnim.AnimationDirection(pAnimationDirection);
        WalkDirection(pWalkDirection);
    }

    public void DisconnectAll()
    {
        SendMessage("StopMe");
        GetComponent<GuyJumper>().Disconnect();
        DisconnectParent();
    }

    /// <summary>
    /// Leaves the walker disabled so the body flies under gravity until a floor contact re-enables
    /// it.
    /// </summary>
    public void DisconnectTo(Vector3 newSpeed)
    {
        SendMessage("StopMe");
        mBody.velocity = newSpeed;
        mBody.useGravity = true;
        enabled = false;
        GetComponent<GuyJumper>().Disconnect();
        DisconnectParent();
        WalkDirection(newSpeed.x);
    }

    public void DisconnectToJumper(Vector3 newSpeed)
    {
        SendMessage("StopMe");
        mBody.velocity = newSpeed;
        mBody.useGravity = true;
        enabled = false;
        GetComponent<GuyJumper>().DisconnectJumper();
        DisconnectParent();
        WalkDirection(newSpeed.x);
    }

    /// <summary>
    /// Unlike the other disconnects, this starts a jump straight away, with GuyJumper's free fall
    /// turned off first.
    /// </summary>
    public void DisconnectToJump(Vector3 newSpeed)
    {
        SendMessage("StopMe");
        mBody.velocity = newSpeed;
        mBody.useGravity = true;
        DisconnectParent();
        WalkDirection(newSpeed.x);
        GuyJumper gJumper = GetComponent<GuyJumper>();
        gJumper.ActiveFreeFall(false);
        gJumper.Jump();
    }

    /// <summary>
    /// Notifies the parent like DisconnectParent but keeps the parent link and only turns gravity
    /// off.
    /// </summary>
    public void BubbleUsed()
    {
        if (transform.parent != null)
        {
            transform.parent.SendMessage("FreeGuy", SendMessageOptions.DontRequireReceiver);
        }
        rigidbody.useGravity = false;
    }

    /// <summary>
    /// FreeGuy goes out before the link is cleared, while the parent is still known; a parent
    /// without that handler is ignored.
    /// </summary>
    public void DisconnectParent()
    {
        if (transform.parent != null)
        {
            transform.parent.SendMessage("FreeGuy", SendMessageOptions.DontRequireReceiver);
        }

        transform.parent = null;
    }

    public void FindWalkFlor()
    {
        enabled = true;
        RaycastHit hit;
        Physics.Raycast(transform.position, Vector3.down, out hit, 0.1f);
        if(hit.collider != null)
        {
            mWalkFlor = hit.collider.gameObject;
        }
        else
        {
            mWalkFlor = this.gameObject;
        }
    }

    public void PauseGame()
    {
        mGamePause = true;
        mBuffVelocity = rigidbody.velocity;
        rigidbody.Sleep();
    }

    public void UnPauseGame()
    {
        mGamePause = false;
        rigidbody.WakeUp();
        rigidbody.velocity = mBuffVelocity;
    }

    /// <summary>
    /// If no ground lies within 0.5 units, mWalkFlor stays null and, with waitForFall starting at
    /// zero, the first FixedUpdate switches to falling.
    /// </summary>
    private void Awake ()
    {
        enabled = true;
        mKeyDown = false;
        mBody = rigidbody;
        RaycastHit hit;
        if(Physics.Raycast(transform.position, Vector3.down, out hit, 0.5f))
        {
            mWalkFlor = hit.collider.gameObject;
        }
	}

	private void Start ()
    {
        // A screen hit only raises a flag; the jump itself is decided in FixedUpdate, where the
        // jelly lock is checked.
        GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit += delegate 
        { 
            mKeyDown = true;
        };
        WalkDirection((float)walkDirection);
        mDoingFallGroundParticle = GameObject.FindWithTag("ParticleGuyFall");
    }

    private void OnEnable ()
    {
        mBody.drag = GuyMove.drag;
        mKeyDown = false;

        // After a jump or fall the kept facing is used; otherwise the landing velocity's sign
        // picks it.
        if (!mDontChangeDirectionWalk)
        {
            WalkDirection(mBody.velocity.x);
        }
        mDontChangeDirectionWalk = false;

        SendMessage("PlayAnimation", Animations.run);
        GetComponent<GuyJumper>().bounceEnvir = false;

        //Doing Fall objects
        if(mDoingFallGroundParticle != null)
        {
            // The copy is placed half a unit below, each child particle system started, and the
            // copy destroyed after one second.
            GameObject fallParticle = (GameObject)Instantiate(mDoingFallGroundParticle, transform.position + Vector3.down * 0.5f, Quaternion.identity);
            foreach(Transform childs in fallParticle.transform)
            {
                childs.GetComponent<ParticleSystem>().Play();
            }
            Object.Destroy(fallParticle, 1f);
        }
    }

    private void FixedUpdate ()
    {
        if(mGamePause)
        {
            return;
        }

        Vector3 vel = mBody.velocity;

        // Exactly zero sideways velocity means the previous step's push was blocked.
        float currentWalls = mBody.velocity.x;
        if (currentWalls == 0)
        {
            mStopMoveCounter += Time.deltaTime;
            // For example five 0.02 s steps blocked reach 0.1 and turn the walker round.
            if (mStopMoveCounter >= 0.1)
            {
                WalkDirection(-(int)walkDirection);
            }
        }
        else
        {
            mStopMoveCounter = 0;
        }

        // Only x is overwritten, so gravity keeps acting on y.
        vel.x = (int)walkDirection * (moveSpeed * mSlowMove);

        mBody.velocity = vel;


        // When the grace countdown ends, walking stops and the fall animation plays, with
        // GuyJumper set to bounce off the environment.
        if(mWalkFlor == null)
        {
            if (waitForFall <= 0f)
            {
                enabled = false;
                mWalkFlor = null;
                mDontChangeDirectionWalk = true;
                SendMessage("PlayAnimation", Animations.fall);
                GetComponent<GuyJumper>().bounceEnvir = true;
            }
            else
            {
                waitForFall -= Time.deltaTime;
            }
        }

        if(mKeyDown && !mLockAndSloow)
        {
            mWalkFlor = null;
            enabled = false;
            mDontChangeDirectionWalk = true;
            SendMessage("Jump");
        }
        mKeyDown = false;
	}

    /// <summary>
    /// Blockers stop walking, glue walls only on their good side, and jumpers either launch or are
    /// checked against world down; other objects are checked per contact against their own rotated
    /// down.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        string tag = c.collider.tag;

        if (tag == Tags.enemy || tag == Tags.spiral || tag == Tags.rotateBox)
        {
            SendMessage("StopMe");
            return;
        }

        if (tag == Tags.slideWall)
        {
            SendMessage("StopMe");
            return;
        }

        if (tag == Tags.glueWall)
        {
            GlueWall glue = c.gameObject.GetComponent<GlueWall>();
            if(glue.IsGoodSide(c.contacts[0].point, -c.contacts[0].normal) == true)
            {
                SendMessage("StopMe");
                return;
            }
        }
        else if(tag == Tags.jumper)
        {
            Jumper jumper = c.gameObject.GetComponent<Jumper>();
            // An accepted hit is handled by Jumper, which launches the character through
            // DisconnectToJumper.
            if(jumper.IsJumped(c.contacts[0], -c.contacts[0].normal))
            {
                return;
            }

            CheckDirectionCollision(c, c.contacts[0], Vector3.down);
            return;
        }
        else if(tag == Tags.track)
        {
            Track track = c.gameObject.GetComponent<Track>();
            if(track.isTrackZone)
            {
                SendMessage("StopMe");
                return;
            }
        }

        // Stops at the first contact that turned the walker or landed it.
        foreach(ContactPoint contPoint in c.contacts)
        {
            if (CheckDirectionCollision(c, contPoint, c.gameObject.transform.rotation * Vector3.down))
            {
                break;
            }
        }
    }

    /// <summary>
    /// On leaving the floor, looks 0.2 units below the first contact for another floor; with none
    /// found, or no contact point at all, the fall grace countdown starts.
    /// </summary>
    void OnCollisionExit(Collision c)
    {
        if(c.gameObject == mWalkFlor)
        {
            GameObject buffFlor = mWalkFlor;
            mWalkFlor = null;

            if (c.contacts.Length == 0)
            {
                waitForFall = waitTime;
                return;
            }

            //Wait for ground
            RaycastHit hit;
            if (Physics.Raycast(c.contacts[0].point, Vector3.down, out hit, 0.2f))
            {
                // Slide walls and the floor just left are not taken as the new floor.
                if (hit.collider.gameObject.tag != Tags.slideWall && hit.collider.gameObject != buffFlor)
                {
                    mWalkFlor = hit.collider.gameObject;
                }
            }

            if(mWalkFlor == null)
            {
                waitForFall = waitTime;
            }
        }
    }

    /// <summary>
    /// Returns true when the contact was a wall hit or a landing. The angle between vDown and the
    /// direction to the contact decides: 50 to 135 degrees is a wall, below 50 is underfoot, and
    /// above 135 is ignored; at exactly 50 the wall case wins.
    /// </summary>
    private bool CheckDirectionCollision(Collision c, ContactPoint cp, Vector3 vDown)
    {

        Vector3 vContact = cp.point - transform.position;
        float vectorAngle = Vector3.Angle(vDown, vContact);

        if (vectorAngle >= 50 && vectorAngle <= 135)
        {
            WalkDirection(cp.normal.x);
            if(!enabled)
            {
                SendMessage("PlayWallHit");
            }

            if (enabled)
            {
                //Bouncing from wall
                Vector3 vel = mBody.velocity;
                // While walking, a wall hit forces vertical speed downward at twice its size, e.g.
                // 1.5 becomes -3.
                vel.y = Mathf.Abs(vel.y) * -2f;
                mBody.velocity = vel;
            }

            return true;
        }

        if (vectorAngle <= 50)
        {
            // An underfoot contact always becomes the floor; only when airborne does it land, by
            // stopping GuyJumper and re-enabling walking.
            mWalkFlor = c.gameObject;

            if (!enabled)
            {
                GetComponent<GuyJumper>().StopMe();
                enabled = true;
                SendMessage("PlayFall");
                return true;
            }
        }

        return false;
    }
}
