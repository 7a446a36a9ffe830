/*
 * Carries the guy with a platform. He is parented to it when he touches it and unparented when
 * contact ends or FreeGuy is called. The first child tagged as a track direction decides whether
 * he may board.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Moving Plat")]
[RequireComponent(typeof(BoxCollider))]
public class MovingPlat : MonoBehaviour
{
	private GameObject mGuy;
	private TrackDirection mTrack;

	// Use this for initialization
	void Start ()
	{
		mGuy = null;
		foreach(Transform t in transform)
		{
			if(t.tag == Tags.trackDirection)
			{
				mTrack = t.gameObject.GetComponent<TrackDirection>();
				break;
			}
		}
	}

	void OnCollisionEnter (Collision c)
	{
		// Boarding needs a free slot, the guy's tag and the track reporting him on it. Start must
		// have found a track-direction child, since mTrack is read here.
		if(mGuy == null && c.collider.tag == Tags.guy && mTrack.guyIsOnTrack)
		{
			mGuy = c.gameObject;
			mGuy.transform.parent = this.transform;
		}
	}

	void OnCollisionExit (Collision c)
	{
		if(mGuy != null && mGuy == c.gameObject)
		{
			mGuy.transform.parent = null;
			mGuy = null;
		}
	}

	public void FreeGuy()
	{
		if(mGuy != null)
		{
			// He is only detached if nothing else has reparented him in the meantime.
			if(mGuy.transform.parent == this.transform)
				mGuy.transform.parent = null;
			mGuy = null;
		}
	}

	void Awake()
	{
		gameObject.tag = Tags.movingPlat;
	}
	
}
