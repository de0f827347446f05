/*
 * Holds one track segment: its unit items, the directions it starts and ends in, its unit data and
 * empty-unit data, and its style id. Each instance is numbered from a static counter. IsInGroup
 * checks whether a direction lies within the angle the segment turns through.
 */
using UnityEngine; 
using UnityScript.Lang;

//段落数据
[System.Serializable]
public class UnitGroup
{
	/// <summary>
	/// Shared by all instances and never reset here, so the first group gets index 1.
	/// </summary>
	[System.NonSerialized]
	public static int count=0;
   
    //段落开始方向
	public Vector2 startDirection;
	
	//段落结束方向
	public Vector2 endDirection;
	
	//段落中 unit 列表
	public Array unitItemList;
	
	//段落在场景中的对象
	public GameObject header;
	
	public int index;
	
	//随机显示样式
	public string styleId;

	//对应的空 unit数据
	public UnitVO emptyUnitVO;
	
	//对应的 unit数据
	public UnitVO unitVO;
	
	public Array coinUIList=new Array();
	
	public Array stoneUIList=new Array();
	
	public Array planeUIList=new Array();
	
	public Array fillGridUIList=new Array();
	
	public UnitGroup(Array unitItemList,Vector2 startDirection,Vector2 endDirection,UnitVO unitVO,UnitVO emptyUnitVO,string styleId)
	{   
		this.unitItemList=unitItemList;
		this.startDirection=startDirection;
		this.endDirection=endDirection;
		this.emptyUnitVO=emptyUnitVO;
		this.unitVO=unitVO;
		this.styleId=styleId;
		this.index=++count;
        // Unsigned angle between the start and end directions, from 0 to 180 degrees.
        this.angle2=Vector2.Angle(startDirection,endDirection);
	}
	
	private float angle2=0;
	public virtual bool IsInGroup(float x,float y)
	{
		float angle1=Vector2.Angle(this.startDirection,new Vector2 (x,y));
		// Allows 3 degrees of slack. For example, start (0,1) and end (1,0) give 90, and (1,1) at
		// 45 passes. Because the angle is unsigned, a direction turned the same amount to either
		// side of the start also passes.
		return angle1<angle2+3;
	}
	
	public virtual bool  IsGrid()
	{
		return unitVO.type.Equals(UnitVO.TYPE_GRID);
	}
}
