/*
 * Serializable record holding a unit group, its UI object, a position and a style, all set by its
 * constructor.
 */
using UnityEngine;


[System.Serializable]
public class CoinItem {
		
		public UnitGroup unitGroup;
		public GameObject unitUI;
		public Vector3 pos = Vector3.zero; 
		public Style style;
		
		public CoinItem(UnitGroup unitGroup,GameObject unitUI,Vector3 pos,Style style){
			this.unitGroup = unitGroup;
			this.unitUI = unitUI;
			this.pos = pos;			
			this.style = style;
		}
		
};
