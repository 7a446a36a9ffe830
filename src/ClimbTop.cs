/*
 * Tracks the highest y position the guy object reaches and shows it next to the best climb that
 * was stored when the object loaded. LateUpdate raises topClimb after each frame's movement, and
 * OnGUI draws both values as whole numbers. SaveTheTop writes the run's value to player
 * preferences as the last climb, also writes it as the best when it beats the stored best, and
 * then disables the component. Disabling it stops LateUpdate and OnGUI, so the value shown is
 * frozen at the moment of saving. OnDrawGizmos marks the object, the current top and the stored
 * best in the editor.
 */
using UnityEngine;

public class ClimbTop : MonoBehaviour {
	public GameObject guy;
	public GUISkin skin;

	private float topClimb;
	private float lastClimb;

    public static readonly string PREF_BEST_CLIMB = "climb_top";
    public static readonly string PREF_LAST_CLIMB = "climb_last";

	public void SaveTheTop() {
        // The default of 0 means that on a first save any positive height becomes the best, for
        // example 12.7 against nothing stored.
        float oldTop = PlayerPrefs.GetFloat(PREF_BEST_CLIMB, 0);
        if (oldTop < topClimb)
            PlayerPrefs.SetFloat(PREF_BEST_CLIMB, topClimb);
        PlayerPrefs.SetFloat(PREF_LAST_CLIMB, topClimb);
		this.enabled = false;
	}

	public void Awake() {
		this.tag = Tags.climbTop;
        // This reads the best-climb key, not the last-climb key, and reads it only once, so a new
        // best saved during this run does not change the left label until the object loads again.
        lastClimb = PlayerPrefs.GetFloat(PREF_BEST_CLIMB, 0);
	}

	public void OnGUI() {
        if (!guy.active)
            return;

        // The global skin and matrix are restored at the end so that other OnGUI code draws with
        // its own settings.
        GUISkin tempSkin = GUI.skin;
        Matrix4x4 tempMat = GUI.matrix;

        GUI.skin = skin;
        GUI.matrix = GarvalixGUI.GetMyResolution();
        GUI.depth = 9;
		GUI.BeginGroup(new Rect(430, 0, 300, 50));
        // FloorToInt rounds down, so 12.7 shows as 12 and -0.3 shows as -1.
        GUI.Label(new Rect(170, 16, 150, 50), string.Format("{0}",Mathf.FloorToInt(topClimb)));
        GUI.Label(new Rect(15, 16, 150, 50), string.Format("{0}", Mathf.FloorToInt(lastClimb)));
		GUI.EndGroup();

        GUI.skin = tempSkin;
        GUI.matrix = tempMat;
	}

	public void OnDrawGizmos() {
		Vector3 pos = transform.position;
		Gizmos.color = Color.white;
		Gizmos.DrawLine(pos + Vector3.left * 0.5f, pos + Vector3.right * 0.5f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(pos + Vector3.left * 0.5f, 0.1f);
		Gizmos.DrawSphere(pos + Vector3.right * 0.5f, 0.1f);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(pos, new Vector3(0.35f, 0.25f, 0.1f));
		
		pos = new Vector3(0, topClimb, 0);
		Vector3 l = Vector3.left * 15 + pos;
		Vector3 r = Vector3.right * 15 + pos;
		Gizmos.color = Color.green;
		Gizmos.DrawLine(l, r);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(l, 0.15f);
		Gizmos.DrawSphere(r, 0.15f);

		pos = new Vector3(0, PlayerPrefs.GetFloat(PREF_BEST_CLIMB, 0), 0);
		l = Vector3.left * 15 + pos;
		r = Vector3.right * 15 + pos;
		Color c = Color.magenta;
		c.a = 0.4f;
		Gizmos.color = c;
		Gizmos.DrawLine(l, r);
		c = Color.yellow;
		c.a = 0.4f;
		Gizmos.color = c;
		Gizmos.DrawSphere(l, 0.15f);
		Gizmos.DrawSphere(r, 0.15f);
	}
	
	public void LateUpdate() {
        if (!guy.active)
            return;

		Vector3 pos = guy.transform.position;
		// The value only ever rises and starts at the float default of 0, so heights below 0 are
		// never recorded.
		if (topClimb < pos.y)
			topClimb = pos.y;
	}
}
