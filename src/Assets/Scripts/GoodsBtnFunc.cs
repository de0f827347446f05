/*
 * Handles a store item click by attempting to buy the item with this id.
 */
using UnityEngine;

public class GoodsBtnFunc : MonoBehaviour
{
	public int index;
	public string id;
	public UIStoreCtl mStoreCtl;
	public UIShopCtl mShopCtl;
	
	public virtual void  OnGoodsClick ()
	{
		// When the purchase call returns false, the coin shop panel is opened instead. On success,
		// the coin count and this item's entry at index are refreshed.
		if (!PlayerDataMgr.Instance ().BuyGoods (id)) {
			GameSoundMgr.instance.PlayButtonSound ();
			mShopCtl.PanelShopShow ();
			
		} else {
			GameSoundMgr.instance.PlayBuyAndUpgrade ();
			mStoreCtl.UpdateCoin ();
			mStoreCtl.UpdateOneGood (index);
		}
	}

	public virtual void  Main ()
	{
	}
}
