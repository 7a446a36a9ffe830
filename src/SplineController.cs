/*
 * Drives SplineInterpolators along a curve through this object's descendant transforms, taken in
 * name order. FollowSpline turns the transforms into nodes spaced evenly in time over duration. It
 * then adds the extra end nodes the four-point formulas need, aligns rotation signs, and hands
 * itself to each interpolator. Each interpolator reads the shared mNodes every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Splines/Spline Controller")]
public class SplineController : MonoBehaviour{
	// the amount of time, each curve interpolation should take
	public float duration = 10.0f;

	public SplineInterpolator[] interpolators;
	
	public bool autoStart = true;
	public bool autoClose = true;

	// what happens after the interpolation reaches its end
	public enum WrapMode { 
		once,
		loop
	}
	public WrapMode wrapMode;

	// an ExplicitPoints object needs 4 control points,
	// an AutoClosed one N points, an Auto 2 points,
	// 0 = automatic; 1 = auto-closed; 2 = explicit
	public enum EndPointsMode{auto = 0, autoClosed = 1, expli = 2};
	private EndPointsMode mEndPointsMode = EndPointsMode.auto;

	internal List<SplineNode> mNodes = new List<SplineNode>();
	
	private Transform[] mTransforms;
	
	void Start(){
		mTransforms = GetTransforms();
		
		if(autoStart){
			FollowSpline();
		} 
	}
	
	// initialisation of nodes needed for interpolation
	void SetupSplineInterpolator(){

		// clear previous computation
		mNodes.Clear();

		// calculate amount of time between nodes
		// if autoClose == true, our array increases by 1 
		float timeStep = autoClose ? duration / mTransforms.Length : duration / (mTransforms.Length - 1);
		int i = 0;
		for(; i < mTransforms.Length; ++i){
		    mNodes.Add( new SplineNode(mTransforms[i].position, 
		                          mTransforms[i].rotation, 
		                          timeStep * i,
		                          new Vector2(0f,1f)));
		}			
		
		// calculate the appropriate end points for the spline
		if(autoClose == true){
			// Marking autoClosed keeps SetInput from adding padding nodes a second time, since
			// SetAutoCloseMode already adds them.
			this.mEndPointsMode = EndPointsMode.autoClosed;

			// After the loop, i equals the point count, so the closing node lands at duration.
			// Four children with duration 10 give steps of 2.5 and a join at 10. Without autoClose
			// the step is 10/3 and the last point itself sits at 10.
			SetAutoCloseMode(mNodes, (timeStep * i));
		}
	}
	
	void SetInput(){
		// assure we have at least 2 points
		if(mNodes.Count < 2){
			throw new Exception("Invalid number of points: [" + this.gameObject.name + ", " + this.gameObject.tag + "]");
		}

		
		// make sure the quaternions are not mixed
		for(int i = 1; i < mNodes.Count; ++i){
			SplineNode currentPoint = mNodes[i];
			SplineNode prevPoint = mNodes[i - 1];
			// A negative dot means the rotation takes the long way round; negating all four parts
			// keeps the orientation but takes the short path. SplineNode is a class, so the change
			// lands in the list entry itself.
			if(Quaternion.Dot (currentPoint.rotation, prevPoint.rotation) < 0){
				// negate each member
				currentPoint.rotation.x = -currentPoint.rotation.x;
				currentPoint.rotation.y = -currentPoint.rotation.y;
				currentPoint.rotation.z = -currentPoint.rotation.z;
				currentPoint.rotation.w = -currentPoint.rotation.w;
			}
		}


		// check if we have control points and add them accordingly

		if(mEndPointsMode == EndPointsMode.auto){ // == 0
		  // Repeats the first and last nodes as outer control points; the same node object then
		  // fills two list slots.
		  mNodes.Insert(0, mNodes[0]);
		  mNodes.Add(mNodes[mNodes.Count - 1]);
		}

		// you explicitly added 4 control points to your transform
		else if(mEndPointsMode == EndPointsMode.expli && mNodes.Count < 4){
			throw new System.Exception("Invalid number of points: [" + this.gameObject.name + ", " + this.gameObject.tag + "]");
		}
	}

	Transform[] GetTransforms(){
		// GetComponentsInChildren returns this object and all deeper descendants, so the root is
		// removed and grandchildren also become points.
		List<Transform> childs = new List<Transform>(GetComponentsInChildren<Transform>());
		childs.Remove (transform);
		childs.Sort(delegate(Transform a, Transform b) {return a.name.CompareTo(b.name);});
		return childs.ToArray();
	}

	void FollowSpline(){
		if(mTransforms.Length > 0){
			SetupSplineInterpolator();
		    SetInput();
			// Reset so that a later call starts from auto unless autoClose sets autoClosed again.
			mEndPointsMode = EndPointsMode.auto;

		    foreach(SplineInterpolator interpolator in interpolators){
		      interpolator.StartInterpolation(this);
		    }
			
		}
		
	}

	// helper static functions
	public static Vector3 GetHermiteInternal(List<SplineNode> nodes, int firstPointIndex, float t){			
		
		// Cubic Hermite between nodes[i] and nodes[i+1], with Catmull-Rom tangents of half the
		// neighbour gap. The index therefore needs one node before it and two after. t = 0 gives
		// P1 and t = 1 gives P2.
		float t2 = t * t;
		float t3 = t2 * t;

		Vector3 P0 = nodes[firstPointIndex - 1].point; // previous
		Vector3 P1 = nodes[firstPointIndex].point; // current
		Vector3 P2 = nodes[firstPointIndex + 1].point; // next
		Vector3 P3 = nodes[firstPointIndex + 2].point; // next neighbour

		float tension = 0.5f;

		Vector3 T1 = tension * (P2 - P0);
		Vector3 T2 = tension * (P3 - P1);

		float Blend1 = 2 * t3 - 3 * t2 + 1;
		float Blend2 = -2 * t3 + 3 * t2;
		float Blend3 = t3 - 2 * t2 + t; // t - 2 * t2 + t3
		float Blend4 = t3 - t2;
		
		return Blend1 * P1 + Blend2 * P2 + Blend3 * T1 + Blend4 * T2;
	}

	// returns the result of the hermite interpolation for an specified time
	public static Vector3 GetHermiteAtTime(List<SplineNode> nodes, float timeParam){

		// At or past the time of the last real point (Count - 2, because the final node is
		// padding), the curve holds that point.
		if(timeParam >= nodes[nodes.Count - 2].time){
			return nodes[nodes.Count - 2].point;
		}

		int i = 1;
		for(; i < nodes.Count - 2; ++i){
			if(nodes[i].time > timeParam){
				break;
			}
		}

		// With times 0, 0, 2.5, 5, 7.5, 10, 10 and timeParam 6, the loop stops at i = 4. That
		// gives index 3 and t = (6 - 5) / 2.5 = 0.4 before easing.
		int index = i - 1;

		float t = (timeParam - nodes[index].time) / (nodes[index + 1].time - nodes[index].time);
		t = QuatMath.Ease(t, nodes[index].easeIO.x, nodes[index].easeIO.y);

		return GetHermiteInternal(nodes, index, t);
	}
	
	// creates control points for auto close mode
	public static void SetAutoCloseMode(List<SplineNode> nodes, float joiningPointTime){
		// The copy of the first node closes the loop. The padding points make both end tangents
		// point the same way: with u toward the second point and v toward the last real one, the
		// start tangent is 0.5·distFirst·(u − v) and the join tangent is 0.5·distLast·(u − v).
		nodes.Add(new SplineNode(nodes[0]));
		nodes[nodes.Count - 1].time = joiningPointTime;

		Vector3 dirFirst = (nodes[1].point - nodes[0].point).normalized;
		Vector3 dirLast  = (nodes[nodes.Count - 2].point - nodes[nodes.Count - 1].point).normalized;

		float distFirst = (nodes[1].point - nodes[0].point).magnitude;
		float distLast  = (nodes[nodes.Count - 2].point - nodes[nodes.Count - 1].point).magnitude;

		SplineNode P0 = new SplineNode(nodes[0]);
		SplineNode Pn = new SplineNode(nodes[nodes.Count - 1]);

		P0.point = nodes[0].point + (dirLast * distFirst);
		Pn.point = nodes[0].point + (dirFirst * distLast);

		nodes.Insert(0, P0);
		nodes.Add(Pn);
	}
}
