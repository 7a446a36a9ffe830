/*
 * Shows the last saved score, or 0 if unset, on this TextMesh.
 */
using System;
using UnityEngine;

public class TextPunktyLast : MonoBehaviour {
	
	void Start () {
		GetComponent<TextMesh>().text = String.Format("{0}",PlayerPrefs.GetInt(GuyHit.PREF_POINTS_LAST,0));
	}

}
