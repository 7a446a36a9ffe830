/*
 * Extends a vertical chain of bungles as play moves up. Whenever the current top locker drops to
 * or below the Border child, LateUpdate either steps along an existing connection or places the
 * next instance from the current BungleArea on top and connects it. Areas are used in array order,
 * and once the last one runs out it is refilled with MakeInstantiateList and reused. OnDrawGizmos
 * marks the object, Border and BorderDown positions in the editor.
 */
using UnityEngine;

public class LevelPath : MonoBehaviour 
{
    public BungleArea[] areas;
    public Locker currentLocker;

    private GameObject border;
    private BungleArea currentArea;
	private int indexOfBungleArea;

    public void OnDrawGizmos()
    {
        Vector3 lockerPos = transform.position;

        Gizmos.color = Color.white;
        Gizmos.DrawLine(lockerPos + Vector3.down * 2, lockerPos + Vector3.up * 2);
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(lockerPos, new Vector3(1, 1, .5f));

        lockerPos = transform.FindChild("Border").position;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(lockerPos + Vector3.down * .5f, lockerPos + Vector3.up * .5f);
        Gizmos.DrawLine(lockerPos + Vector3.left * .5f, lockerPos + Vector3.right * .5f);
        Gizmos.DrawLine(lockerPos + Vector3.forward * .5f, lockerPos + Vector3.back * .5f);
        Gizmos.DrawSphere(lockerPos, .1f);

        lockerPos = transform.FindChild("BorderDown").position;
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(lockerPos + Vector3.down * .5f, lockerPos + Vector3.up * .5f);
        Gizmos.DrawLine(lockerPos + Vector3.left * .5f, lockerPos + Vector3.right * .5f);
        Gizmos.DrawLine(lockerPos + Vector3.forward * .5f, lockerPos + Vector3.back * .5f);
        Gizmos.DrawSphere(lockerPos, .1f);
    }

    public void Start() 
    {
		border = transform.FindChild("Border").gameObject;

        // Needs at least one area; indexOfBungleArea starts at 0.
        currentArea = areas[indexOfBungleArea];

        TurnOffAllBungles();
	}

    public void LateUpdate()
    {

        if (currentLocker.transform.position.y <= border.transform.position.y)
        {
            Locker targetLocker = currentLocker.bungle.LockerUp;
            if (targetLocker.IsConnected)
            {
                // Follows one connection per frame, so a longer connected chain is walked over
                // several frames.
                currentLocker = targetLocker.LockerConnect.bungle.LockerUp;
            }
            else
            {
                GameObject instance = currentArea.NextInstance;

				// A null instance means the area is used up, so the next area is taken, or the
				// last one is refilled.
				if(instance == null)
				{
                    indexOfBungleArea += 1;

					if(indexOfBungleArea >= areas.Length)
					{
						indexOfBungleArea = areas.Length - 1;
                        currentArea.MakeInstantiateList();
					}

					currentArea = areas[indexOfBungleArea];
					instance = currentArea.NextInstance;
				}

                Bungle bungle = instance.GetComponent<Bungle>();
				bungle.Start();

                // Lifts the pivot by its distance to the lower locker so that locker meets the
                // current top locker, e.g. a 2-unit gap puts the pivot 2 units above.
                bungle.transform.position = currentLocker.transform.position + Vector3.up * (bungle.transform.position - bungle.LockerDown.transform.position).magnitude;
                currentLocker.bungle.Connect(bungle);
                currentLocker = bungle.LockerUp;
                

				// Broadcast after placement, so receivers such as LineMover read their start
				// positions from the final location.
				instance.BroadcastMessage("Init", SendMessageOptions.DontRequireReceiver); 
            }
        }
    }

    private void TurnOffAllBungles()
    {
        foreach (BungleArea area in areas)
        {
            area.TurnOffAllBungles();
        }
    }
}
