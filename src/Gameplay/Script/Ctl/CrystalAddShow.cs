/*
 * Drives a pulsing count label and a two-stage end-score reveal, both advanced each frame from the
 * frame delta that GamePlayCtl publishes. StartGameInit must run first: it zeroes the label, sets
 * its base scale from the platform size and hides the end-score panel. UpdateCrystallNum starts or
 * extends a pulse that grows the label toward a peak, shrinks it back to scale 1, then holds for
 * 0.3 s. InitShowEndScoreCalc places and fades in the end panel; UpdateShowEndScore then slides it
 * after 1.5 s and settles the score 0.4 s later.
 */
using UnityEngine;

[System.Serializable]
public class CrystalAddShow : MonoBehaviour {
	
	public GameObject mCrystalObj;
	
	
	private float baseScale;
	//比例参数
	private float ScaleMinTemp;
	
	private bool scaleBigger;
	private bool show;
	
	//比例参数
	private float scaleMaxTemp;
	private float scaleTemp;
	private float scaleSpeed;
	
	//延时显示
	private bool checkDelay;
	//延时时间
	private float checkDelayTimeTemp;
	//计算数字宽度
	public CalcNumWidth mCalcNumWidth;
	
	//总得分显示
	public GameObject mEndScoreShow;
	
	//是否显示总得分
	private bool mIfShowEndScore = false;
	
	private float mShowEndScoreTimeTemp = 0;
	//显示阶段
	private float mShowEndScoreStep = 0;
	
	
	public virtual void  StartGameInit (){
		
		((UILabel)mCrystalObj.GetComponent(typeof(UILabel))).text = ""+0;
	
		
		mCrystalObj.transform.localScale = new Vector3(AndroidIosCtl.GetCrystalSize() ,AndroidIosCtl.GetCrystalSize(), 1);
		baseScale = mCrystalObj.transform.localScale.x;
		ScaleMinTemp = 1;
		checkDelay = false;
		
		mEndScoreShow.SetActiveRecursively(false);
		
		show = false;
		ResetShowEndScore();
	}
	
	/// <summary>
	/// The end-score timer is advanced before the early return, so it keeps running when no pulse
	/// is active.
	/// </summary>
	public virtual void UpdateFrame () {
		UpdateShowEndScore();
		
		if(!show)
		{
			return;
		}
		//延时观察	
		if(checkDelay)
		{
			// A count that arrives during this hold clears checkDelay in UpdateCrystallNum and
			// extends the pulse instead of ending it.
			checkDelayTimeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
			if(checkDelayTimeTemp > 0.3f)
			{
				show = false;
				checkDelay = false;
			}
			return;
		}
		
		//比例判断
		if(scaleBigger)
		{
			scaleTemp += scaleSpeed * GamePlayCtl.GAME_LAST_SPAN_TIME;
			if(scaleTemp >= scaleMaxTemp)
			{
				scaleTemp = scaleMaxTemp;
				scaleBigger = false;
				
			}
		}else{
			scaleTemp -= scaleSpeed * GamePlayCtl.GAME_LAST_SPAN_TIME;
			if(scaleTemp <= ScaleMinTemp)
			{
				scaleTemp = ScaleMinTemp;
				scaleBigger = true;
				checkDelay = true;
				checkDelayTimeTemp = 0;
			}
		}
		
		// 设置比例
		
		float scaleV = baseScale * scaleTemp ;
		// The label's base scale is multiplied by the pulse factor on x and y separately, and z
		// keeps its value.
		Vector3 scale = mCrystalObj.transform.localScale;
		scale.x  = scaleV;
		mCrystalObj.transform.localScale = scale;
			
		scaleV = baseScale * scaleTemp ;
		scale = mCrystalObj.transform.localScale;
		scale.y  = scaleV;
		mCrystalObj.transform.localScale = scale;
	}
	
	//显示最后得分
	void UpdateShowEndScore()
	{
		if(!mIfShowEndScore)return;
		
		mShowEndScoreTimeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
		switch((int)mShowEndScoreStep)	
		{
			case 0:
				// Stage 0 waits 1.5 s after the fade-in, then slides the panel and plays the color
				// tweens in reverse.
				if(mShowEndScoreTimeTemp > 1.5f)
				{
					mShowEndScoreStep = 1;
			
					mShowEndScoreTimeTemp = 0;
					((PanelMove)mEndScoreShow.GetComponent(typeof(PanelMove))).MoveForward(0);
			
					((TweenColor)mEndScoreShow.transform.FindChild("num").GetComponent(typeof(TweenColor))).Play(false);
					((TweenColor)mEndScoreShow.transform.FindChild("UISprite").GetComponent(typeof(TweenColor))).Play(false);
			
		 	
				}
				break;
			case 1:
				if(mShowEndScoreTimeTemp > 0.4f)
				{
					// Stage 1 waits 0.4 s more, settles the score once and resets, so each
					// InitShowEndScoreCalc leads to one settlement.
					GameMgr.instance.SettleCoinScore();
					ResetShowEndScore();
				}
				break;
		}
	}
	
		
	/// <summary>
	/// The panel starts left by the width of the current score plus the width of num, and ends 50
	/// units to the right of that; label scales are cast to int for the width calculation.
	/// </summary>
	public virtual void InitShowEndScoreCalc (System.Object num)
	{
		ResetShowEndScore();
		
		((PanelMove)mEndScoreShow.GetComponent(typeof(PanelMove))).mStartPos = -mCalcNumWidth.GetNumWidth((int)GameMgr.instance.GetScore(),(int) mCrystalObj.transform.localScale.x)  - ( mCalcNumWidth.GetNumWidth(System.Convert.ToInt32(num),(int) mEndScoreShow.transform.FindChild("num").localScale.x));
			
		((PanelMove)mEndScoreShow.GetComponent(typeof(PanelMove))).mEndPos = ((PanelMove)mEndScoreShow.GetComponent(typeof(PanelMove))).mStartPos + 50;
			
		((PanelMove)mEndScoreShow.GetComponent(typeof(PanelMove))).ResetStartPos();
		
		
		
		
		mEndScoreShow.SetActiveRecursively(true);
		
		
		((UILabel)mEndScoreShow.transform.FindChild("num").GetComponent(typeof(UILabel))).text = ""+num;
		
		((TweenColor)mEndScoreShow.transform.FindChild("num").GetComponent(typeof(TweenColor))).Play(true);
		((TweenColor)mEndScoreShow.transform.FindChild("UISprite").GetComponent(typeof(TweenColor))).Play(true);
		
		
		
		mIfShowEndScore = true;
	}
	
	public virtual void ResetShowEndScore()
	{
		mIfShowEndScore = false;
		mShowEndScoreTimeTemp = 0;
		mShowEndScoreStep = 0;
	}
			
	public virtual void UpdateCrystallNum (int num)
	{
		// 更新数字
		((UILabel)mCrystalObj.GetComponent(typeof(UILabel))).text =  ""+num;
		scaleBigger = true;
		// While a pulse is running or holding, each new count raises the peak by 0.04 up to 1.3;
		// otherwise a new pulse starts at 1 with peak 1, so the first count does not visibly grow
		// the label.
		if(show || checkDelay)
		{
			scaleMaxTemp += 0.04f;
			if(scaleMaxTemp > 1.3f)
			{
				scaleMaxTemp = 1.3f;
			}
		}else{
			show = true;
			scaleTemp = ScaleMinTemp;
			scaleMaxTemp = 1;
		}
		
		// A full swing from 1 to the peak takes 0.15 s: a peak of 1.04 gives a speed of 0.04 /
		// 0.15 ≈ 0.27 per second.
		scaleSpeed =(scaleMaxTemp- ScaleMinTemp)/0.15f ;
		checkDelay = false;
	}
	
	public virtual string GetCrystalNum ()
	{
			return ((UILabel)mCrystalObj.GetComponent(typeof(UILabel))).text ;
	}
	
	public virtual void Main (){
	
	}
	
}
