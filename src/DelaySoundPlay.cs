/*
 * Plays the object's AudioSource once after delayTime seconds and then disables itself. If the
 * source is disabled after the check in Start, the sound never plays.
 */
using UnityEngine;

//-------------------------------------------------------------------
public class DelaySoundPlay : MonoBehaviour {
	public float delayTime;

	void Awake() {
		enabled = true;
	}

	void Start() {
		audio.playOnAwake = false;
		ButtonSound.CheckAudio(gameObject);
		if (!audio.enabled)
			enabled = false;
	}

	void Update() {
		// A delayTime of zero or less plays the sound on the first Update.
		delayTime -= Time.deltaTime;
		if (delayTime <= 0) {
			audio.Play();
			enabled = false;
		}
	}
}
