using UnityEngine;

/// <summary>
/// Draws the Giftiz button with a texture chosen from the binding's state and passes clicks to the
/// binding.
/// </summary>
[AddComponentMenu("Scripts/Giftiz/Button")]
public class GiftzGUI : MonoBehaviour {
	
	/// <summary>
	/// The size of the screen rect.
	/// </summary>
	public static Rect screenRect = new Rect(0, 0, 800, 480);
	public Rect giftizButton = new Rect(50,50,50,50);
	
	/// <summary>
	/// The style button.
	/// </summary>
	public GUIStyle styleButton;
	
	/// <summary>
	/// The texture for the button when we don't show it.
	/// </summary>
	public Texture2D textureInvisible;
	
	/// <summary>
	/// The texture for the button when there are no adds inside Giftiz.
	/// </summary>
	public Texture2D textureNaked;
	
	/// <summary>
	/// The texture for the button when there are new adds inside Giftiz.
	/// </summary>
	public Texture2D textureBadge;
	
	/// <summary>
	/// The texture for the button when the developer didn't solve something on the backend,
	/// like their app_unique_ID is wrong.
	/// </summary>
	public Texture2D textureWarning;
	
	public void OnEnable(){
		// The binding is told each time this button is enabled so its state can be refreshed.
		GiftizBinding.onResume();
	}
	
	public void OnGUI () {
		// Scales by width only, so on a 1600-wide screen a 50x50 rect becomes 100x100 whatever the
		// height.
		float ratio = (float) Screen.width/800;
		
		Rect screenReal = new Rect(giftizButton.x*ratio, giftizButton.y*ratio, giftizButton.width*ratio, giftizButton.height*ratio);
		
		Texture2D buttonTexture = GetGiftizButtonTexture();
		// Both normal and pressed backgrounds get the state texture so the button doesn't flicker
		// when pressed.
		styleButton.active.background = buttonTexture;
		styleButton.normal.background = buttonTexture;
		
		if (GUI.Button(screenReal, string.Empty, styleButton)) {
			GiftizBinding.buttonClicked();
		}
	}
	
	/// <summary>
	/// Returns null for any state not listed, which leaves the button without a background.
	/// </summary>
	public Texture2D GetGiftizButtonTexture(){
		Texture2D buttonTexture = null;
		switch (GiftizBinding.giftizButtonState) {
		case GiftizBinding.GiftizButtonState.INVISIBLE:
			buttonTexture = textureInvisible;
			break;
		case GiftizBinding.GiftizButtonState.NAKED:
			buttonTexture = textureNaked;
			break;
		case GiftizBinding.GiftizButtonState.BADGE:
			buttonTexture = textureBadge;
			break;
		case GiftizBinding.GiftizButtonState.WARNING:
			buttonTexture = textureWarning;
			break;
		}
		return buttonTexture;
	}
}
