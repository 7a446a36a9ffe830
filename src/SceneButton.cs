/*
 * A level button in the zone menu. Awake finds its named child labels, shows the scene number and
 * locks the button; ZoneGroup then unlocks it. Unlocking shows the stored screw progress, and a
 * click fades out and loads the level.
 */
using UnityEngine;

[AddComponentMenu("Menu/Scene Button")]
public class SceneButton : Button
{
	private static readonly string lockedLabelName = "locked";
	private static readonly string screwLabelName = "screwTable";
	private static readonly string txtScrewName = "scewLabel";
	private static readonly string txtLabelName = "txt";
	
	public int sceneNumber = 0;
	public string sceneNameEnlargement = string.Empty;

	private Renderer mLockedLabel = null;
	private Renderer mScrewLabel = null;
	private TextMesh mTxtScrew = null;
	private TextMesh mTxtLabel = null;

	/// <summary>
	/// The lock state is read back from the lock label's visibility, and unlocking also refreshes
	/// the screw labels.
	/// </summary>
	public bool locked
	{
		get{ return mLockedLabel.enabled; }
		set
		{
			if (value) {
				mLockedLabel.enabled = true;
				mScrewLabel.enabled = false;
				mTxtScrew.renderer.enabled = false;
				mLocked = true;
			}
			else {
				mLockedLabel.enabled = false;
				mLocked = false;
				LoadPrefScene();
			}
		}
	}

	void Awake()
	{
		string s;
		// Each of the four named children must exist, since the label text and the lock setter use
		// them without checks.
		foreach ( Transform child in transform ) {
			s = child.name;
			if ( lockedLabelName == s) {
				mLockedLabel = child.gameObject.renderer;
			}
			else if ( screwLabelName== s) {
				mScrewLabel = child.gameObject.renderer;
			}
			else if ( txtScrewName == s) {
				mTxtScrew = child.gameObject.GetComponent<TextMesh>();
			}
			else if ( txtLabelName == s) {
				mTxtLabel = child.gameObject.GetComponent<TextMesh>();
			}
			else{}
		}

		mTxtLabel.text = sceneNumber.ToString();

		locked = true;
	}

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	void LoadPrefScene()
	{
		// The key is the group name, an underscore, the number and the suffix: group "2_level",
		// number 3 and an empty suffix give "2_level_3".
		string fullSceneName = transform.parent.GetComponent<ZoneGroup>().groupName + "_" + sceneNumber.ToString() + sceneNameEnlargement;
		int screwCount = WindowScew.GetScrewStatus( fullSceneName );
		if (screwCount == 0) {
			return;
		}

		mScrewLabel.enabled = true;
		mTxtScrew.renderer.enabled = true;
		string[] textScrews = WindowScew.GetScrewStatusAll( fullSceneName );
		// Shows element 1 of the status, a slash, then element 0.
		mTxtScrew.text = textScrews[1] + " / " + textScrews[0];
	}

	private void ClickEvent()
	{
		Fade fadeOut = GameObject.FindWithTag( Tags.fadeOut ).GetComponent<Fade>();
		fadeOut.eventStop = delegate(Fade f){
			// The loaded level name leaves out sceneNameEnlargement, which only the screw lookup
			// uses.
			string name = transform.parent.GetComponent<ZoneGroup>().groupName + "_" + sceneNumber.ToString();
			Application.LoadLevel(name);
		};
		fadeOut.enabled = true;
	}
}
