/*
 * Holds a group of scene buttons and unlocks the first N of them at Start. N is the larger of the
 * inspector value and the count stored under "buttonUnlocked_" plus the group name.
 */
using UnityEngine;

[AddComponentMenu("Menu/Zone Group")]
public class ZoneGroup : MonoBehaviour
{
	public static readonly string buttonUnlocked = "buttonUnlocked_";

	public string groupName;
	public int buttonsUnlocked = 0;

	void Awake()
	{
		tag = Tags.zoneGroup;
	}

	void Start()
	{
		CheckButtonsUnlocked();
		UnlockButtons();
	}

	void OnDrawGizmos()
	{
		Vector3 center = transform.position;
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine(center + Vector3.left * 0.5f, center + Vector3.right * 0.5f);
		Gizmos.DrawLine(center + Vector3.up * 0.5f, center + Vector3.down * 0.5f);
		Gizmos.DrawLine(center + Vector3.forward * 0.5f, center + Vector3.back * 0.5f);
	}

	void CheckButtonsUnlocked()
	{
		string key = buttonUnlocked + groupName;
		int val = PlayerPrefs.GetInt(key, 0);
		if (val > buttonsUnlocked) {
			buttonsUnlocked = val;
		}
	}

	void UnlockButtons()
	{
		Transform buttonsGroup = transform;

		// A count above the child count is clamped and written back, so 10 stored with 8 buttons
		// stores 8.
		if (buttonsUnlocked > buttonsGroup.GetChildCount() ) {
			string key = buttonUnlocked + groupName;
			buttonsUnlocked = buttonsGroup.GetChildCount();
			PlayerPrefs.SetInt(key, buttonsUnlocked);
		}

		// Unlocks from index N-1 down to 0, leaving buttonsUnlocked at 0 afterwards.
		while ( buttonsUnlocked >= 1) {
			Transform button = buttonsGroup.GetChild(buttonsUnlocked - 1);
			if (button != null) {
				SceneButton sceneButton = button.GetComponent<SceneButton>();
				if (sceneButton != null) {
					sceneButton.locked = false;
				}
			}
			
			buttonsUnlocked --;
		}
	}
}
