using UnityEngine;

/// <summary>
/// Shows the zone group of index zoneIndex.
/// </summary>
[AddComponentMenu("Menu/Button Zone")]
public class ButtonZone : Button
{
	public int zoneIndex;

	void Start()
	{
		Started();
		mClick = ClickEvent;
	}

	private void ClickEvent()
	{
		GameObject.FindWithTag(Tags.zoneDriver).GetComponent<ZoneMover>().showZoneGroup = zoneIndex;
	}
}
