/*
 * Keeps a label with the number of obstacles smashed during an invincible round, then at the
 * round's end shows the obstacle score and settles it through the game manager once more than 1.5
 * seconds have passed. That end-of-round timer advances only when the owner calls UpdateFrame each
 * frame, and ResetShowEndScore stops it, so settlement happens once per round.
 */
using UnityEngine;

// 无敌时击碎障碍数显示, 无敌结束时显示并结算障碍得分 (同CrystalAddShow结算大金币)
[System.Serializable]
public class kickBoxIfoShow : MonoBehaviour {
	
	//击碎障碍数
	public GameObject mKickBoxObj;
	
	//障碍得分显示
	public GameObject mEndScoreShow;
	
	private int mKickNum;
	
	//是否显示障碍得分
	private bool mIfShowEndScore = false;
	
	private float mShowEndScoreTimeTemp = 0;
	
	public virtual void Init (){
		mKickBoxObj.SetActiveRecursively(false);
		ResetShowEndScore();
	}
	
	public virtual void StartOneInvincibleRound (){
		UpdateKickBoxNum(0);
		mKickBoxObj.SetActiveRecursively(true);
	}
	
	public virtual void UpdateKickBoxNum (int num){
		mKickNum = num;
		((UILabel)mKickBoxObj.GetComponent(typeof(UILabel))).text = ""+num;
	}
	
	public virtual void EndOneInvincibleRound (){
		mKickBoxObj.SetActiveRecursively(false);
		
		// The score uses the count last passed to UpdateKickBoxNum, so that count must be current
		// before the round is ended.
		int score = Rule.GetBarrierScore(mKickNum, GameUICtl.GetCurGameMulti(), GameMgr.instance.isBoostBeforeSettle);
		mEndScoreShow.SetActiveRecursively(true);
		((UILabel)mEndScoreShow.transform.FindChild("num").GetComponent(typeof(UILabel))).text = ""+score;
		
		mIfShowEndScore = true;
		mShowEndScoreTimeTemp = 0;
	}
	
	public virtual void UpdateFrame (){
		if(!mIfShowEndScore)return;
		
		mShowEndScoreTimeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
		if(mShowEndScoreTimeTemp > 1.5f)
		{
			GameMgr.instance.SettleBarrierDestroyScore();
			ResetShowEndScore();
		}
	}
	
	public virtual void ResetShowEndScore (){
		mIfShowEndScore = false;
		mShowEndScoreTimeTemp = 0;
		mEndScoreShow.SetActiveRecursively(false);
	}
}
