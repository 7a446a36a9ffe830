using UnityEngine;

/// <summary>
/// Covers the screen with the color texture, fading it out (fadeIn) or in (fadeOut) over time
/// seconds after offsetStartTime; then disables itself and calls eventStop.
/// </summary>
[AddComponentMenu("Scripts/GUI/Fade")]
public class Fade : MonoBehaviour
{
	public enum FadeDirection
	{
		fadeIn,
		fadeOut
	}

	public delegate void EventStop(Fade f);

	public FadeDirection fadeDirection;
	public Texture2D color;
	public GUISkin skin;
	public float offsetStartTime;
	public float time;
	public EventStop eventStop;

	private float mWaitTime;
	private float mFadeTime;

	void OnEnable()
	{
		// Enabling again starts the fade over.
		mWaitTime = 0f;
		mFadeTime = 0f;
	}

	void Update()
	{
		if (mWaitTime < offsetStartTime) {
			mWaitTime += Time.deltaTime;
			return;
		}

		mFadeTime += Time.deltaTime;
		if (mFadeTime >= time) {
			enabled = false;
			if (eventStop != null) {
				eventStop(this);
			}
		}
	}

	void OnGUI()
	{
		// Update disables the fade once mFadeTime reaches time, so here time > mFadeTime.
		float k = (mFadeTime > 0f) ? mFadeTime / time : 0f;
		float alpha = (fadeDirection == FadeDirection.fadeIn) ? 1f - k : k;

		GUISkin oldSkin = GUI.skin;
		Color oldColor = GUI.color;
		GUI.skin = skin;
		GUI.depth = -10;
		GUI.color = new Color(1f, 1f, 1f, alpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), color);
		GUI.color = oldColor;
		GUI.skin = oldSkin;
	}
}
