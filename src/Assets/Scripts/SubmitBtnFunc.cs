/*
 * On submit, strips commas from the score label text, requests the score view and sets GameUICtl's
 * cover view to OverViewFbLoading.
 */
using UnityEngine;

[System.Serializable]
public class SubmitBtnFunc : MonoBehaviour
{

	public SubmitBtnFunc()
	{
	}
	
	public virtual void OnSubmitClick()
	{
		string nameString = scoreLabel.text;
		nameString = nameString.Replace( ",", string.Empty ) ;
		GameProcsCtl.ViewScore();
		GameUICtl.mCoverView = UIView.OverViewFbLoading;
	}
	
	public UILabel scoreLabel;
	
	public UIFacebookCtl fbCtl;
}
