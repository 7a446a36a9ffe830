/*
 * Shows the saved best score, or 0 if unset, on this TextMesh.
 */
using System;
using UnityEngine;

public class TextPunktyBest : MonoBehaviour {
	
	void Start () {
		GetComponent<TextMesh>().text = String.Format("{0}",PlayerPrefs.GetInt(GuyHit.PREF_POINTS_BEST,0));
	}

}
