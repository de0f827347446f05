/*
 * Runs the end-of-game board: it slides the board in and out, shows an achievement banner, and
 * then counts the multiplier label up once per completed task. startGameInitMulti sets the
 * starting value and Init arms the banner. UpdateFrame, called from outside each frame, advances
 * both the two-second banner wait and the label pulse. When the banner's tween finishes it calls
 * ShowAddMulti, which starts the pulses.
 */
using UnityEngine;

[System.Serializable]
public class UIOverBoardCtl : MonoBehaviour {
	
	public PanelMove UIOverBoard;
	
	public UILabel UILabelRmulti;
	
	public GameObject[] BtnShadowOverList;
	
	private bool inGainAchivsShow;
	private float gainAchivsShowTimeTemp;
	/// <summary>
	/// Cached in Start; Init and the update methods use it, so Start must run before them.
	/// </summary>
	private Transform BoardTransform;
	
	private int TaskCurNum;
	private bool showAddMulti;
	private int AddNum;
	private bool showBigger;
	private float scaleTemp;
	private float scaleSpeed;
	
	public void Start(){
		BoardTransform = UIOverBoard.gameObject.transform;
	}
	
	public void Reset (){
		inGainAchivsShow = false;	
	}
	
	/// <summary>
	/// A count of 0 shows the uncompleted cup and no banner. A count N above 0 also shows the
	/// banner with sprite achivscomp_N and queues N multiplier steps.
	/// </summary>
	public void Init (int compTaskNum){
		InitCupShow();	
		Transform showTransform = UIOverBoard.gameObject.transform.FindChild("board/AchivsShow");
		if(compTaskNum == 0){
			BoardTransform.FindChild("board/AchivsShow/Button-Achivs-cup").GetComponent<UISprite>().spriteName = "achivs_cup_uncomp";
		}
		else{
			BoardTransform.FindChild("board/AchivsShow/Button-Achivs-cup").GetComponent<UISprite>().spriteName = "achivs_cup_comp";
			BoardTransform.FindChild("GainAchivs").gameObject.SetActiveRecursively(true);
			ResetCupShow();
			BoardTransform.FindChild("GainAchivs/UILabel").GetComponent<UISprite>().spriteName = "achivscomp_" + compTaskNum;
			AddNum = compTaskNum;
		}
	}
	
	private void ResetCupShow(){
		BoardTransform.FindChild("GainAchivs").localPosition = AndroidIosCtl.GetOverGainAchivsAnimStartPos();
		inGainAchivsShow = true;
		gainAchivsShowTimeTemp = 0;
	}
	
	private void UpdateGainAchivs(){
		if(!inGainAchivsShow) return;
		gainAchivsShowTimeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
		// After about two seconds of accumulated frame time, a TweenPosition is added that starts
		// from the banner's start position and calls ShowAddMulti on this object when done.
		if(gainAchivsShowTimeTemp > 2){
			inGainAchivsShow = false;
			BoardTransform.FindChild("GainAchivs").gameObject.AddComponent(typeof(TweenPosition));
			((TweenPosition)BoardTransform.FindChild("GainAchivs").gameObject.GetComponent(typeof(TweenPosition))).from = AndroidIosCtl.GetOverGainAchivsAnimStartPos();
			((TweenPosition)BoardTransform.FindChild("GainAchivs").gameObject.GetComponent(typeof(TweenPosition))).eventReceiver = this.transform.gameObject;
			((TweenPosition)BoardTransform.FindChild("GainAchivs").gameObject.GetComponent(typeof(TweenPosition))).callWhenFinished = "ShowAddMulti";
		}
	}
	
	public void startGameInitMulti(){
		showAddMulti = false;
		AddNum = 0;
		// Starts one above the finished objective count, so with 3 finished the label shows 4.
		TaskCurNum = PlayerDataMgr.Instance().GetFinishedObjectiveCount() + 1;
		UILabelRmulti.text = string.Empty + TaskCurNum;
		scaleTemp = 1;
	}
	
	private void InitCupShow(){
		// Removes a tween left from an earlier show so that UpdateGainAchivs adds a fresh one.
		if(BoardTransform.FindChild("GainAchivs").GetComponent(typeof(TweenPosition)) != null) 
			Destroy(BoardTransform.FindChild("GainAchivs").GetComponent(typeof(TweenPosition)));
    }
    
	public void ResetPos(){
		UIOverBoard.ResetStartPos();
	}
	
	public void ShowBoard(float delay){
		UIOverBoard.gameObject.SetActiveRecursively(true);
		InitOverBtnShadow();
		UIOverBoard.MoveForward(delay);
	}
	
	public bool isOverBoardInShow(){
		return UIOverBoard.gameObject.active;
	}
	
	public void EndShowBoard(float delay){
		UIOverBoard.MoveBack(delay);
	}
	
	private void InitOverBtnShadow(){
		for(int i = 0;i < BtnShadowOverList.Length;i++){
			BtnShadowOverList[i].SetActiveRecursively(false);
		}
	}
	
	public void ShowAddMulti(){
		// No completed tasks means no pulse and the banner stays as it is.
		if(AddNum == 0) return;
		showAddMulti = true;
		showBigger = true;
		scaleSpeed = 2.5f;
		addOneMultiShow();
		BoardTransform.FindChild("GainAchivs").gameObject.SetActiveRecursively(false);
	}
	
	private void addOneMultiShow(){
		TaskCurNum++;
		UILabelRmulti.text = string.Empty + TaskCurNum;
	}
	
	public void UpdateFrame(){
		UpdateGainAchivs();
		if(showAddMulti){
			if(showBigger){
				// Each pulse grows the scale from 1 to 1.5 at 2.5 per second and shrinks it back,
				// about 0.2 seconds each way. Each finished pulse uses up one AddNum and, if any
				// remain, adds one to the label and starts another. With AddNum 2 and the label at
				// 4, the label reads 5 and then 6.
				scaleTemp += scaleSpeed * GamePlayCtl.GAME_LAST_SPAN_TIME;
				if(scaleTemp > 1.5f){
					scaleTemp = 1.5f;
					showBigger = false;
				}
			}
			else{
				scaleTemp -= scaleSpeed * GamePlayCtl.GAME_LAST_SPAN_TIME;
				if(scaleTemp < 1f){
					scaleTemp = 1;
					AddNum -- ;
					if(AddNum == 0) showAddMulti = false;
					else{
						showBigger = true;
						addOneMultiShow();
					}
				}
			}
			Vector3 labelScale = UILabelRmulti.gameObject.transform.localScale;
			// The label's base size is 32, so it swings between 32 and 48.
			labelScale.x = 32 * scaleTemp;
			labelScale.y = 32 * scaleTemp;
			UILabelRmulti.gameObject.transform.localScale = labelScale;
		}
	}
}
