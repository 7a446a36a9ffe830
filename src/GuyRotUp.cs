/*
 * Keeps a free character upright by resetting any rotation to identity each frame; while it has a
 * parent, the parent's rotation is left alone.
 */
using UnityEngine;
	
	[AddComponentMenu ("Scripts/Guy/Guy Rotation Up")]
public class GuyRotUp : MonoBehaviour {
    public float turnSpeed = 0.5f;
    private float mTurnValue;
	private Transform mTransform;

	private void Awake () {
		enabled = true;
		mTransform = transform;
	}
	
	// Update is called once per frame
	private void Update () {
		if(mTransform.parent != null)
		{
			return;
		}
		Quaternion rot = mTransform.rotation;
		if(rot == Quaternion.identity)
		{
			return;
		}
		mTransform.rotation = Quaternion.identity;
	}
}
