/*
 * While enabled, spins the guy's first child around the guy's position about the Z axis.
 * BubleRotate(true) starts the spin with a direction taken from the negated walk direction value,
 * and BubleRotate(false) stops it and restores the facing through AnimationDirection. Disabling
 * the component resets the child's local position.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Buble Rotate")]
public class GuyBubleRotate : MonoBehaviour {
	Transform mAnimTransform;
	Transform mTransform;
	
	float mRotationDirection;
	
	public void BubleRotate(bool val) {
		GuyMove gMove = GetComponent<GuyMove>();
		if (!val)
			SendMessage("AnimationDirection", gMove.walkDirection);
		else
			mRotationDirection = -((float)gMove.walkDirection);
		enabled = val;
	}
	
	void Awake() {
		// The component starts disabled, so Update runs only after BubleRotate(true).
		enabled = false;
	}
	
	void Start() {
		mTransform = transform;
		mAnimTransform = mTransform.GetChild(0);
	}

	void OnDisable() {
		// mAnimTransform is assigned in Start, so it can still be null when the component is
		// disabled earlier.
		if (mAnimTransform != null)
			mAnimTransform.localPosition = new Vector3(0, 0, 0);
	}
	
	void Update() {
		// The spin rate is 650 degrees per second multiplied by mRotationDirection.
		mAnimTransform.RotateAround(mTransform.position, Vector3.forward, 650 * Time.deltaTime * mRotationDirection);
	}
}
