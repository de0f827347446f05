/*
 * Pairs a unit's scene object with the unit data it shows.
 */
using UnityEngine;

[System.Serializable]
public class UnitItem
{
	public GameObject unitUI;
	
	public UnitVO unitVO;
	
	public UnitItem(GameObject unitUI,UnitVO unitVO)
	{
		this.unitUI=unitUI;
		this.unitVO=unitVO;
	}
}
