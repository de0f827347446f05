/*
 * Runs one round of a runner game as a singleton MonoBehaviour that moves through the states
 * Cover, Start, Running, Paused and Dead. GameStart resets the scene systems and builds a fresh
 * GameRoundInfo, then schedules StartRun by name with Invoke; Pause, QuitGame and ReturnMenu
 * cancel that pending call. Pickup, barrier and boost events add counts to roundInfo, and the
 * difficulty methods work from gameTime and passBarrierCount. Update pushes score, guide hints and
 * objective completions to GameUICtl, and Pause and GameOver write roundInfo to PlayerDataMgr.
 */
using UnityEngine;
using UnityScript.Lang;

public class GameMgr : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach it from their Start methods.
	/// </summary>
	public static GameMgr instance;
	
	public bool isTest; //don't build it.
	
	
	public float testPlayerSpeed = -1;
	public bool openPhyLog;
	public bool openFps;
	public bool oepnDebugGUI;
	public bool openMoney;
	public bool openSpaceJump;
	public bool openObjective;
	public bool openDiscount;
	public bool openPurchaseTest;
	
	public bool loaded = false;
	
	/// <summary>
	/// Floor on the reaction time returned by GetTimeQuotiety.
	/// </summary>
	public float MIN_RESPONSE_TIME = 0.6f;
    /// <summary>
    /// Seconds spent in the Start state before StartRun switches to Running.
    /// </summary>
    float TIME_START = 4;
	float TIME_CHECK_TASK = 0.5f;

    Texture gameOverTexture;
    Texture gameStartTexture;
    public float maxMoveSpeed = 12f;
    public float verMoveSpeed;
	// prepare for settle
	public bool	isBoostBeforeSettle;
	
	// inner value
    float lastStartTime;
    float gameTime;
    /// <summary>
    /// Barriers passed this round; GetBarrierSpeed and GetTimeQuotiety both read it.
    /// </summary>
    float passBarrierCount;
    int lastCoinCount = 0;
	int lastDistanceCount = 0;
    public GameState gameState;
    public GUIStyle guiStyle;
    float darkTimePeriod = 60f;
    float darkStartTime = 180f;
    float lastDarkTime;
	GameUICtl uiCtl;
	
	/// <summary>
	/// Replaced in GameStart, so every counter starts at zero each round.
	/// </summary>
	GameRoundInfo roundInfo = new GameRoundInfo();
	
	/// <summary>
	/// Counts the GetTimeQuotiety calls that were given the long guide times.
	/// </summary>
	int barrierCount;
	int NEW_PLAYER_TIME = 5;
	int FIRST_PLAYER_GUIDE = 8;
	/// <summary>
	/// Sets every debug flag to false, overriding whatever the inspector held.
	/// </summary>
	public void Awake()
	{
		instance = this;
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		gameOverTexture = Resources.Load("gameover") as Texture;
		
		openPhyLog = false;
		oepnDebugGUI = false;
		isTest = false;
		openFps = false;
		openMoney = false;
		openObjective = false;
		openSpaceJump = false;
		openDiscount = false;
		openPurchaseTest = false;
		
		PlayerDataMgr.Instance();
		
		loaded = true;
	}
	
	
	/// <summary>
	/// The C key toggles between pause and run. Score and gameTime advance only while Running, but
	/// the guide and objective checks run every frame.
	/// </summary>
	public void Update()
	{
		DiscountMgr.Instance().Update();
		//Pause Resume
		switch(gameState)
		{
		case GameState.Paused:
			if( Input.GetKeyDown(KeyCode.C) )
				Resume();
			break;  
		case GameState.Running:
			if( Input.GetKeyDown(KeyCode.C) )
				Pause();
			break;  
		}
		
		if( gameState == GameState.Running )
		{
			UpdateUIScore();
			gameTime += Time.deltaTime;
		}
		
		UpdateGuide();
		CheckTask();
	}
	
	public void OnGUI()
	{
		// Reads the flag through the static instance, not through this.
		if(!instance.oepnDebugGUI)
			return;
		
		GUI.Label( new Rect( 200, 60, 100, 20 ), "time: " + Mathf.Ceil(Time.time-lastStartTime) );
		GUI.Label( new Rect( 200, 80, 100, 20 ), "passcount: " + passBarrierCount );
	}
	
	public GameState GetGameState()
	{
		return gameState;
	}
	
	void Start()
	{
		gameState = GameState.Cover;
		gameTime = 0;
		initUICtl();
	}
	
    public void Pause()
    {
        // The second condition skips pausing while the player controller is disabled.
        if (gameState == GameState.Paused || !PlayerController.instance.enabled)
            return;

        gameState = GameState.Paused;
		StartCoroutine(PlayerController.instance.Pause());
		GameSoundMgr.instance.StopRunSound();
		
		GameSoundMgr.instance.PlayBgMusic(false);
		
		// Stops a pending countdown so it can't start the run while the game is paused.
		if(IsInvoking("StartRun"))
			CancelInvoke("StartRun");
		
		FlushPlayerData();
    }

    /// <summary>
    /// Has no state guard, and replays the sound of each player state that is still active.
    /// </summary>
    public void Resume()
    {
        gameState = GameState.Running;
        PlayerController.instance.Resume();

        if (PlayerStateMgr.Instance().IsAttractive())
            GameSoundMgr.instance.PlayStateMagnet();
        if (PlayerStateMgr.Instance().IsInvincible())
            GameSoundMgr.instance.PlayStateInvin();
        if (PlayerStateMgr.Instance().IsPassable())
            GameSoundMgr.instance.PlayStateInvis();
		
		GameSoundMgr.instance.PlayBgMusic(true);
    }
	
	/// <summary>
	/// Returns to Start, not Running. When time is 0 or less, no StartRun is scheduled and the
	/// state stays Start.
	/// </summary>
	public void ResumeStart(float time)
	{
		gameState = GameState.Start;
		PlayerController.instance.Resume();
		
		GameSoundMgr.instance.PlayBgMusic(true);
		if(time>0)
		    Invoke("StartRun",time);
	}
	
	public void QuitGame()
	{
		GameSoundMgr.instance.StopAll();
		GameSoundMgr.instance.StopCountDown();
		
		if(IsInvoking("StartRun"))
			CancelInvoke("StartRun");
	}
	
	public void EnterGame()
	{
		GameSoundMgr.instance.ResumeAll();
	}

	public void Restart()
	{
		GameStart();
		
	}
	
	public void ReturnMenu()
	{
		if(IsInvoking("StartRun"))
			CancelInvoke("StartRun");
		
		gameState = GameState.Cover;
		GameSoundMgr.instance.PlayBgMusic(false);
	}
	
	
	public void GameOver( bool isBarrier )
	{
		// Stops a second death from settling and flushing the round twice.
		if( gameState == GameState.Dead )
			return;
		
		gameState = GameState.Dead;
        PlayerController.instance.Die( isBarrier );
		
		// Settling before UpdateUIScore and FlushPlayerData puts the bonuses into both the shown
		// and the saved score.
		roundInfo.SettleBarrierDestroyScore();
		roundInfo.SettleCoinScore();
		UpdateUIScore();
		FlushPlayerData();
		
		Invoke("ShowDeadUI", 1);
		
		AndroidIosCtl.SubmitGCRecord(roundInfo.GetScore(),roundInfo.distance);
       	GameSoundMgr.instance.StopRunSound();
		
		GameSoundMgr.instance.PlayBgMusic(false);
    }
	

    public void GameStart()
    {
        //init value
		
		SphereTerrain.instance.Reset();
		
		PlayerController.instance.Reset();
		
		UnitCacheMgr.Instance().Reset();
		
		PlayerStateMgr.Instance().Reset();
		
		GameSoundMgr.instance.Reset();

		Spawner.Instance().Reset();
		
		CameraBackgroundController.instance.Reset();
		
		gameTime = 0;
        // The chained assignment zeroes both counters.
        barrierCount = (int)(passBarrierCount = 0);
		
		isBoostBeforeSettle = false;
		
		roundInfo = new GameRoundInfo();
		roundInfo.objectiveList = PlayerDataMgr.Instance().GetUnfinishedObjectives(PlayerDataMgr.MAX_OBJECTIVE_COUNT);
		
		// Score multiplier is finished objectives plus one: 0 finished gives 1, and 3 give 4.
		roundInfo.scoreMulti = Mathf.Max((PlayerDataMgr.Instance().GetFinishedObjectiveCount()+1),1);
        
        gameState = GameState.Start;
        Invoke("StartRun", TIME_START);
      
		GameSoundMgr.instance.PlayBgMusic(true);
		
		uiCtl.UpdateCurGamePara(0,0);
    }
	
	public void FlushPlayerData()
	{
		PlayerDataMgr.Instance().UpdateAfterRound(roundInfo);
	}
	
	/// <summary>
	/// Fills the round's stats into the objectives before returning them.
	/// </summary>
	public Array GetRoundObjectiveList()
	{
		ObjectiveUtil.FillGroundInfo(roundInfo);
		
		return roundInfo.objectiveList;
	}
	
	public int GetNewObjectiveCount()
	{
		Array list = PlayerDataMgr.Instance().GetUnfinishedObjectives(PlayerDataMgr.MAX_OBJECTIVE_COUNT);
		int newCount = 0;
		foreach(ObjectiveVO ov in list)
		{
			if(ov.isNew)
				newCount++;
		}
		
		return newCount;
	}
	
	public void BuyCoin(string id)
	{
		Array list = PlayerDataMgr.Instance().GetPayList();
		foreach( PayVO pv in list )
		{
			// Also matches ids with "new" put in front. Because of the break, only the first match
			// adds coin.
			if( pv.id.Equals(id) || "new"+pv.id == id)
			{
				// Discount rate is a percent: 100 coin at a rate of 20 gives 120, and the cast
				// truncates.
				int addCoin = (int)( pv.coin*(1+DiscountMgr.Instance().GetRate()*1.0f/100) );
				Debug.Log("buy coin:"+id + ",add coin:" + addCoin );
				PlayerDataMgr.Instance().AddCoin(addCoin);
				break;
			}
		}
	}
    
    public void StartRun()
    {
        // Makes a late Invoke do nothing once the state has moved on, for example to Paused or
        // Dead.
        if (gameState != GameState.Start)
            return;

        gameState = GameState.Running;
		
		if(PlayerDataMgr.Instance().IsNewPlayer())
			Invoke("GuideLeft",6);
    }
	
	public float GetBarrierQuotiety(bool isGrid)
	{
		float devide = isGrid?120:20;
		// Mathf.Round rounds halves to even. For gameTime 45 when not a grid, 45/20 = 2.25 rounds
		// to 2, which gives 3.
		return Mathf.Round(gameTime/devide)+1;
	}
	
	public float GetBarrierSpeed()
	{
		return GetSpeedByBarrierCount((int)passBarrierCount);
	}
	
	/// <summary>
	/// Integer division in pieces that join up: 59 gives 19 and 60 gives 20, 139 gives 29 and 140
	/// gives 30, 319 gives 41 and 320 gives 42. A count of 100 gives 20 + 40/8 = 25.
	/// </summary>
	public float GetSpeedByBarrierCount(int count)
	{
        int speed;
        if (count < 60)
            speed = count/3;
        else if (count < 140)
            speed = 20 + (int)(count - 60) / 8;
        else if (count < 320)
            speed = 30 + (int)(count - 140) / 15;
        else
            speed = 42 + (int)(count - 320) / 30;
		return Mathf.Ceil(speed);
	}
	
	public void PassBarrier()
	{
		passBarrierCount += 1;
	}
	
	/// <summary>
	/// Each call changes barrierCount. A new player gets 8, then 5, then 5; any other player gets 5
	/// once. After that the time falls as barriers are passed: 61 passed gives 2 - 0.7 = 1.3, and
	/// from 122 on it stays at the 0.6 floor.
	/// </summary>
	public float GetTimeQuotiety()
	{
		float quotiety;
		if (PlayerDataMgr.Instance().IsNewPlayer() && barrierCount < 3)
        {
			barrierCount++;
			if( barrierCount == 1)
				quotiety = FIRST_PLAYER_GUIDE;
			else
            	quotiety = NEW_PLAYER_TIME;
        }
		else if (barrierCount == 0)
        {
			barrierCount ++;
            quotiety = NEW_PLAYER_TIME;
        }
        else
        {
            float time = Mathf.Max(MIN_RESPONSE_TIME, 2 - 1.4f * passBarrierCount / 122);
			quotiety = time;
        }
		
		return quotiety;
	}
	
	
    public void RecSmallCoin( int multi )
    {
        // The multiplier goes straight into coinNum; coins taken while the magnet is active are
        // not added to coinWithoutMagnetNum.
        roundInfo.coinNum += multi;
		
		if( !PlayerStateMgr.Instance().IsAttractive() )
            roundInfo.coinWithoutMagnetNum += multi;
    }
	
	public void RecBigCoin()
	{
		// Big-coin value comes from the mega-coin upgrade level and goes to periodCoinNum, not
		// coinNum.
		int add = (int)Rule.GetUpgradeEffect( 
			DataConstant.UPGRADE_MEGA_COIN,
			PlayerDataMgr.Instance().GetUpgradeLevel( DataConstant.UPGRADE_MEGA_COIN ) );
		
		roundInfo.periodCoinNum += add;
		
		if( !PlayerStateMgr.Instance().IsAttractive() )
			roundInfo.coinWithoutMagnetNum += add;
		
		uiCtl.GainBigCoin(add);
	}
	
    public void RecMagnet()
    {
		roundInfo.magnetNum += 1;
		
		roundInfo.AddGoods( DataConstant.GOODS_MAGNET );
		// Checking right after the pickup shows the completion message at once.
		CheckTask();
		
        PlayerStateMgr.Instance().AddState(PlayerState.Attractive, (int)Rule.GetUpgradeEffect( 
			DataConstant.UPGRADE_MAGNET,
			PlayerDataMgr.Instance().GetUpgradeLevel( DataConstant.UPGRADE_MAGNET ) )); 

    }

    public void RecInvin()
    {
		roundInfo.invinNum += 1;
		
		roundInfo.AddGoods( DataConstant.GOODS_INVIN );
		CheckTask();
		
		// During a boost the pickup is still counted, but neither the invincible state nor its UI
		// is applied.
		if(!PlayerStateMgr.instance.GetIsBoost())
		{
	        PlayerStateMgr.Instance().AddState(PlayerState.Invincible, (int)Rule.GetUpgradeEffect( 
				DataConstant.UPGRADE_INVIN,
				PlayerDataMgr.Instance().GetUpgradeLevel( DataConstant.UPGRADE_INVIN ) )); 
			uiCtl.StartInvincible();
		}
    }

	public void InvinTimeEnd()
	{
		uiCtl.EndInvincible();
	}
	
	public void SettleBarrierDestroyScore()
	{
		roundInfo.SettleBarrierDestroyScore();
		// Clears the flag that BoostByGoods sets.
		isBoostBeforeSettle = false;
	}
	
	public void SettleCoinScore()
	{
		roundInfo.SettleCoinScore();
	}

    public void RecInvis()
    {
        roundInfo.invisNum += 1; 

        roundInfo.AddGoods(DataConstant.GOODS_INVIS);
        CheckTask();

        PlayerStateMgr.Instance().AddState(PlayerState.Passable, (int)Rule.GetUpgradeEffect(
            DataConstant.UPGRADE_INVIS,
            PlayerDataMgr.Instance().GetUpgradeLevel(DataConstant.UPGRADE_INVIS))); 
    }

	public void DestroyBarrier()
	{
		roundInfo.barrierDestroyNum += 1;
		roundInfo.periodDestroyNum ++;
		uiCtl.UpdateKickBoxNum(roundInfo.periodDestroyNum);
	}
	
	public void ThroughBarrier()
	{
		roundInfo.barrierThroughNum += 1;
	}
	
	public void BoostByGoods(string id)
	{
		if( gameState != GameState.Running )
			return;
		
		roundInfo.boostNum = roundInfo.boostNum + 1;
		
		isBoostBeforeSettle = true;
		
		GoodsVO goods = PlayerDataMgr.Instance().GetGoodsById(id);
		
		// goods.param holds the boost duration; float.Parse throws on text that is not a number,
		// and at that point boostNum has already been raised.
		float duration = float.Parse(goods.param);
		PlayerDataMgr.Instance().UseGoods( id );
		PlayerStateMgr.Instance().Boost(duration);
		uiCtl.StartInvincible();
	}
	
	public float GetScore()
	{
		return roundInfo.GetScore();
	}
	
	
    #region UI
	
    void UpdateUIScore()
    {
		// Distance is truncated to whole units.
		roundInfo.distance = (int)(PlayerController.instance.runDist);
		lastDistanceCount = roundInfo.distance;
		// The flag lets the notice fire once per round. For new players the flag is set but
		// nothing is shown.
		if( roundInfo.GetScore()>PlayerDataMgr.Instance().GetHighestScore() 
			&& !roundInfo.hasNotifyHighestScore )
		{
			roundInfo.hasNotifyHighestScore = true;
			if( !PlayerDataMgr.Instance().IsNewPlayer() )
			{
				uiCtl.ShowHighScore();
				GameSoundMgr.instance.PlayHighestScore();
			}
		}
		
		uiCtl.UpdateCurGamePara(roundInfo.GetScore(),lastDistanceCount);
		
		// The crystal count UI is updated only when the coin total changes.
		if( lastCoinCount != roundInfo.coinNum)
		{
			lastCoinCount = roundInfo.coinNum;
			uiCtl.UpdateCrystalNum(lastCoinCount);
		}
    }
	
	/// <summary>
	/// Bands from the largest distance down: left hint from 57 to 107, right from 130 to 180, jump
	/// from 195, guide finished at 245. Only one branch runs per frame, and it repeats each frame
	/// while inside its band.
	/// </summary>
	void UpdateGuide()
	{
		if( !PlayerDataMgr.Instance().IsNewPlayer() || gameState != GameState.Running )
			return;
		
		float distToGuide = 50; //离newbie guide的距离
		float dist = roundInfo.distance;
		
		if( dist >= 195+distToGuide )
		{
			PlayerDataMgr.Instance().GuideOver();
			uiCtl.EndShowHelpJump();
		}
		else if( dist >= 195 )
		{
			uiCtl.ShowHelpJump();
		}
		else if( dist >= 130+distToGuide )
		{
			uiCtl.EndShowHelpRightDir();
		}
		else if( dist >= 130 )
		{
			uiCtl.ShowHelpRightDir();
		}
		else if( dist >= 57+distToGuide )
		{
			uiCtl.EndShowHelpLeftDir();
		}
		else if( dist >= 57 )
		{
			uiCtl.ShowHelpLeftDir();
		}
	}

    void ShowDeadUI()
    {
		if( uiCtl == null )
			initUICtl();
		
		// Runs of more than 500 distance count as a record for the game-over UI.
		bool hasRecord = roundInfo.distance > 500;
		
		uiCtl.GameOver(hasRecord);
    }
	
	void initUICtl()
	{
		// FindGameObjectWithTag returns null when no object has the tag, and GetComponent on that
		// null fails.
		uiCtl = (GameUICtl)GameObject.FindGameObjectWithTag("GameUICtl").GetComponent( typeof(GameUICtl) );
	}
	
	void CheckTask()
	{
		ObjectiveVO ov = ObjectiveUtil.CheckObjective(roundInfo);
		
		if(ov!=null)
		{
			// Puts the objective's param in place of "{0}" in its description.
			string descMsg = ov.desc.Replace("{0}",ov.param);
			uiCtl.AchivsComp(descMsg);
		}
	}
    #endregion
}
