/*
 * Runs the per-frame game loop. Each Update first advances TimeMng and copies its frame delta and
 * total time into static fields. It then updates the UI, the count display, the info display, the
 * over board and touch input, which read those fields.
 */
using UnityEngine;

[System.Serializable]
public class GamePlayCtl : MonoBehaviour {
	private GameInputHandler mGamePlayInputHandler;
	public TimeMng mTimeMng;
	public GameUICtl mGameUICtl;
	
 	public CrystalAddShow mCrystalAddShow;
 	
 	public kickBoxIfoShow mKickBoxIfoShow;
	//上一帧时间间隔
	static public float GAME_LAST_SPAN_TIME = 0;
	static public float GAME_TOTAL_TIME = 0;
	//结算界面
	public UIOverBoardCtl mOverBoard;
	public virtual void AwakeInit(){
		//得到输入处理类
		mGamePlayInputHandler = (GameInputHandler)GameObject.Find("ComScriptTarget").GetComponent(typeof(GameInputHandler));
	}
	
	public virtual void Start () {
		GAME_LAST_SPAN_TIME = 0;
		Init();
	}
	
	public virtual void Init(){
		 
		mTimeMng.Init();
	}

	public virtual void Update () {
		UpdateController();
		UpdateView();
	}
	
	//更新控制逻辑
	void UpdateController(){
		
		// 更新时间逻辑
		mTimeMng.UpdateFrame();
		// 更新全局时间
		GAME_LAST_SPAN_TIME = mTimeMng.getGameLastSpanTime();
		GAME_TOTAL_TIME = mTimeMng.getGameTime();
		
	}
	
	void UpdateView(){
		
		// StartCoroutine is called every frame, so a new coroutine starts each frame with that
		// frame's delta.
		StartCoroutine(mGameUICtl.UpdateFrame(GAME_LAST_SPAN_TIME));
		
		// 更新金币数量
		mCrystalAddShow.UpdateFrame();
		mKickBoxIfoShow.UpdateFrame();
		
		mOverBoard.UpdateFrame();
		mGamePlayInputHandler.OnTouch();
	}
	
	
	
	
	public virtual bool OnClick(Vector2 position,int touchPhase){
		return false;
	}

	public virtual void Main (){ }
}
