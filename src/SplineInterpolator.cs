/*
 * Moves this object along a SplineController's nodes. Until StartInterpolation binds a controller
 * and picks once or loop from its wrapMode, Update does nothing. Once offsetStartTime runs out,
 * the clock advances each frame and the segment index steps forward whenever the next node's time
 * passes. Position comes from Hermite interpolation and rotation from squad interpolation, both
 * over the four nodes around the segment.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Splines/Spline Interpolator")]
public class SplineInterpolator : MonoBehaviour {

	public float offsetStartTime;
	
	enum States{
		Reset,Once,Loop,Stopped,Empty
	};
	
	private SplineController mController;
	private int mCurrentIndex = 1;

	private float mCurrentTime = 0.0f;

	private States mState = States.Empty;
	
	public void StartInterpolation(SplineController controller){
		Reset();

		mController = controller;		
		mState = mController.wrapMode == SplineController.WrapMode.once ? States.Once : States.Loop;		
	}

	public void Reset(){
		mState = States.Reset;
		
		// first is invisible
		mCurrentIndex = 1; 
		mCurrentTime = 0.0f;
	}
	
	void Awake(){
		Reset();
	}
	
	void Update(){

		if(mState == States.Reset || mState == States.Stopped){
			return;
		}
		
		if(offsetStartTime > 0){
			offsetStartTime -= Time.deltaTime;
			return;
		}

		mCurrentTime += Time.deltaTime;
		
		if(mCurrentTime >= mController.mNodes[mCurrentIndex + 1].time){

			// Count - 3 is the last segment start that still has the two following nodes the
			// formulas read. The index advances at most one segment per frame.
			if(mCurrentIndex < mController.mNodes.Count - 3){
				mCurrentIndex++;
			}
			else{
				// once and loop modes
				if(mState != States.Loop){ // Once mode is used
					mState = States.Stopped;
					// Once mode ends exactly on the last real point, because the final node is
					// padding.
					transform.position = mController.mNodes[mController.mNodes.Count - 2].point;
					transform.rotation = mController.mNodes[mController.mNodes.Count - 2].rotation;
				}
				else{ // assuming Loop mode is used

					mCurrentIndex = 1;
					// Loop restarts at time 0 and drops any time past the end.
					mCurrentTime = 0.0f;
				}
			}
		}

		// check again we are in a state to interpolate
		if(mState != States.Stopped){

			// normalized and in ease mode
			float t = (mCurrentTime - mController.mNodes[mCurrentIndex].time) / (mController.mNodes[mCurrentIndex + 1].time - mController.mNodes[mCurrentIndex].time);
			t = QuatMath.Ease(t, mController.mNodes[mCurrentIndex].easeIO.x, mController.mNodes[mCurrentIndex].easeIO.y);
			
			transform.position = SplineController.GetHermiteInternal(mController.mNodes, mCurrentIndex, t);
			transform.rotation = GetSquad(mController.mNodes, mCurrentIndex, t);
		}

	}
	
	// squad helper functions
	Quaternion GetSquad(List<SplineNode> nodes, int firstPointIndex, float t){
		Quaternion P0 = nodes[firstPointIndex - 1].rotation;
		Quaternion P1 = nodes[firstPointIndex].rotation;
		Quaternion P2 = nodes[firstPointIndex + 1].rotation;
		Quaternion P3 = nodes[firstPointIndex + 2].rotation;

		Quaternion IntermediateQuat1 = QuatMath.GetSquadIntermediate(P0, P1, P2);
		Quaternion IntermediateQuat2 = QuatMath.GetSquadIntermediate(P1, P2, P3);

		return QuatMath.GetQuatSquad(t, P1, P2, IntermediateQuat1, IntermediateQuat2);
	}

}

// the basic node class
public class SplineNode{
	public Vector3 point;
	public Quaternion rotation;

	/// <summary>
	/// Seconds from the start of the curve at which the interpolator reaches this point.
	/// </summary>
	public float time;

	// interpolation mode "in/out"
	public Vector2 easeIO;

	public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io){
		point = p;
		rotation = q;
		time = t;
		easeIO = io;
	}

	// copy constructor
	public SplineNode(SplineNode o){
		point = o.point;
		rotation = o.rotation;
		time = o.time;
		easeIO = o.easeIO;
	}
}
