/*
 * Jumped disables the WaweMove on the object tagged as the wave mover, halting it.
 */
using UnityEngine;

public class StopMoveJelly : MonoBehaviour
{
	public void Jumped()
	{
		GameObject g = GameObject.FindWithTag(Tags.waveMove);
		WaweMove w = g.GetComponent<WaweMove>();
		w.enabled = false;
	}
}
