/*
 * Loads visual styles from the Config/style XML resource into a list, once, through a lazily
 * created singleton. Each style element's attributes become the string fields of a Style. GetStyle
 * then finds a style by id. If the resource is missing, the list stays empty and every lookup
 * returns null.
 */
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class Style {
	
	[System.NonSerialized]
	public static string STYLE_PD = "1";
	
	[System.NonSerialized]
	public static string STYLE_TYPE_PD = "1";
	[System.NonSerialized]
	public static string STYLE_TYPE_SD = "2";
	
	[System.NonSerialized]
	public static string CHANGE_BG = "1";
	
	public string id;
	public string type;
	public string surface;
	public string edge;
	public string header;
	public string grid;
	public string barrier;
	public string coin;
	public string bg;
	public string changeBg;
    public string count;
    	
	public Style(string id,string type ,string surface , string edge , string header , string grid , string barrier , string coin , string bg,string changeBg,string count){	
		this.id = id;
		this.type = type;
		this.surface = surface;
		this.edge = edge;
		this.header = header;
		this.grid = grid;
		this.barrier = barrier;
		this.coin = coin;
		this.bg = bg;
		this.changeBg = changeBg;
        this.count = count;
	}
	
	
}


[System.Serializable]
public class StyleParser {
	[System.NonSerialized]
	private static StyleParser instance;
	
	/// <summary>
	/// Holds Style objects in file order, so GetStyle finds the earliest entry for an id.
	/// </summary>
	public Array styleList = new Array();
	
	public StyleParser () {
		Parse ();
	}
	
	public static StyleParser Instance () {
		if(instance == null){		
			instance = new StyleParser ();
		}
		return instance;
	}
	
	public virtual void Parse (){
		// Once styles are loaded, repeated calls return at once and do not add duplicates.
		if(styleList.length > 0 )return;
		TextAsset textAsset =  Resources.Load("Config/style") as TextAsset;
		if(textAsset != null ){
			XMLParser xmlParser = new XMLParser();
			XMLNode xmlNode = xmlParser.Parse(textAsset.text);
			
			// Selects the style children of the first root element.
			Array nodeList = xmlNode.GetNodeList("root>0>style");
			foreach(XMLNode node in nodeList){
				string id = node.GetValue("@id");
				string type = node.GetValue("@type");
				string surface = node.GetValue("@surface");
				string edge = node.GetValue("@edge");
				string header = node.GetValue("@header");
				string grid = node.GetValue("@grid");
				string barrier = node.GetValue("@barrier");
				string coin = node.GetValue("@coin");
				string bg = node.GetValue("@bg");
				string changeBg = node.GetValue("@changeBg");
                string count = node.GetValue("@count");

				Style style = new Style(id,type,surface,edge,header,grid,barrier,coin,bg,changeBg,count);
				
				styleList.Add(style);
			}
		}
	}
	
	/// <summary>
	/// Linear search that returns the first style whose id equals the argument, or null when none
	/// does.
	/// </summary>
	public virtual Style GetStyle (string id){
		foreach(Style style in styleList){
			if(style.id.Equals(id)){
				return style;
			}
		}
		return null;
	}
}
