/*
 * Every instance registers in a static list in Awake, and ShowMe makes its own renderer visible
 * while hiding the others.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Menu/Zone Level Selected")]
public class ZoneLevelSelected : MonoBehaviour
{
	private static List<ZoneLevelSelected> sLevelSelected = new List<ZoneLevelSelected>(5);

	public void ShowMe()
	{
		foreach (ZoneLevelSelected z in sLevelSelected) {
			if (z == this) {
				z.renderer.enabled = true;
			}
			else if (z != null) {
				z.HideMe();
			}
		}
	}

	public void HideMe()
	{
		renderer.enabled = false;
	}

	void Awake()
	{
		sLevelSelected.Add(this);
	}
}
