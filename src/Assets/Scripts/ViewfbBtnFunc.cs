/*
 * On click, requests the score view and sets the cover view to CoverViewFbLoading.
 */
using UnityEngine;

[System.Serializable]
public class ViewfbBtnFunc : MonoBehaviour
{
	public ViewfbBtnFunc() : base()
	{
		
	}
	
	public virtual void OnViewScoreClick()
	{
		GameProcsCtl.ViewScore();
		GameUICtl.mCoverView = UIView.CoverViewFbLoading;
	}
}
