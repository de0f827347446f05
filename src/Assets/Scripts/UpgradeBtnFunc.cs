/*
 * At max level the button only plays a click. Otherwise it asks PlayerDataMgr to upgrade the id,
 * opens the shop if that fails, and refreshes the coins and this row if it succeeds.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeBtnFunc : MonoBehaviour
{
	public UpgradeBtnFunc() : base()
	{
		
	}
	
	public virtual void OnUpgradeClick()
	{
		if ( level == maxLevel ) // max level
		{
			GameSoundMgr.instance.PlayButtonSound();
			return;
		}
		
		if ( !PlayerDataMgr.Instance().Upgrade( id ) )
		{
			GameSoundMgr.instance.PlayButtonSound();
			mShopCtl.PanelShopShow();
			return;
		}
		GameSoundMgr.instance.PlayBuyAndUpgrade();
		mStoreCtl.UpdateCoin();
		mStoreCtl.UpdateOneUpgrade( index );
	}
	
	public virtual void UpdateLevel( int cur  , int total )
	{
		level = cur;
		maxLevel = total;
		
		// The float avoids integer division: level 2 of 5 gives a slider value of 0.4.
		float value = level;
		this.mUISlide.sliderValue  = ( value / total );
	}
	
	public int index;
	public string id;
	public UIStoreCtl mStoreCtl;
	public UIShopCtl mShopCtl;
	public UISlider mUISlide;
	public int level;
	public int maxLevel;
}
