/*
 * Makes a box a one-way platform for the character: it is a trigger by default and turns solid
 * once the sphere's bottom is at least one scaled box height above the box centre. It turns back
 * into a trigger when the sphere is wholly that far below and falling faster than it moves
 * sideways, and it stays a trigger while the character has a parent.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Scripts/Invisible ground")]
public class InvisibleGround : MonoBehaviour 
{
    static public readonly float groundRay = 1.2f;
    private GameObject mGuy;
    private Transform mGuyTransform;
    private float mGroundZone;
    private float mGuyZone;

    private void Awake()
    {
        gameObject.tag = Tags.invisibleGround;
    }

	private void Start ()
    {
        collider.isTrigger = true;
    }

    private void Update()
    {
        if(mGuy == null)
        {
            mGuy = GameObject.FindWithTag(Tags.guy);
            mGuyTransform = mGuy.transform;
            // The full scaled height is the margin on each side of the centre, e.g. size 1 at
            // scale 0.5 gives 0.5.
            mGroundZone = ((BoxCollider)collider).size.y * transform.lossyScale.y;
            mGuyZone = ((SphereCollider)mGuy.collider).radius;
        }

        if(mGuyTransform.parent != null)
        {
            collider.isTrigger = true;
            return;
        }

        Vector3 vel = mGuy.rigidbody.velocity;
        float guyHeight = mGuyTransform.position.y;
        float sensorHeight = transform.position.y;

        if (guyHeight - mGuyZone >= sensorHeight + mGroundZone && collider.isTrigger)
        {
            collider.isTrigger = false;
        }
        else if(guyHeight + mGuyZone < sensorHeight - mGroundZone && !collider.isTrigger && Mathf.Abs(vel.y) > Mathf.Abs(vel.x))
        {
            collider.isTrigger = true;
        }
    }
}
