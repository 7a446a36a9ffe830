/*
 * Trigger that sends Die to the guy entering it and StopMove to every object tagged Screw.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Wawe/Wave Die")]
[RequireComponent (typeof (BoxCollider))]
public class WaveDie : MonoBehaviour {

	void Start () {
		this.collider.isTrigger = true;
	}

	void OnTriggerEnter(Collider c){
		if(c.tag == Tags.guy){
			c.SendMessage("Die",SendMessageOptions.DontRequireReceiver);
			
			GameObject[] tScrews = GameObject.FindGameObjectsWithTag(Tags.screw);
			foreach(GameObject tScrew in tScrews){
				tScrew.SendMessage("StopMove");
			}
				
		}
	}
}
