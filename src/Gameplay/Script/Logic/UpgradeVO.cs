/*
 * Holds an upgrade's id, icon, descriptions, current level and maximum level.
 */
using UnityEngine;
[System.Serializable]
public class UpgradeVO{
	public string id;
	public string icon;
	public string desc;
	public string maxdesc;
	public int maxLevel;
	public int level;
}
