/*
 * Builds and pools the scene objects for every track unit in every style, so units can be handed
 * out and returned instead of being drawn during play. The constructor reads unit data from
 * BarrierParser and styles from StyleParser. Generate draws one inactive template per style and
 * unit id through Draw and its helpers, then clones it into a pool of idle CacheItems. GetUnit
 * hands out an idle item, or clones the template when none is idle, and queues it for ActiveUnit
 * or ActiveAllUnit to switch on later. Destroy and Reset mark items idle again and park them under
 * the shared holder.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class UnitCacheMgr
{
	/// <summary>
	/// Id of the one style whose cache also holds grid-type units; every other style skips them in
	/// Generate.
	/// </summary>
	[System.NonSerialized]
	public static  string GRID_STYLE="101";
	
	/// <summary>
	/// Lazily created single instance; the first Instance() call pays for building the whole pool.
	/// </summary>
	[System.NonSerialized]
	private static UnitCacheMgr instance=null;
	
	/// <summary>
	/// Holder that every pooled object is parented to while idle. Destroy and Reset reparent
	/// objects back here.
	/// </summary>
	private Transform parentTransform;
	
	private int INIT_SIZE=4;
	
	private int ACTIVE_PERCENT=2;
	
	public static UnitCacheMgr Instance()
	{
		if(instance==null)
			instance=new UnitCacheMgr();
		return instance;
	}
	
	/// <summary>
	/// Style id mapped to a Hashtable of unit id to an Array of CacheItem. GetUnit appends to these
	/// lists, so a pool only grows.
	/// </summary>
	private Hashtable styleUnitCacheMap=new Hashtable();
	
	/// <summary>
	/// Style id mapped to a Hashtable of unit id to the inactive template object that GetUnit
	/// clones when a pool has no idle item.
	/// </summary>
	private Hashtable styleOriUIMap=new Hashtable();
	
	/// <summary>
	/// Items handed out by GetUnit and not yet returned. Destroy and Reset read this list to give
	/// items back.
	/// </summary>
	private Array activeCacheList=new Array();
	
	public UnitCacheMgr()
	{
		// A scene object named UnitCache must exist before the first Instance() call, or reading
		// .transform on the null Find result throws.
		parentTransform=GameObject.Find("UnitCache").transform;
		BarrierParser parse=BarrierParser.Instance();
		StyleParser styleParser=StyleParser.Instance();
		// Styles are parsed here before Generate reads styleList.
		styleParser.Parse();
		Generate(parse,styleParser);
	}
	
	/// <summary>
	/// Shared x cursor for parking pooled objects 10 units apart, starting at 1000. GetUnit uses it
	/// too. Field initializers run before the constructor body, so it is already 1000 when Generate
	/// runs.
	/// </summary>
	private float posX=1000;

	private void  Generate(BarrierParser parse,StyleParser styleParser)
	{
		Array unitVOList=parse.unitVOList;
		float time=Time.time;
		
		int styleCnt=0;
		
		Array styleList=styleParser.styleList;
		foreach(Style style in styleList)
		{   
			string key=style.id;
			
			Hashtable cacheMap=new Hashtable();
			
			Hashtable oriUIMap=new Hashtable();

			foreach(UnitVO unitVO in unitVOList)
			{
				// Grid units get a template and pool only under GRID_STYLE; entity units get one
				// under every style.
				if(!key.Equals(UnitCacheMgr.GRID_STYLE) && unitVO.type==UnitVO.TYPE_GRID)
				{
				    continue;	
				}
				
				Array cacheList= cacheMap[unitVO.id] as Array;
				
				// A repeated unit id finds its list already present and is skipped, so each style
				// and id pair is drawn once.
				if(cacheList==null)
				{
					cacheList=new Array();
					
					// The template takes suffix 0 and its clones take 1 to N, e.g. for a unit with
					// quotiety "1" the template is followed by clones 1 to 16.
					GameObject ori=new GameObject(key+"x"+unitVO.id +"0");
					
					ori.transform.parent=parentTransform;
					
					ori.transform.position=new Vector3(posX,0,0);
					posX+=10;
					
					Draw(ori,unitVO,style);
					
					// Deactivating the template before cloning leaves every clone inactive too,
					// until the activation queue switches it on.
					ori.SetActiveRecursively(false);
					
					styleCnt++;
					
					int cacheInitSize=GetCacheInitSize(unitVO);
					
					for(int i=1;i<=cacheInitSize;i++)
					{
					   GameObject unitUI=GameObject.Instantiate(ori) as GameObject;
					   unitUI.name=key+"x"+unitVO.id+i;
					   
					   unitUI.transform.parent=parentTransform;
					   unitUI.transform.position=new Vector3(posX,0,0);
					   posX+=10;
					   
					   CacheItem cacheItem=new CacheItem(unitUI);
					   unitUI.SetActiveRecursively(false);
					   
					   cacheItem.isIdle=true;
					   cacheList.Add(cacheItem);
					   styleCnt++;
					}
					
					cacheMap.Add(unitVO.id,cacheList);
					oriUIMap.Add(unitVO.id,ori);
				}
			}
			
			styleUnitCacheMap.Add(key,cacheMap);
			styleOriUIMap.Add(key,oriUIMap);
		}
	}
	
	public virtual GameObject GetUnit(string key,string styleId)
	{
	    // styleId must be a style built in Generate and key a unit id cached under it. A grid unit
	    // under any style other than GRID_STYLE has no list.
	    Hashtable cacheMap=styleUnitCacheMap[styleId] as Hashtable;
		Hashtable oriUIMap=styleOriUIMap[styleId] as Hashtable;
		Array cacheList=cacheMap[key] as Array;
		if(cacheList==null)
			Debug.LogError("unit key "+key+" not exist !");
		
		// Takes the first idle item in list order. The object is only queued here; it stays
		// inactive until ActiveUnit or ActiveAllUnit drains toActiveList.
		foreach(CacheItem cacheItem in cacheList )
		{
			if(cacheItem.isIdle)
			{   
				cacheItem.isIdle=false;
				
				toActiveList.Add(cacheItem.gameObject);
				activeCacheList.Add(cacheItem);
				
				return cacheItem.gameObject;
			}
		}
		
		// No idle item is left, so the template is cloned and the new item is appended to the
		// pool, where later calls can reuse it.
		GameObject unitUI=GameObject.Instantiate(oriUIMap[key] as GameObject) as GameObject;
		unitUI.transform.parent=parentTransform;
		unitUI.transform.position=new Vector3(posX,0,0);
	    posX+=10;
		
		CacheItem item=new CacheItem(unitUI);
		item.isIdle=false;
		toActiveList.Add(item.gameObject);
		
		cacheList.Add(item);
		activeCacheList.Add(item);
		
		return unitUI;
	}	
	
	public virtual void Destroy(GameObject gameObject)
	{
		int cntBefore=this.activeCacheList.length;
		int cnt=0;
		// Walks backward so RemoveAt(i) does not shift entries that have not been checked yet. An
		// object that is not in the list is left untouched.
		for(int i=cntBefore-1;i>=0;i--)
		{
			CacheItem  cacheItem=  this.activeCacheList[i]  as CacheItem ;
			if(cacheItem.gameObject==gameObject)
			{
				// The caller may have reparented the object while it was in use, so it is moved
				// back under the holder before it is hidden.
				gameObject.transform.parent=this.parentTransform;
				gameObject.SetActiveRecursively(false);
				cacheItem.isIdle=true;
				
				this.activeCacheList.RemoveAt(i);
				cnt++;
			}	
		}
		// A count above 1 means the same object was listed as active more than once.
		if(cnt>1)
			Debug.LogError("destroy "+gameObject.name+", count:"+cnt+",cacheList:"+this.activeCacheList.length);
	}
	
	public virtual void ActiveAllUnit()
	{  
		int count=this.toActiveList.length;
		for(int i=0;i<=count;i++)
		{
			if(toActiveList.length>0)
			{
				// Shift takes from the front, so objects switch on in the order GetUnit handed
				// them out.
				GameObject  go=this.toActiveList.Shift() as GameObject;
				if(go!=null)
				    go.SetActiveRecursively(true);
			}
		}	
	}
	
	public virtual void ActiveUnit()
	{
		if(this.toActiveList.length>0)
		{
			// Leaves at most 20 queued objects and always activates at least one. For example, 25
			// queued activates 5 and leaves 20, while 3 queued activates 1.
			int cnt=Mathf.Max(this.toActiveList.length-20,1);
			for(int i=0;i<cnt;i++)
			{
				GameObject  go=this.toActiveList.Shift() as GameObject;
				if(go!=null)
				    go.SetActiveRecursively(true );
			}
		}
	}	
	
	/// <summary>
	/// Returns every handed-out item to its pool, and also hides and drops queued objects so none
	/// is switched on after the reset.
	/// </summary>
	public virtual void  Reset()
	{
		int cnt=this.activeCacheList.length;
		for(int i=cnt-1;i>=0;i--)
		{
			CacheItem  cacheItem= this.activeCacheList[i]  as CacheItem ;
			cacheItem.gameObject.transform.parent=this.parentTransform;
			cacheItem.gameObject.SetActiveRecursively(false);
			cacheItem.isIdle=true;
		}
		this.activeCacheList.Clear();
		
		cnt=this.toActiveList.length;
		for(int i=cnt-1;i>=0;i--)
		{
			GameObject go= this.toActiveList[i]  as GameObject ;
			go.SetActiveRecursively(false);
		}
		this.toActiveList.Clear();
	}
	
	/// <summary>
	/// FIFO queue of objects handed out by GetUnit and waiting to be set active.
	/// </summary>
	private Array toActiveList=new Array();
	
	/// <summary>
	/// Lane keys in left-to-right order; these match the gridMap keys and UnitVO.L, M and R.
	/// </summary>
	private Array lmr=new Array("l","m","r");

	//绘制 Unit, 注意unitUI必须是已经设置了位置和旋转角度
    private void Draw(GameObject unitUI,UnitVO trackUnitData,Style style)
	{
	    //DrawTrackUnitBackground
		GameObject trackUnitBackgrounWrapper=SpawnByName("bgUI");
		// Entity units get a surface background, and every other type gets the grid background.
		if(trackUnitData.type.Equals(UnitVO.TYPE_ENTITY))
			DrawEntityTrackUnitBackground(trackUnitBackgrounWrapper.transform,trackUnitData,style);
		else
			DrawGridTrackUnitBackground(trackUnitBackgrounWrapper.transform,trackUnitData,style);
		// Reparenting keeps the world position, so the local offset and rotation are reset
		// afterward to lay each part exactly on the unit.
		trackUnitBackgrounWrapper.transform.parent=unitUI.transform;
		trackUnitBackgrounWrapper.transform.localPosition=Vector3.zero;
		trackUnitBackgrounWrapper.transform.localRotation=Quaternion.identity;
		
		//add left or right edge
		if(trackUnitData.type.Equals( UnitVO.TYPE_ENTITY))
		{
			// Only entity units get the edge prefab for the style.
			GameObject trackEdge=SpawnByPrefab(ResMgr.instance.GetTrackEdge(style));
			trackEdge.transform.parent=unitUI.transform;
			trackEdge.transform.localPosition=Vector3.zero;
			trackEdge.transform.localRotation=Quaternion.identity;
		}
		
		//DrawBarrier
		GameObject barrierWrapper=SpawnByName("barrierUI");
		DrawBarriers(barrierWrapper.transform,trackUnitData,style);
		barrierWrapper.transform.parent=unitUI.transform;
		barrierWrapper.transform.localPosition=Vector3.zero;
		barrierWrapper.transform.localRotation=Quaternion.identity;
		
		//DrawCoins
		GameObject coinWrapper=SpawnByName("coinUI");
		DrawCoins(coinWrapper.transform,trackUnitData,style);
		coinWrapper.transform.parent=unitUI.transform;
		coinWrapper.transform.localPosition=Vector3.zero;
		coinWrapper.transform.localRotation=Quaternion.identity;
	}
	
	//在轨道上绘制出背景
	private void DrawEntityTrackUnitBackground (Transform parentTransform,UnitVO unitVO,Style style)
	{
		GameObject entityBg=SpawnByName("entityBgContainer");
		
		//背景
		GameObject entityBgUI=SpawnByPrefab(ResMgr.instance.GetTrackSurface(style));
		entityBgUI.transform.parent=entityBg.transform;
		entityBgUI.transform.localPosition=Vector3.zero;
		entityBgUI.transform.localRotation=Quaternion.identity;

		entityBg.transform.parent=parentTransform;
		entityBg.transform.localPosition=Vector3.zero;
		entityBg.transform.localRotation=Quaternion.identity;
	}
	
	//格子轨道的背景
	private void DrawGridTrackUnitBackground(Transform parentTransform,UnitVO unitVO,Style style)
	{
	    GameObject trackUnitBox=ResMgr.instance.GetTrackGrid(style);	
		// The grid prefab's trackGridBox collider size sets the size of one lane cell.
		Vector3 boxSize=(trackUnitBox.transform.Find("trackGridBox").GetComponent(typeof(BoxCollider)) as BoxCollider).size;
		
		Hashtable map=unitVO.gridMap;
		if(map.Count>0)
		{	
			GameObject wrapper=SpawnByName("gridContainer");
			// Only the l, m and r keys are read; other gridMap keys are ignored.
			foreach(string key in lmr)
			{
				if(map.Contains(key))
				{
					int cnt=1;
					
					if(key.Equals("l"))
						cnt=1;
					else if(key.Equals("m"))
						cnt=2;
					else
						cnt=3;
					
					GameObject trackUnitGrid=SpawnByPrefab(ResMgr.instance.GetTrackGrid(style));
					
					// Lane column 1 to 3 gives the cell's center. With a box width of 2, l, m and
					// r land at x 1, 3 and 5. The wrapper's -3 shift below puts them at -2, 0 and
					// 2 around the unit's center.
					float posX=(cnt-1)*boxSize.x+boxSize.x/2;
					Vector3 gridPosition=trackUnitGrid.transform.localPosition;
					gridPosition.x=posX;
					gridPosition.y=0;
					gridPosition.z=boxSize.z/2;
					// The new wrapper still sits at the world origin, so this position still holds
					// after the grid is parented to it.
					trackUnitGrid.transform.localPosition=gridPosition;
					trackUnitGrid.transform.localRotation=Quaternion.identity;
					
					trackUnitGrid.transform.parent=wrapper.transform;
				}
			}
			wrapper.transform.parent=parentTransform;
			Vector3 wrapperPosition=wrapper.transform.localPosition;
			wrapperPosition.y=0;
			wrapperPosition.x=-boxSize.x*3/2;
			wrapperPosition.z=-boxSize.z/2;
			wrapper.transform.localPosition=wrapperPosition;
			wrapper.transform.localRotation=Quaternion.identity;
		}
		// The plane container is added even when gridMap is empty.
		GameObject fillWrapper=SpawnByName("planeContainer");
		fillWrapper.transform.parent=parentTransform;
	}
	
	//绘制 障碍
	private void DrawBarriers(Transform parentTransform,UnitVO unitVO,Style style)
	{
		GameObject barrierUI=ResMgr.instance.GetBarrier(style);	
		Transform barrierContent=barrierUI.transform.Find("barrierContent");
		// The rendered width of barrierContent sets the size of one cell in the 3 by 3 by 3
		// barrier grid.
		float cellSize=barrierContent.renderer.bounds.size.x;
		Hashtable map=unitVO.barrierMap;
		if(map.Count>0)
		{	
			GameObject wrapper=SpawnByName("barrierContainer");
		    for(int i=1;i<4;i++)
		    {
			   for(int j=1;j<4;j++)
			   {
				  for(int k=1;k<4;k++)
				  {  
				  	   // barrierMap keys must equal Vector3.ToString() of the integer cell (i, j,
				  	   // k).
				  	   if(map.ContainsKey(new Vector3(i,j,k).ToString()))
				  	   {
							GameObject barriter=SpawnByPrefab(ResMgr.instance.GetBarrier(style));
							barriter.transform.parent=wrapper.transform;
							
							Vector3 barrierPosition=barriter.transform.localPosition;
							// With cellSize 2, cell (2,1,3) gets local (3, 0.1, 5), and the
							// wrapper offset of (-3, -0.1, -3) moves it to (0, 0, 2) relative to
							// the unit.
							float x=(i-1)*cellSize+cellSize/2;
							barrierPosition.x=x;
							float y=(j-1)*cellSize+0.1f;
							barrierPosition.y=y;
							float z=(k-1)*cellSize+cellSize/2;
							barrierPosition.z=z;
							barriter.transform.localPosition=barrierPosition;
							
							barriter.transform.localRotation=Quaternion.identity;
				  	   }
				  }
			   }
		    }
		    wrapper.transform.parent=parentTransform;
		    Vector3 wrapperPosition=wrapper.transform.localPosition;
		    // Cancels the +0.1 lift, so the bottom layer j=1 sits at the unit's own height.
		    wrapperPosition.y=-0.1f;
		    wrapperPosition.x=-cellSize*3/2;
		    wrapperPosition.z=-cellSize*3/2;
		    wrapper.transform.localPosition=wrapperPosition;
		    wrapper.transform.localRotation=Quaternion.identity;
	    }
	}
	
	//coin
	private void DrawCoins(Transform parentTransform,UnitVO unitVO,Style style)
	{
		GameObject trackUnitBox=ResMgr.instance.GetTrackGrid(style);	
		Vector3 boxSize=(trackUnitBox.transform.Find("trackGridBox").GetComponent(typeof(BoxCollider)) as BoxCollider).size;
		Hashtable coinsMap=unitVO.coinsMap;
		// The container is named coinContainer under coinUI, the path CheckUnit later looks up.
		GameObject wrapper=SpawnByName("coinContainer");
		wrapper.transform.parent=parentTransform;
	    Vector3 wrapperPosition=wrapper.transform.localPosition;
	    wrapperPosition.y=0;
	    wrapperPosition.x=-boxSize.x*3/2;
	    // 3/6 of the box depth, i.e. half of it, matching the grid wrapper's z shift.
	    wrapperPosition.z=-boxSize.z*3/6;
	    wrapper.transform.localPosition=wrapperPosition;
	    wrapper.transform.localRotation=Quaternion.identity;
	}
	
	private GameObject SpawnByPrefab(GameObject prefab)
	{
		return UnityEngine.Object.Instantiate(prefab) as GameObject;
	}
	
	private GameObject SpawnByName(string name)
	{
		return new GameObject(name);
	}
	
	private int GetCacheInitSize(UnitVO unitVO)
	{
		// The quotiety string sets the pool size: "0" gives 32, "1" gives 16, "2" gives 8, and any
		// other value, null included, gives 2.
		if(unitVO.quotiety=="0")
			return 32;
		else if(unitVO.quotiety=="1")
			return 16;
		else if(unitVO.quotiety=="2")
			return 8;
		else 
			return 2;
	}
	private void CheckUnit(CacheItem cacheItem)
	{
		GameObject go=cacheItem.gameObject;
		// Relies on the coinUI/coinContainer path that Draw and DrawCoins build. Any child under
		// that container is logged as an error.
		GameObject coinContainer=go.transform.Find("coinUI/coinContainer").gameObject;
		int childCnt=coinContainer.transform.childCount;
		if(childCnt>0)
			Debug.LogError("unit eror :"+childCnt);
	}
}
