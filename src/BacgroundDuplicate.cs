/*
 * Scrolls an endless vertical background by recycling child tiles. Start collects their Bacground
 * components in hierarchy order, and LateUpdate moves the lowest tile to the top, or the highest
 * to the bottom, once a level border marker passes the outer seam. The list stays ordered bottom
 * to top, so First is the lowest tile and Last the highest.
 */
using UnityEngine;
using System.Collections.Generic;

public class BacgroundDuplicate : MonoBehaviour
{

	public GameObject levelPathBorder;
	public GameObject levelPathBorderDown;

	private LinkedList<Bacground> bacgrounds = new LinkedList<Bacground>();

	public void OnDrawGizmos()
	{
		LinkedList<Vector3> points = new LinkedList<Vector3>();

		foreach (Transform child in transform) {
			points.AddLast(child.position);
		}

		if ( points.Count > 1) {
			Color color = Color.red;
			Gizmos.color = color;
			Vector3 A = points.First.Value;
			points.RemoveFirst();
			Gizmos.DrawSphere(A, 0.2f);
			foreach (Vector3 B in points) {
				Gizmos.DrawLine(A, B);
				A = B;
			}
			Gizmos.DrawSphere(A, 0.2f);
			Gizmos.color = Color.white;
			Gizmos.DrawWireCube(transform.position, new Vector3(5.5f, 2.5f, 0.5f));
		}
	}

	// Use this for initialization
	public void Start ()
	{
		bacgrounds.Clear();
		foreach (Transform child in transform) {
			Bacground b = child.gameObject.GetComponent<Bacground>();
			if (b != null) {
				bacgrounds.AddLast(b);
			}
		}
	}
	
	// Update is called once per frame
	public void LateUpdate ()
	{
		Vector3 up = bacgrounds.Last.Value.up.transform.position;
		Vector3 down = bacgrounds.First.Value.down.transform.position;
		Vector3 up2 = levelPathBorder.transform.position;
		Vector3 down2 = levelPathBorderDown.transform.position;
		if ( up2.y > up.y) {
			Bacground b = bacgrounds.First.Value;
			bacgrounds.RemoveFirst();
			bacgrounds.AddLast(b);
			// The pivot goes above the top seam by its own distance to its down marker. With that
			// marker straight below the pivot, the tile's down seam lands on the old top seam.
			b.transform.position = up + Vector3.up*(b.transform.position - b.down.transform.position).magnitude;
		}
		if ( down2.y < down.y) {
			Bacground b = bacgrounds.Last.Value;
			bacgrounds.RemoveLast();
			bacgrounds.AddFirst(b);
			b.transform.position = down + Vector3.down*(b.transform.position - b.up.transform.position).magnitude;
		}
	}
}
