/*
 * Starts a coin purchase for the pack in this button's slot.
 */
using UnityEngine;

public class ShopBtnFunc : MonoBehaviour
{
	public int coinNum;
	public int index;
 
	public virtual void  OnBuyCoinClick ()
	{
		// The index field is one-based, so slot 1 is passed as 0. The second argument is 1 during
		// a discount period and 0 otherwise.
		if (DiscountMgr.Instance ().IsInDiscountTime ())
			GameProcsCtl.BuyCoinClick (index - 1, 1);
		else
			GameProcsCtl.BuyCoinClick (index - 1, 0);
	}

	public virtual void  OnBuyTest ()
	{
        GameMgr.instance.BuyCoin("xrunner5");
	}

	public virtual void  Main ()
	{
	}
}
