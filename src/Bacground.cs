/*
 * Draws editor gizmos for one background tile. Crosses and red spheres mark the up and down seam
 * objects, and a translucent blue wire box shows the combined renderer bounds of the tile's
 * children. BacgroundDuplicate reads the same up and down objects to stack tiles.
 */
using UnityEngine;

public class Bacground : MonoBehaviour
{
	public GameObject up;
	public GameObject down;
	
	public void OnDrawGizmos()
	{
		
		Vector3 center = up.transform.position;
		Vector3 center2 = down.transform.position;
		
		Gizmos.color = Color.white;
		Gizmos.DrawLine(center + Vector3.left, center + Vector3.right);
		Gizmos.DrawLine(center + Vector3.up, center + Vector3.down);
		Gizmos.DrawLine(center + Vector3.forward, center + Vector3.back);
		
		
		Gizmos.DrawLine(center2 + Vector3.left, center2 + Vector3.right);
		Gizmos.DrawLine(center2 + Vector3.up, center2 + Vector3.down);
		Gizmos.DrawLine(center2 + Vector3.forward, center2 + Vector3.back);
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(center, 0.3f);
		Gizmos.DrawSphere(center2, 0.3f);
		
		Transform t = transform;
		Renderer rend = null;
		Bounds b;
		// max collects the largest max corner and min the smallest min corner, so max minus min is
		// the size of all child bounds.
		Vector3 min = new Vector3(10000f, 10000f, 10000f);
		Vector3 max = new Vector3(-10000f, -10000f, -10000f);
		// Only direct children are visited, and a child without a renderer is skipped. If no child
		// has one, the size comes out as -20000 on each axis.
		foreach (Transform aChild in t) {
			rend = aChild.renderer;
			if (rend != null) {
				b = rend.bounds;
				if (b.max.x > max.x) {
					max.x = b.max.x;
				}
				if (b.max.y > max.y) {
					max.y = b.max.y;
				}
				if (b.max.z > max.z) {
					max.z = b.max.z;
				}
				
				if (b.min.x < min.x) {
					min.x = b.min.x;
				}
				if (b.min.y < min.y) {
					min.y = b.min.y;
				}
				if (b.min.z < min.z) {
					min.z = b.min.z;
				}
			}
		}
		
		Vector3 size = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);
		
		Color c = Color.blue; c.a = 0.3f;
		Gizmos.color = c;
		// The box uses only the bounds' size; its centre is the midpoint of the up and down
		// markers, not the bounds' own centre.
		Gizmos.DrawWireCube((up.transform.position + down.transform.position) *0.5f, size );
	}
}
