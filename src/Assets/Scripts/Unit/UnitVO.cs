/*
 * Holds the data for one track unit: its id and its type, TYPE_ENTITY or TYPE_GRID, compared as
 * strings. Its barrier, grid and coin maps drive what UnitCacheMgr draws, and quotiety sets that
 * unit's pool size.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UnitVO
{
	[System.NonSerialized]
	public static string TYPE_ENTITY="1";
	[System.NonSerialized]
	public static string TYPE_GRID="2";
	
	/// <summary>
	/// The lane keys l, m and r used as gridMap keys.
	/// </summary>
	[System.NonSerialized]
	public static string L="l";
	
	[System.NonSerialized]
	public static string R="r";
	
	[System.NonSerialized]
	public static string M="m";
	
	public string id;
	public string type;
	public Hashtable barrierMap;
	public Hashtable gridMap;
	public Hashtable coinsMap;
	public string quotiety;
	
	public UnitVO(string id,string type,Hashtable barrierMap,Hashtable gridMap,Hashtable coinsMap,string quotiety)
	{
		this.id=id;
	    this.type=type;
		this.barrierMap=barrierMap;
		this.gridMap=gridMap;
		this.coinsMap=coinsMap;
		this.quotiety=quotiety;
	}
}
