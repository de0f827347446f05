/*
 * Pairs a style id string with a GameObject, both set at construction.
 */
using UnityEngine;

public class StyleRes
{
	public StyleRes( string styleId, GameObject gameObject )
	{
		this.styleId = styleId;
		this.gameObject = gameObject;
	}
	
	public string styleId;
	public GameObject gameObject;
}
