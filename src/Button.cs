using UnityEngine;

/// <summary>
/// Base of the menu buttons: a mouse press plays the button's animation and sound, then calls
/// mClick, which each button sets in its Start.
/// </summary>
public class Button : MonoBehaviour
{
	protected delegate void Click();

	public static bool lockAllButtons;

	public bool lockButton;

	protected Click mClick;

	// Set by SceneButton while its level is locked.
	protected bool mLocked;

	protected void Started()
	{
		ButtonSound.CheckAudio(gameObject);
	}

	void OnMouseDown()
	{
		if (lockAllButtons || lockButton || mLocked) {
			return;
		}
		if (animation != null) {
			animation.Play();
		}
		if (audio != null && audio.enabled) {
			audio.Play();
		}
		if (mClick != null) {
			mClick();
		}
	}
}
