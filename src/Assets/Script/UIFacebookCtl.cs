/*
 * Drives the leaderboard panel and its submit/loading overlay. SubmitStartLoading sets
 * isInSubmitLoading and shows the loading child of submitObj. UpdateScoreList then parses the
 * response, fills the player's own row, switches the cover view from its loading state to the
 * leaderboard through PanelFacobookShow, and builds rows in pages of 25. The shared cancelSubmit
 * counter decides which of the cancel, fail and end-loading paths still act: once it is 2, those
 * paths return early. GameUICtl.mCoverView is read and written throughout so the panel swaps with
 * either the rank board or the over board.
 */
using UnityEngine;
using System.Collections;
using LitJson;

[System.Serializable]
public class UIFacebookCtl : MonoBehaviour {
	
	public GameUICtl mGameUICtl;
	public GameObject UIFacobook;
	public PanelMove PanelFacobook;
	
	/// <summary>
	/// Row objects indexed by rank minus one. Slots 0 and 1 are the scene rows mFbItem0 and
	/// mFbItemTemp; later slots are clones made on demand and kept for reuse.
	/// </summary>
	GameObject[] mFbUIItems;
	public GameObject mFbGrid;
	public GameObject mFbItem0;
	public GameObject mFbItemTemp;
	
	public GameObject mFbMEItem;
	
	public GameObject mShowMoreItem;
	
	public UIOverBoardCtl mUIOverBoardCtl;
	public UIRankBoardCtl mRankBoardCtl;
	
	public GameObject[] mInvis;
	
	public GameObject submitObj;
	private float submitTimeTemp;
	private bool isInSubmitLoading;
	
	/// <summary>
	/// Progress token for the current request. ShowLoading and SubmitStartLoading set it to 1,
	/// CancelSubmit and UpdateScoreList add one, and EndShowLoading and CancelShare set it to 2. At
	/// 2, SubmitFail, EndShowLoading and CancelShare do nothing.
	/// </summary>
	private int cancelSubmit;
	
	/// <summary>
	/// Number of rows already shown; AddFbItems starts its next page from here.
	/// </summary>
	private int curShowItemNum;
	
	/// <summary>
	/// The JSON "data" array from the last accepted response; each entry is read for user.name,
	/// user.id and score.
	/// </summary>
	JsonData leaderBoardData;
	
	public void ResetPos(){
		PanelFacobook.ResetStartPos();
	}

	public void SetActive(bool show){
		UIFacobook.SetActiveRecursively(show);
	}
	
	public void ShowFacebook(float delay){
		SetActive(true);
        InitInvisFacebookBtnShadow();
		PanelFacobook.MoveForward(delay);
	}
	
	public void EndShowFacebook(float delay){
		PanelFacobook.MoveBack(delay);
	}
	
	public void PanelFacobookShow(){
		// Only the two loading views move on. The loading state records whether the request came
		// from the over board or the rank board, and that is the board hidden here.
		if(GameUICtl.mCoverView == UIView.OverViewFbLoading){
			GameUICtl.mCoverView = UIView.OverViewFb;
			
			mUIOverBoardCtl.EndShowBoard(0);
			ShowFacebook(0.4f);
		}
		else if(GameUICtl.mCoverView == UIView.CoverViewFbLoading){
			GameUICtl.mCoverView = UIView.CoverViewFb;
			mRankBoardCtl.EndShowRank();
			ShowFacebook(0.4f);
		}
		else{
			
		}
	}
	
	/// <summary>
	/// Reverse of PanelFacobookShow: returns to whichever board the leaderboard replaced.
	/// </summary>
	public void PanelFacobookEndShow(){
		if(GameUICtl.mCoverView == UIView.CoverViewFb){
			GameUICtl.mCoverView = UIView.CoverViewRank;
			EndShowFacebook(0);
			mRankBoardCtl.ShowRank();
		}
		else if(GameUICtl.mCoverView == UIView.OverViewFb){
			GameUICtl.mCoverView = UIView.OverViewIfo;
			EndShowFacebook(0);
			mUIOverBoardCtl.ShowBoard(0.4f);
		}
		else{
			
		}
	}
	
	private void InitInvisFacebookBtnShadow(){
		for(int i = 0;i < mInvis.Length;i++){
			mInvis[i].SetActiveRecursively(false);
		}
	}

    /// <summary>
    /// Clones are created once and kept across loads; each load restarts paging at row 0.
    /// </summary>
    private void InitFbArray() {
        if(mFbUIItems == null) {
            mFbUIItems = new GameObject[300];
            mFbUIItems[0] = mFbItem0;
            mFbUIItems[1] = mFbItemTemp;
        }

        curShowItemNum = 0;

        AddFbItems();
    }

    public void AddFbItems() {
        // Pages of 25: with 60 entries, successive calls end at 25, 50 and then 60, where the end
        // is clamped and the show-more row is hidden.
        int tNum = curShowItemNum + 25;
        if(tNum >= leaderBoardData.Count) {
            tNum = leaderBoardData.Count;
            mShowMoreItem.SetActiveRecursively(false);
        }
        else{
            mShowMoreItem.SetActiveRecursively(true);
        }
        //hide the template item
        if(leaderBoardData.Count == 1){
            mFbUIItems[1].SetActiveRecursively(false);
        }
        
        //show the on board object
        GameObject templateObj = null;
        // Starts at the first unshown row so earlier pages stay. Every existing row past the new
        // end is hidden, which clears rows left over from a longer earlier board.
        for(int i = curShowItemNum;i < 300;i++){
            if(i < tNum){
                if(mFbUIItems[i] == null){
                    templateObj = (GameObject)Object.Instantiate(mFbItemTemp);
                    // Zero-padded names such as ItemFB000000012 make alphabetical order match rank
                    // order.
                    templateObj.name = "ItemFB" + FixName(i+1);
                    templateObj.transform.parent = mFbGrid.transform;
                    templateObj.transform.localScale = mFbItemTemp.transform.localScale;
                    templateObj.transform.localPosition = mFbItemTemp.transform.localPosition;
                    mFbUIItems[i] = templateObj;
                }
                UpdateOneItem(leaderBoardData[i], i);
            }
            else{
                if(mFbUIItems[i] != null){
                    mFbUIItems[i].SetActiveRecursively(false);	
                }
            }
        }
        
        // Reposition lays the grid out again after rows were added or hidden.
        UIGrid mGrid = (UIGrid)mFbGrid.GetComponent(typeof(UIGrid));
        mGrid.Reposition();

        curShowItemNum = tNum;
    }

    private void UpdateOneItem(JsonData data, int i) {
        UILabel scoreLabel = mFbUIItems[i].transform.FindChild("UILabel-score").GetComponent<UILabel>();
        Color scoreColor = scoreLabel.color;
        // The first three ranks get one score colour and the rest another; UpdateScoreList applies
        // the same pair to the player's row.
        if(i < 3) {
            scoreColor.r = 0.9882353f;
            scoreColor.g = 0.8156863f;
            scoreColor.b = 0.15294118f;
        }
        else {
            scoreColor.r = 0.09411765f;
            scoreColor.g = 0.81960785f;
            scoreColor.b = 1f;
        }
        scoreLabel.color = scoreColor;

        mFbUIItems[i].transform.FindChild("UILabel-index").GetComponent<UILabel>().text = (i+1) + ".";

        mFbUIItems[i].transform.FindChild("UILabel-name").GetComponent<UILabel>().text = data["user"]["name"].ToString();
        mFbUIItems[i].transform.FindChild("UILabel-score").GetComponent<UILabel>().text = data["score"].ToString();
    }
	
	/// <summary>
	/// Pads index with leading zeros to nine characters. For example, 12 has two digits, so seven
	/// zeros are added, giving 000000012.
	/// </summary>
	private string FixName(int index){
		string re = string.Empty;
		int len = 0;
		int tIndex = index;
		if(tIndex == 0) len = 1;
		else{
			while(tIndex != 0){
				tIndex/=10;
				len++;
			}
		}
		
		len = 9 - len;
		
		while(len != 0){
			re += "0";
			len--;
		}
		
		re += string.Empty + index;
		
		return re;
	}
	
	/// <summary>
	/// Must run before the response arrives, because UpdateScoreList ignores any response while
	/// isInSubmitLoading is false.
	/// </summary>
	public void SubmitStartLoading(){
		cancelSubmit = 1;
		submitTimeTemp = 0;
		isInSubmitLoading = true;
		ShowLoading();
	}
	
	public IEnumerator SubmitFail(){
		// Does nothing once the request has ended or been cancelled.
		if(cancelSubmit == 2) yield break;
		if(GameUICtl.mCoverView == UIView.CoverViewFbLoading) GameUICtl.mCoverView = UIView.CoverViewRank;
		else if(GameUICtl.mCoverView == UIView.OverViewFbLoading) GameUICtl.mCoverView = UIView.OverViewIfo;
		isInSubmitLoading = false;
		// Deactivating the whole tree and then re-enabling only the root leaves just the child
		// enabled next visible.
		submitObj.SetActiveRecursively(false);
		submitObj.active = true;
		submitObj.transform.FindChild("sharefail").gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.8f);
		submitObj.SetActiveRecursively(false);
	}
	
	
	/// <summary>
	/// Adds one, so after ShowLoading's 1 the token becomes 2 and a later SubmitFail or
	/// EndShowLoading returns early.
	/// </summary>
	public void CancelSubmit(){
		cancelSubmit++;
		submitObj.SetActiveRecursively(false);
		if(GameUICtl.mCoverView == UIView.CoverViewFbLoading) GameUICtl.mCoverView = UIView.CoverViewRank;
		else if(GameUICtl.mCoverView == UIView.OverViewFbLoading) GameUICtl.mCoverView = UIView.OverViewIfo;
	}

    public void UpdateScoreList(string str) {
        // Only the first response after SubmitStartLoading is handled; duplicates and responses
        // arriving after SubmitFail are dropped.
        if(!isInSubmitLoading) {
            return;
        }        
        isInSubmitLoading = false;

        // The string is the JSON and the player's user id joined by '#'; the id picks the player's
        // entry for the ME row.
        string[] strArr = str.Split('#');
        JsonData jd = JsonMapper.ToObject(strArr[0]);
        leaderBoardData = jd["data"];

        cancelSubmit++;

        // If no entry matches the id, the ME row keeps its previous contents.
        for(int i = 0;i < leaderBoardData.Count;i++){
            if(leaderBoardData[i]["user"]["id"].ToString().Equals(strArr[1])){
                UILabel meScoreLabel = mFbMEItem.transform.FindChild("UILabel-score").GetComponent<UILabel>();
                Color meColor = meScoreLabel.color;
                float regv = 0.09411765f;
                if(i < 3) regv = 0.9882353f;
                meColor.r = regv;
                regv = 0.81960785f;
                if(i < 3) regv = 0.8156863f;
                meColor.g = regv;
                regv = 1f;
                if(i < 3) regv = 0.15294118f;
                meColor.b = regv;
                meScoreLabel.color = meColor;

                mFbMEItem.transform.FindChild("UILabel-index").GetComponent<UILabel>().text = (i + 1) + ".";
                mFbMEItem.transform.FindChild("UILabel-name").GetComponent<UILabel>().text = "ME";
                mFbMEItem.transform.FindChild("UILabel-score").GetComponent<UILabel>().text = leaderBoardData[i]["score"].ToString();
                break;
            }
        }

        submitObj.SetActiveRecursively(false);
        // Switches the view before building rows; PanelFacobookShow only acts while the cover view
        // is still in a loading state.
        PanelFacobookShow();
        InitFbArray();
    }


    public void InviteFriends(){
		GameProcsCtl.InviteFriends();
	}
	
	public void ShowLoading(){
		cancelSubmit = 1;
		submitObj.SetActiveRecursively(false);
		submitObj.active = true;
		submitObj.transform.FindChild("loading").gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// A null or empty desc just hides the overlay; otherwise desc is shown in the fail panel for
	/// 0.8 seconds.
	/// </summary>
	public IEnumerator EndShowLoading(string desc){
		if(cancelSubmit == 2){
            Debug.Log("EndShowLoading 1111");
			yield break;
		}
		cancelSubmit = 2;
		if(GameUICtl.mCoverView == UIView.CoverViewFbLoading) GameUICtl.mCoverView = UIView.CoverViewRank;
		else if(GameUICtl.mCoverView == UIView.OverViewFbLoading) GameUICtl.mCoverView = UIView.OverViewIfo;
		if(desc == null || desc.Equals(string.Empty)){
			submitObj.SetActiveRecursively(false);
		}
		else{
			submitObj.SetActiveRecursively(false);
			submitObj.active = true;
			submitObj.transform.FindChild("sharefail").gameObject.SetActiveRecursively(true);
			submitObj.transform.FindChild("sharefail/UILabel-desc").GetComponent<UILabel>().text = string.Empty + desc;
			yield return new WaitForSeconds(0.8f);
			submitObj.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Skips if the request already ended; otherwise marks it ended, so a late EndShowLoading does
	/// nothing.
	/// </summary>
	public void CancelShare(){
		if(cancelSubmit == 2) return;
		cancelSubmit = 2;
		submitObj.SetActiveRecursively(false);
		if(GameUICtl.mCoverView == UIView.CoverViewFbLoading) GameUICtl.mCoverView = UIView.CoverViewRank;
		else if(GameUICtl.mCoverView == UIView.OverViewFbLoading) GameUICtl.mCoverView = UIView.OverViewIfo;
	}
}
