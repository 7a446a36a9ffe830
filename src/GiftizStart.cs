/*
 * On Start, sets two integer player-preference keys to 0, so they are reset each time this object
 * starts.
 */
using UnityEngine;
public class GiftizStart : MonoBehaviour {

	public void Start(){
		PlayerPrefs.SetInt("GiftizDone", 0);
		PlayerPrefs.SetInt("AdBuddiz", 0);
	}


}
