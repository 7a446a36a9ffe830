/*
 * Slides menu zones in and out. Selecting a zone stores its index in PlayerPrefs, locks all
 * buttons and enables Update, which first moves the current zone to the begin marker and then the
 * chosen zone to the end marker. When the second move finishes, the chosen zone becomes current
 * and the buttons are released.
 */
using UnityEngine;

public class ZoneMover : MonoBehaviour
{
	private enum Element
	{
		first = 0,
		second,
	}

	private static readonly float smooth = 0.2f;
	public static readonly string lastZoneSelected = "last_zone_selected";


	public ZoneGroup[] zones;
	public ButtonZone[] buttons;
	private Transform mBegin;
	private Transform mEnd;
	private ZoneGroup mLast;
	private ZoneGroup mNext;
	private ButtonZone mBLast;
	private ButtonZone mBNext;
	private Vector3 mCurrentVelocity;
	private Element mElem;
	/// <summary>
	/// Write-only. Out-of-range values are clamped, so 7 with three zones selects zone 2.
	/// </summary>
	public int showZoneGroup
	{
		set{
			if ( value < 0 ) {
				value = 0;
			}
			else if ( value >= zones.Length ) {
				value = zones.Length - 1;
			}

			ChoiceZone(value);

			enabled = true;
		}
	}

	void OnDrawGizmos()
	{
		Transform me = transform;

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(me.position, 0.5f);

		Gizmos.color = Color.green;
		Transform begin = null;
		Transform end = null;
		string s;
		foreach (Transform child in transform) {
			s = child.name;
			if ( s == "begin") {
				begin = child;
			}
			else if ( s == "end") {
				end = child;
			}
			else{}
		}

		if (begin != null && end != null) {
			Gizmos.DrawLine(begin.position, end.position);
			Gizmos.DrawWireSphere(begin.position, 0.2f);
			Gizmos.DrawWireSphere(end.position, 0.2f);
		}
	}

	void Awake()
	{
		enabled = false;
		string s;
		foreach (Transform child in transform) {
			s = child.name;
			if ( s == "begin") {
				mBegin = child;
			}
			else if ( s == "end") {
				mEnd = child;
			}
			else{}
		}

		// Zone 0 is treated as current before the stored choice is applied.
		mLast = zones[0];
		mBLast = buttons[0];
		mBLast.lockButton = true;

		showZoneGroup = PlayerPrefs.GetInt(lastZoneSelected, 0);
	}

	void Update()
	{
		switch ( mElem ) {
			case Element.first:
			{
				// A missing current zone skips straight to sliding in the chosen one.
				if (mLast == null) {
					mElem = Element.second;
					return;
				}

				Transform zone = mLast.transform;
				// Smoothing time is 0.2 seconds. A phase ends once within 0.1 units, and the
				// velocity carries over into the next phase.
				zone.position = Vector3.SmoothDamp( zone.position, mBegin.position, ref mCurrentVelocity, smooth);
				float distance = (zone.position - mBegin.position).magnitude;
				if ( distance < 0.1f ) {
					// The departing zone's button is unlocked here.
					mBLast.lockButton = false;
					mElem = Element.second;
				}
			}
			break;

			case Element.second:
			{
				if (mNext == null) {
					enabled = false;
					return;
				}

				Transform zone = mNext.transform;
				zone.position = Vector3.SmoothDamp( zone.position, mEnd.position, ref mCurrentVelocity, smooth);
				float distance = (zone.position - mEnd.position).magnitude;
				if ( distance < 0.1f ) {
					mLast = mNext;
					mBLast = mBNext;
					enabled = false;
					Button.lockAllButtons = false;
				}
			}
			break;
		}
	}

	private void ChoiceZone(int zoneIndex)
	{
		mNext = zones[zoneIndex];
		mBNext = buttons[zoneIndex];
		mBNext.lockButton = true;
		
		mElem = Element.first;
		
		Button.lockAllButtons = true;
		
		PlayerPrefs.SetInt(lastZoneSelected, zoneIndex);
	}
}
