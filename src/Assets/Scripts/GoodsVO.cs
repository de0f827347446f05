/*
 * A goods entry from config; count stays zero until saved player data is merged.
 */
using System;

[Serializable]
public class GoodsVO
{	
	
	public string id;
	public string icon;
	public string desc;
	public float price;
	public string param;
	public int count;
    
    public GoodsVO()
    {
        count = 0;
    }
    
}
