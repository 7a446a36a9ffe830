/*
 * Destroys chain links from the bottom as they fall below this marker, following each link's upper
 * locker to the link it connects to.
 */
using UnityEngine;

public class BungleKiller : MonoBehaviour
{
	public Bungle currentToDell;

	void OnDrawGizmos()
	{
		Vector3 center = transform.position;
		Gizmos.color = Color.red;
		Gizmos.DrawCube(center, new Vector3(2.5f, 0.5f, 0.5f));
		Gizmos.DrawLine(center + Vector3.down, center + Vector3.up);
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		Locker locker = currentToDell.LockerUp;
		if (locker.transform.position.y < transform.position.y) {
			// The next link is read before the destroy.
			Bungle bungle = locker.LockerConnect.bungle;
			Destroy(currentToDell.gameObject);
			currentToDell = bungle;
		}
	}
}
