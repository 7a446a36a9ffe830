/*
 * Plays the shot-death tumble. ShotDie moves this initially disabled object to the character and
 * enables it. Start launches it backward, upward and away from the hit direction, and Update spins
 * the child mesh around the body.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Shot Die")]
public class GuyShotDie : MonoBehaviour {
    private GameObject mGuy;
    private Transform mMeshRotation;
    private float mRotationDirection;

    public void ShotDie()
    {
        if(mGuy == null)
        {
            mGuy = GameObject.FindWithTag(Tags.guy);
        }
        transform.position = mGuy.transform.position;
        enabled = true;
    }

    private void Awake()
    {
        tag = Tags.shotDie;
        enabled = false;
    }

    /// <summary>
    /// Runs on the first enable, after ShotDie has found the character.
    /// </summary>
    private void Start()
    {
        float guyDirection = -mGuy.GetComponent<GuyHit>().hitDirection;
        Vector3 vFly = Vector3.right * guyDirection * GuyJumper.jumpSpeed * 0.5f;
        // Spins against the flight: moving left (negative x) gives +1.
        mRotationDirection = ((vFly.x < 0) ? 1f : -1f);

        mMeshRotation = transform.FindChild("Hero");
        rigidbody.velocity = Vector3.back * 5 + Vector3.up * GuyJumper.jumpSpeed * 0.7f + vFly;
        rigidbody.useGravity = true;
    }

    void Update()
    {
        mMeshRotation.RotateAround(transform.position, Vector3.forward, (450 * Time.deltaTime) * mRotationDirection);
    }
}
