/*
 * A collectible that homes in on the guy once he comes within distance, and counts itself when he
 * touches it. Static counters shared by all instances track pickups taken and pickups placed.
 * Clear copies both into buffer values and resets them. After a scene loads, the first
 * OnLevelWasLoaded to run does this once, keeping this scene's total. A pickup plays the guy's
 * collect sound, spawns a copy of a shared particle system and destroys its own object.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Screw")]
[RequireComponent(typeof(BoxCollider),typeof(Rigidbody))]
public class Screw : MonoBehaviour
{
	// Public
	public static readonly float speed = -10.5f;
	public static readonly float distance = 1.5f;

	// Private
	private static int mScrewCount = 0;
	public static int screwCount{get{return mScrewCount;}}

	private static int mScrewAllScene = 0;
	public static int screwAllScene{get{return mScrewAllScene;}}

	private static int mBuffScrewAllCount = 0;
	public static int buffScrewAll{get{return mBuffScrewAllCount;}}

	private static int mBuffScrewCount = 0;
	public static int buffScrewCount{get{return mBuffScrewCount;}}

	private static bool mLevelCleared = false;

	private GameObject guy;
	private Transform guyTransform;
	private bool goGuy;
	/// <summary>
	/// Shared by all instances; it is set by each Start that finds the tagged object.
	/// </summary>
	private static ParticleSystem mDoing;

	public static void Clear()
	{
		// The buffered copies keep the finished level's counts readable after the live counters
		// are reset.
		mBuffScrewCount = mScrewCount;
		mBuffScrewAllCount = mScrewAllScene;
		mScrewCount = 0;
		mScrewAllScene = 0;
	}

	public void StopMove()
	{
		this.enabled = false;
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
		gameObject.tag = Tags.screw;
		mScrewAllScene++;
		// This re-arms the one-time reset in OnLevelWasLoaded for the new scene.
		mLevelCleared = false;
	}

	public void OnLevelWasLoaded(int level)
	{
		// Application.loadedLevel is the level just loaded, so this condition always holds.
		// Every pickup gets this after all of the scene's have counted themselves in Awake: the
		// first one clears the last level's counts, once, and keeps this scene's total.
		if(level == Application.loadedLevel && !mLevelCleared)
		{
			int sceneCount = FindObjectsOfType(typeof(Screw)).Length;
			// This scene's pickups are removed before Clear so the buffered total holds only the
			// earlier level's. For example, 5 left over plus 8 new gives 13; minus 8 leaves 5 to
			// buffer.
			mScrewAllScene -= sceneCount;
			Clear();
			mScrewAllScene = sceneCount;
			mLevelCleared = true;
		}
	}

	public void Start()
	{
		guy = GameObject.FindWithTag(Tags.guy);
		guyTransform = guy.transform;
		goGuy = false;
		GameObject particleGuyScrew = GameObject.FindWithTag("ParticleGuyScrew");
		if(particleGuyScrew != null)
		{
			mDoing = particleGuyScrew.GetComponent<ParticleSystem>();
		}
	}

	public void Update()
	{
		Vector3 dir = transform.position - guyTransform.position;
		// Once the pickup comes within range it keeps homing, since goGuy is not cleared again
		// after Start.
		if(!goGuy)
		{
			float mag = dir.magnitude;
			if(mag < distance)
			{
				goGuy = true;
			}
		}
		else
		{
			rigidbody.velocity = dir.normalized*speed;
		}
	}

	public void OnTriggerEnter(Collider c)
	{
		// Touches are ignored while the component is disabled by pause or StopMove, and while the
		// guy is inactive.
		if(!enabled || !guy.active) return;
		if(c.tag == Tags.guy)
		{
			mScrewCount++;
			guy.SendMessage("PlayCollect");
			if(mDoing != null)
			{
				ParticleSystem particle = (ParticleSystem)Instantiate(mDoing,transform.position,Quaternion.identity);
				if(particle != null)
				{
					particle.Play();
					Destroy(particle.gameObject,2.0f);
				}
			}
			Destroy(gameObject);
		}
	}

}
