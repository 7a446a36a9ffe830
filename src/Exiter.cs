/*
 * A trigger that, the first time the guy enters, sends NextLevel to the guy and to the object with
 * the time-attack tag, if one exists.
 */
using UnityEngine;

public class Exiter : MonoBehaviour {
	bool mLock;

	void Awake() {
		collider.isTrigger = true;
		mLock = false;
	}

	void OnTriggerEnter(Collider c) {
		if (!mLock) {
			if (c.tag == Tags.guy) {
				// The lock is set before the messages are sent, so a later entry does nothing.
				mLock = true;
				c.gameObject.SendMessage("NextLevel");
				GameObject go = GameObject.FindWithTag(Tags.guiTimeAtack);
				if (go != null)
					go.SendMessage("NextLevel");
			}
		}
	}
}
