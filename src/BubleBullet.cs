/*
 * Drives the guy inside a bubble. Go fixes a normalized direction, caches the rigidbody and
 * remembers the launching zone, and FixedUpdate then forces a constant velocity until a trigger or
 * collision frees the guy. Freeing removes only this component and leaves the GameObject.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Buble Bullet")]
public class BubleBullet : MonoBehaviour
{
	public static readonly float speedMove = 10f;

	private Vector3 mDirectorMove;
	private Rigidbody mGuyBody;
	private GameObject mParentZone;
	private bool mGamePause;

	public void Go(Vector3 direction, GameObject parentZone)
	{
		mDirectorMove = direction.normalized;
		mGuyBody = rigidbody;
		mParentZone = parentZone;

		SendMessage("BubbleUsed");
        SendMessage("WalkDirection", mDirectorMove.x);
	}
	
	public void PauseGame()
	{
		mGamePause = true;
	}
	
	public void UnPauseGame()
	{
		mGamePause = false;
	}

	public void DisconnectAll()
	{
		Destroy(this);
	}

	void OnDrawGizmos()
	{
		SphereCollider coll = GetComponent<SphereCollider>();
		if (coll != null) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position, coll.radius);
		}
	}

	void FixedUpdate()
	{
		if (mGamePause) {
			return;
		}

		// Speed is fixed at 10 whatever the input length, so direction (3,4,0) gives velocity
		// (6,8,0).
		mGuyBody.velocity = mDirectorMove * speedMove;
	}

	void OnTriggerEnter(Collider c)
	{
		string tag = c.tag;

		// Touching the launching zone, invisible ground or a screw keeps the bubble going; an
		// enemy stops it only while active.
		if (mParentZone == c.gameObject ||tag == Tags.invisibleGround ||tag == Tags.screw ) {
			return;
		}
		
		if (tag == Tags.enemy) {
			Enemy enemy = c.gameObject.GetComponent<Enemy>();
			if ( ! enemy.isActive) {
				return;
			}
		}
		FreeGuy(c.gameObject);
	}

	void OnCollisionEnter(Collision coll)
	{
		string tag = coll.collider.tag;

		if (tag == Tags.invisibleGround ||tag == Tags.screw ) {
			return;
		}

		FreeGuy(coll.gameObject);
	}

	private void FreeGuy(GameObject g)
	{
		SendMessage("BubleShotOut", SendMessageOptions.DontRequireReceiver);
		// On glue or slide walls the guy is also set walking along the bubble's horizontal
		// direction.
		if (g.tag == Tags.glueWall || g.tag == Tags.slideWall) {
			GetComponent<GuyMove>().WalkDirection(mDirectorMove.x);
		}
		Destroy(this);
	}
}
