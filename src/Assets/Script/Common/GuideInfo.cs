/*
 * Serializable record of one integer state, set to 1 when constructed.
 */
using UnityEngine;

[System.Serializable]
public class GuideInfo 
{
	public int state;
    public GuideInfo()
    {
		state = 1;	
	}
}
