/*
 * Reads barrier unit definitions from the Config/barrier XML resource when the shared instance is
 * built, and turns each into a UnitVO with its barrier, coin and grid cells as Hashtable keys.
 * Units are grouped by quotiety level into a grid map and an entity map, and each level's list
 * also takes in lower-level units read before it. Each entity level also gets a companion list
 * without ids containing "j". GetUnit draws a random unit from a clamped level.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class BarrierParser {
	[System.NonSerialized]
	private static BarrierParser instance;
	private Hashtable entityQuotietyMap = new Hashtable();
	private Hashtable gridQuotietyMap = new Hashtable();
	public Array unitVOList = new Array();
	
	private string NJ ="notjump";
	
	public BarrierParser () {
		Parse ();
	}
	
	public static BarrierParser Instance () {
		if(instance == null){
			
			instance = new BarrierParser ();
		}
		return instance;
	}
	
	public virtual void Parse (){
		TextAsset textAsset =  Resources.Load("Config/barrier") as TextAsset;
		if(textAsset != null ){
			XMLParser xmlParser = new XMLParser();
			XMLNode xmlNode = xmlParser.Parse(textAsset.text);
			Array nodeList = xmlNode.GetNodeList("root>0>units>0>unit");
			foreach(XMLNode node in nodeList){
				string id = node.GetValue("@id").ToString();
				string type = node.GetValue("@type").ToString();
				string quotiety = node.GetValue("@quotiety").ToString();
				string barriersStr = node.GetValue("@barriers");
				string gridsStr = node.GetValue("@grids");
				string coinsStr = node.GetValue("@coins");

				Hashtable grids = new Hashtable();
				// Grid cells are kept only for grid-type units, as raw comma-separated tokens;
				// empty tokens from stray commas are skipped.
				if(type.Equals(UnitVO.TYPE_GRID)&& gridsStr!=null && gridsStr != string.Empty){
					Array gridArray = gridsStr.Split(',');
					foreach(var _g in gridArray){
						if(!_g.Equals(string.Empty)){
							grids.Add(_g.ToString(),"1");
						}
					}
				}
				
				Hashtable coins = new Hashtable();
				
				if(coinsStr != null){
					Array coinArray = coinsStr.Split(',');
					foreach(string _c in coinArray){
						int pos =  int.Parse(_c);
						// Each number packs a cell as three decimal digits via integer division,
						// e.g. 213 gives (2, 1, 3); the vector's string form is the key, and a
						// repeated cell makes Hashtable.Add throw.
						coins.Add(new Vector3(pos/100,pos%100/10,pos%10).ToString(),"1");
					}
				}
				
				Hashtable barriers = new Hashtable();
				if(barriersStr != null){
					Array barrierAarray = barriersStr.Split(',');
					if(barrierAarray.length > 0){
						foreach(string _b in barrierAarray){
							int pos =  int.Parse(_b);
							barriers.Add(new Vector3(pos/100,pos%100/10,pos%10).ToString(),"1");
						}
					}
				}
				
				UnitVO unitVO = new UnitVO(id,type,barriers,grids,coins,quotiety);
				
				Array unitVOArray = null;
				Hashtable targetMap = unitVO.type.Equals(UnitVO.TYPE_GRID)?gridQuotietyMap:entityQuotietyMap;	
				unitVOArray	=targetMap[unitVO.quotiety] as Array;
				
				// A level's list is created when that level first appears and is seeded with the
				// units already stored under levels 1 to quotiety-1. Lower-level units read
				// afterwards are not copied into it.
				if(unitVOArray==null){					
					unitVOArray= new Array();
					for(int i = 1; i <int.Parse(quotiety) ;i++){
						Array array = targetMap[i.ToString()] as Array;
						if(array !=null){
						
							int length = array.length;	
							for(int j=0;j<length;j ++){					
								unitVOArray.Add(array[j] as UnitVO);
							}	
						}
					}

					targetMap.Add(unitVO.quotiety,unitVOArray);
				}
				
				unitVOArray.Add(unitVO);
				unitVOList.Add(unitVO);
			}

		}
		
		
		
		// The notjump entries are gathered first and added after the loop, because adding to the
		// Hashtable while enumerating it would throw.
		Array idList =new Array();
		Array roadList =new Array();
		
		foreach(DictionaryEntry entry in entityQuotietyMap){
			string query = entry.Key as string;
			Array array = entry.Value as Array;
			
			string njQuotiey = query+NJ;
			
			Array njArray = new Array();
			foreach(UnitVO unitVO in array){
				if(!unitVO.id.Contains("j")){
					njArray.Add(unitVO);
				}
			}
			
			idList.Add(njQuotiey);
			roadList.Add(njArray);
			
		}
		
		int start = idList.length;
		for(int i = 0;i<start;i ++){
			entityQuotietyMap.Add(idList[i],roadList[i]);
		}
	}
	
	public virtual UnitVO GetUnit (string type , string quotiety , bool isNotJump ){
		Hashtable targetMap = type.Equals(UnitVO.TYPE_GRID)?gridQuotietyMap:entityQuotietyMap;	
		int pos =  int.Parse(quotiety);

		if(type.Equals(UnitVO.TYPE_GRID)){
			// Entity maps hold two keys per level (n and n+notjump), hence halving Count. For
			// example, three levels give Count 6 and a cap of 2, which assumes levels are numbered
			// from 0 upward.
			pos = Mathf.Min(pos,targetMap.Count-1);
		}else{
			pos = Mathf.Min(pos,targetMap.Count/2-1);
		}
		
		Array target = targetMap[pos.ToString()] as Array;
		
		if(!type.Equals(UnitVO.TYPE_GRID)){
			if(isNotJump){
				target = targetMap[pos.ToString()+NJ] as Array;			
			}
		}
		
		if(target == null)Debug.LogError("list is null# isnotjump: "+isNotJump+",type:"+type+",quotiety:"+quotiety);
		
		// Random.value * 100 lies in 0..100, and taking the remainder by the list length yields an
		// index below that length.
		int index = (int)((Random.value *100 ) %(target.length -0) );
		return target[index] as UnitVO;
	}
	
	public virtual UnitVO GetUnitByShunType (int shunType){
		string id=System.String.Empty;
		if(shunType == DataConstant.SHUN_TYPE_ALL){
			id ="lrm";
		}else if(shunType == DataConstant.SHUN_TYPE_LEFT){
			id ="l";
		}else if(shunType == DataConstant.SHUN_TYPE_RIGHT){
			id ="r";
		}else if(shunType == DataConstant.SHUN_TYPE_JUMP){
			id ="jlrm";
		}		
		
		// Returns the first unit in file order whose id matches, or null after a log if none does.
		foreach(UnitVO unitVO in unitVOList){
			if(unitVO.id.Equals(id)){
				return unitVO;
			}
		}	
		Debug.LogError("can't find unit by shun type"+shunType+",id:"+id);
		return null;
	}
	
	
}
