/*
 * Animations holds the clip names that other components pass to PlayAnimation. GuyAnim drives the
 * Animation on the guy's first child: it plays named clips, remembers the current clip, changes
 * the run speed, turns the child left or right with fixed rotations about the Y axis, and freezes
 * and restores the current clip's speed for pausing. Awake caches the child, so it must run before
 * any other call.
 */
using UnityEngine;

public struct Animations {
	public static readonly string run = "run";
	public static readonly string jump = "jump";
	public static readonly string fall = "fall";
	public static readonly string wall = "wall";
	public static readonly string wallJump = "wall_jump";
	public static readonly string stuff = "stuff";
	public static readonly string stuffJump = "stuff_jump";
	public static readonly string bubble = "bubble";
	public static readonly string bubbleShot = "bubble_shoot";
	public static readonly string hitTurn = "hit_turn";
	public static readonly string hit = "hit";
}

[AddComponentMenu("Scripts/Guy/Guy Animation")]
public class GuyAnim : MonoBehaviour {
	Transform mTransform;
	Animation mAnim;
	Transform mAnimTransform;
	string mCurrentAnimationName;
	float mCurrentAnimationSpeed;
	
	public Quaternion mLeftRotation = Quaternion.AngleAxis(270, Vector3.up);
	public Quaternion mRightRotation = Quaternion.AngleAxis(90, Vector3.up);
	
	public void PlayAnimation(string name) {
		// An empty name is ignored and the current clip name stays as it was.
		if (name.Length <= 0) return;
		mAnim.Play(name);
		mCurrentAnimationName = name;
	}
	
	public void SlowAnimation() {
		// The slow run speed is 0.8, against the normal 1.75.
		mAnim[Animations.run].speed = 1.6f * 0.5f;
	}

	public void UnslowAnimation() {
		mAnim[Animations.run].speed = 1.75f;
	}
	
	public void AnimationDirection(GuyMove.GuyWalkDirection newDirection) {
		mAnimTransform.localRotation = ((newDirection == GuyMove.GuyWalkDirection.left) ? mLeftRotation : mRightRotation);
	}
	
	public void AnimationDirection(float dir) {
		if (dir == 0)
			return;
		// Zero keeps the current facing; a negative value selects the left rotation of 270
		// degrees.
		mAnimTransform.localRotation = ((dir < 0) ? mLeftRotation : mRightRotation);
	}
	
	public void PauseGame() {
		// A second PauseGame before UnPauseGame overwrites the saved speed with 0.
		mCurrentAnimationSpeed = mAnim[mCurrentAnimationName].speed;
		mAnim[mCurrentAnimationName].speed = 0;
	}
	
	public void UnPauseGame() {
		mAnim[mCurrentAnimationName].speed = mCurrentAnimationSpeed;
	}
	
	void Awake() {
		mTransform = this.transform;
		mAnimTransform = mTransform.GetChild(0);
		mAnim = mAnimTransform.animation;

		mAnim[Animations.run].speed = 1.75f;
		// A speed of -1 plays the fall clip in reverse.
		mAnim[Animations.fall].speed = -1;
	}
}
