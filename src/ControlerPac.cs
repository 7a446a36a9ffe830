/*
 * Turns touches that begin on this object's box collider into a ScreenHit event, and routes mouse
 * clicks to the same event through OnMouseDown. WaitLittle enables the component and makes it
 * ignore touches for 0.25 seconds.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Scripts/Control/Controler")]
public class ControlerPac : MonoBehaviour {
	public delegate void DelegScreenHit();
	public event DelegScreenHit ScreenHit;

	Collider mCollider;
	float waitLittleTime;

	public void WaitLittle() {
		waitLittleTime = 0.25f;
		enabled = true;
	}
	
	void OnDrawGizmos() {
		BoxCollider c = (BoxCollider)this.collider;
		if (c != null) {
			Gizmos.color = Color.yellow;
			Vector3 size = c.size;
			size.x *= transform.lossyScale.x;
			size.y *= transform.lossyScale.y;
			size.z *= transform.lossyScale.z;
			Gizmos.DrawWireCube(transform.position, size);
		}
	}

	void Awake() {
		gameObject.tag = Tags.controler;

		mCollider = this.collider;
	}

	void Update() {
		// During the countdown every touch is ignored, including touches that begin in that time.
		if (waitLittleTime > 0) {
			waitLittleTime -= Time.deltaTime;
			return;
		}

		foreach(Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit = new RaycastHit();
				// Physics.Raycast reports only the nearest collider, so a touch is lost when
				// another collider lies in front of this one.
				if (Physics.Raycast(ray, out hit))
					if (hit.collider == mCollider) {
						OnMouseDown();
				}
			}
		}
	}

	void OnMouseDown() {
		// The check is needed because the event is null when nothing has subscribed to it.
		if (ScreenHit != null)
			ScreenHit();
	}
}
