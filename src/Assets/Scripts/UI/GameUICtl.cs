/*
 * Runs the game's screens through a session: the cover menu, the in-run HUD, the pause board, the
 * game-over board and a discount popup. Start lays out the cover and its sound buttons, and then
 * CoverUIInit resets every panel and begins polling for a discount. GameStart and the restart
 * methods call the game manager and then GameStartUIInit, which arms a timed intro sequence.
 * UpdateFrame is fed the frame time by its caller. It finishes the one-second resume delay, plays
 * the intro steps, shows queued objective-complete messages one at a time and hides the tool bar
 * after five seconds. mCoverView, StartGameTime and gameMulti are static, so they can be reached
 * without an instance.
 */
using Boo.Lang;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

[Serializable]
public class GameUICtl : MonoBehaviour
{
	public GameUICtl()
	{
	}

	/// <summary>
	/// Stretches the cover background to the visible screen height and places the music and sound
	/// buttons. Their screen positions are converted through the UI camera while each button keeps
	/// its own z. Example: a show height of 720 on a 1280x720 screen gives a cover scale of 720 by
	/// 1280 plus 2, that is 1282. Button scale is capped at 1. The four main buttons are snapped to
	/// their end positions and then moved back with delays staggered by 0.1 s.
	/// </summary>
	public virtual void Start()
	{
		hasShowDisCount = false;
		Vector3 coverScale = CoverBg.transform.localScale;
		coverScale.y = AndroidIosCtl.GetShowScreenHeight();
		coverScale.x = (AndroidIosCtl.GetShowScreenHeight() * Screen.width / Screen.height) + 2;
		CoverBg.transform.localScale = coverScale;
		Vector3 btnWorldPos = mUICamera.ScreenToWorldPoint(AndroidIosCtl.GetMusicBtnPos());
		float btnScale = Mathf.Min(Screen.width / AndroidIosCtl.GetShowScreenWidth(), 1f);
		Vector3 musicPos = MainMusicbtn.position;
		musicPos.x = btnWorldPos.x;
		musicPos.y = btnWorldPos.y;
		MainMusicbtn.position = musicPos;
		MainMusicbtn.localScale = new Vector3(btnScale, btnScale, 1f);
		btnWorldPos = mUICamera.ScreenToWorldPoint(AndroidIosCtl.GetSoundBtnPos());
		Vector3 soundPos = MainSoundbtn.position;
		soundPos.x = btnWorldPos.x;
		soundPos.y = btnWorldPos.y;
		MainSoundbtn.position = soundPos;
		MainSoundbtn.localScale = new Vector3(btnScale, btnScale, 1f);
		mShowingComp = false;
		// Queue of completed-objective messages; AchivsComp adds to it and UpdateFrame removes
		// from its front.
		mTaskCompItems = new UnityScript.Lang.Array();
		GameProcsCtl.GameStartInitAd();
		CoverUIInit();
		PanelMainStartBtn.ResetEndPos();
		PanelMainStoreBtn.ResetEndPos();
		PanelMainRankBtn.ResetEndPos();
		PanelMainMoreBtn.ResetEndPos();
		PanelMainStartBtn.MoveBack(0);
		PanelMainStoreBtn.MoveBack(0.1f);
		PanelMainRankBtn.MoveBack(0.2f);
		PanelMainMoreBtn.MoveBack(0.3f);
	}

	/// <summary>
	/// Returns every panel to its cover-screen state; both Start and GotoMainMenu call it. Setting
	/// mCoverView to the cover view is what lets GameStart proceed.
	/// </summary>
	public virtual void CoverUIInit()
	{
		GC.Collect();
		CheckIfShowHasNewMore();
		GameProcsCtl.ShowAd();
		mCoverView = UIView.CoverViewCover;
		InitCoverSoundBtn();
		mIfInMainListShow = false;
		PanelMainStartBtn.ResetStartPos();
		PanelMainStoreBtn.ResetStartPos();
		PanelMainRankBtn.ResetStartPos();
		PanelMainMoreBtn.ResetStartPos();
		mUIStoreCtl.ResetPos();
		mRankBoardCtl.ResetPos();
		mInitInvis.InitCoverInvis();
		mCrystalAddShow.ResetShowEndScore();
		mKickBoxIfoShow.ResetShowEndScore();
		mHighscoreCtl.Reset();
		mOverBoardCtl.Reset();

		// The discount poll starts only until a discount has been shown once, because
		// checkDiscountShow sets hasShowDisCount when it shows one.
		if (!hasShowDisCount)
		{
			// Polls first after 1 second, then every 0.1 seconds, until checkDiscountShow cancels
			// it.
			InvokeRepeating("checkDiscountShow", 1, 0.1f);
		}
	}

	void InitCoverSoundBtn()
	{
		SoundBtn.UpdateState();
		MusicBtn.UpdateState();
	}

	void InitPauseSoundBtn()
	{
		PauseSoundBtn.UpdateState();
		PauseMusicBtn.UpdateState();
	}

	void ShowBlackBg()
	{
		mBlackBg.SetActiveRecursively(true);
	}

	void EndShowBlackBg()
	{
		mBlackBg.SetActiveRecursively(false);
	}

	/// <summary>
	/// Does nothing unless the cover view is showing, so a press while the discount view or the
	/// game-over board is up is ignored.
	/// </summary>
	public virtual void GameStart()
	{
		if (mCoverView != UIView.CoverViewCover) { return; }
		mGameMng.GameStart();
		GameStartUIInit();
		UICover.SetActiveRecursively(false);
		mOverBoardCtl.startGameInitMulti();
	}

	/// <summary>
	/// Animated pause that slides the pause backgrounds in. Clearing mIsInResumeDelay cancels a
	/// resume that UpdateFrame was still counting. GamePauseImmediately does the same work but
	/// snaps the backgrounds to their end positions.
	/// </summary>
	public virtual void GamePause()
	{
		GameProcsCtl.ShowAd();
		mIsInResumeDelay = false;
		UITimeCount.PauseCountSound();
		ShowBlackBg();
		mGameMng.Pause();
		InitShowPauseBoard();
		InitTaskShowOnPauseBoard();
		UIBgBtnPause.MoveForward(0);
		UIBgPause.MoveForward(0);
	}

	public virtual void GamePauseImmediately()
	{
		GameProcsCtl.ShowAd();
		mIsInResumeDelay = false;
		UITimeCount.PauseCountSound();
		// At step 2 the start-of-run objectives panel may be on screen, so it is snapped back
		// before the pause board appears.
		if (mShowStartStep == 2)
		{
			UITaskWhenGameStart.ResetStartPos();
		}
		ShowBlackBg();
		mGameMng.Pause();
		InitShowPauseBoard();
		InitTaskShowOnPauseBoard();
		UIBgBtnPause.ResetEndPos();
		UIBgPause.ResetEndPos();
	}

	/// <summary>
	/// Hides the pause board and hands GameMgr the countdown's resume start time. If focus was
	/// regained during a countdown (see CheckOnFocusTrueRestart), the countdown restarts from zero
	/// instead of resuming its sound.
	/// </summary>
	public virtual void GameResumeStart()
	{
		if (mOnFocusTrue)
		{
			mUITimeCount.InitShow(0, false);
			mOnFocusTrue = false;
		}
		else if (isInTimeCount())
		{
			UITimeCount.ResumeCountSound();
		}
		EndShowBlackBg();
		UIBgPause.MoveBack(0);
		UIBgBtnPause.MoveBack(0.4f);
		GameMgr.instance.ResumeStart(mUITimeCount.getResumeStartTime());
	}

	public virtual bool IfInGameResumeDelay()
	{
		return mIsInResumeDelay;
	}

	public virtual bool isInTimeCount()
	{
		return mUITimeCount.IsInTimeCount();
	}

	/// <summary>
	/// Reactivates the pause panel by its child path and hides every button shadow. The path must
	/// match the scene hierarchy, because FindChild returns null otherwise.
	/// </summary>
	void InitShowPauseBoard()
	{
		UIPause.transform.FindChild("Anchor-pauseBd/Panel - Pause").gameObject.SetActiveRecursively(true);
		for (int a = 0; a < BtnShadowPauseList.Length; a++) BtnShadowPauseList[a].SetActive(false);
	}

	/// <summary>
	/// Takes one of three paths. During a countdown it resumes through GameResumeStart. While a
	/// resume delay is already running, a second press pauses again. Otherwise it hides the pause
	/// board and starts the one-second delay that UpdateFrame counts before calling GameMgr.Resume.
	/// </summary>
	public virtual void GameResume()
	{
		GameProcsCtl.EndShowAd();
		if (isInTimeCount())
		{
			GameResumeStart();
		}
		else if (IfInGameResumeDelay())
		{
			GamePause();
		}
		else
		{
			EndShowBlackBg();
			UIBgPause.MoveBack(0);
			UIBgBtnPause.MoveBack(0.4f);
			mIsInResumeDelay = true;
			mResumingTemp = 0;
		}
	}

	public virtual void GotoMainMenu()
	{
		// The cover is reactivated before CoverUIInit resets its panels; the HUD slides out and
		// the manager is told last.
		UICover.SetActiveRecursively(true);
		UIGameIfo1.MoveBack(0);
		UIGameIfo2.MoveBack(0);
		CoverUIInit();
		mGameMng.ReturnMenu();
	}

	/// <summary>
	/// Both restart paths run the same three steps: manager restart, HUD reset and multiplier setup
	/// on the over board.
	/// </summary>
	public virtual void GameOverRestart()
	{
		mGameMng.Restart();
		GameStartUIInit();
		mOverBoardCtl.startGameInitMulti();
	}

	public virtual void GamePauseRestart()
	{
		mGameMng.Restart();
		GameStartUIInit();
		mOverBoardCtl.startGameInitMulti();
	}

	/// <summary>
	/// Sets the flag only while a countdown is running; GameResumeStart reads it and clears it.
	/// </summary>
	public virtual void CheckOnFocusTrueRestart()
	{
		if (mUITimeCount.IsInTimeCount())
		{
			mOnFocusTrue = true;
		}
	}

	/// <summary>
	/// Copies the live score label, distance label and crystal count into the result board. The
	/// crystal count is copied before the HUD counters are reset. The interstitial is shown only
	/// when the caller asks for it.
	/// </summary>
	public virtual void GameOver(bool ifShowInterstitital)
	{
		ShowBlackBg();
		mCoverView = UIView.OverViewIfo;
		UIRScoreNum.text = UIScoreNum.text;
		UIRCrystalNum.text = mCrystalAddShow.GetCrystalNum();
		mCrystalAddShow.ResetShowEndScore();
		mKickBoxIfoShow.ResetShowEndScore();
		mOverBoardCtl.Reset();
		UIRDistanceNum.text = UIDistanceNum.text;
		UIPause.SetActiveRecursively(false);
		mOverBoardCtl.ShowBoard(0);

		CheckGameOverAchivs();
		GameProcsCtl.ShowAd();
		if (ifShowInterstitital)
		{ 
			GameProcsCtl.GameOverShowInterstitial();
		}
	}

	/// <summary>
	/// Counts this round's objectives with isFinished set and passes the count to the over board;
	/// an empty list gives 0.
	/// </summary>
	void CheckGameOverAchivs()
	{
		UnityScript.Lang.Array objectives = mGameMng.GetRoundObjectiveList();
		ObjectiveVO objective = null;
		int finishedCount = 0;
		for (int index = 0; index < objectives.length; index++)
		{
			objective = (ObjectiveVO)objectives[index];
			if (objective.isFinished)
			{
				finishedCount++;
			}
		}
		mOverBoardCtl.Init(finishedCount);
	}

	public virtual void ResetStartTime()
	{
		// StartGameTime is static, so CheckIfGameRestartEndFuntion compares against it without an
		// instance.
		StartGameTime = Time.timeSinceLevelLoad;
	}

	/// <summary>
	/// Shared by GameStart and both restarts. Clears the focus and resume flags, sets the
	/// multiplier, records the start time and swaps the pause, over and HUD objects. It then resets
	/// every panel, starts the countdown with 0.51 and arms the intro at step 0 for GameStartShow.
	/// </summary>
	void GameStartUIInit()
	{		
		GameProcsCtl.EndShowAd();
		mOnFocusTrue = false;
		mIsInResumeDelay = false;
		// The multiplier is one more than the player's finished objectives: with 2 finished, a run
		// gets 3.
		gameMulti = PlayerDataMgr.Instance().GetFinishedObjectiveCount() + 1;
		ResetStartTime();
		UIGameTools.SetActiveRecursively(false);
		EndShowBlackBg();
		mTouchCollide.SetActiveRecursively(true);
		mHelpCtl.SetActive(false);
		UIPause.SetActiveRecursively(true);
		InitPauseSoundBtn();
		UIOver.SetActiveRecursively(false);
		UIGameIfo.SetActiveRecursively(true);
		InitTaskShowWhenGameStart();
		UITaskWhenGameStart.ResetStartPos();
		mCrystalAddShow.StartGameInit();
		mOverBoardCtl.Reset();
		mHighscoreCtl.Reset();
		mKickBoxIfoShow.Init();
		UIGameIfo1.ResetStartPos();
		UIGameIfo2.ResetStartPos();
		UIGameIfo1.MoveForward(0);
		UIGameIfo2.MoveForward(0);
		UIBgBtnPause.ResetStartPos();
		UIBgPause.ResetStartPos();
		mOverBoardCtl.ResetPos();
		UIPauseBtnTweenColor.ResetStart();
		mUIStoreCtl.ResetPos();
		mUIStoreCtl.SetActive(false);
		UIPause.SetActiveRecursively(false);
		mUITimeCount.InitShow(0.51f, false);
		UIPause.SetActiveRecursively(true);
		mInitInvis.InitGameStartInvis();
		mShowStartStep = 0;
		mShowStartTemp = 0;
		IsInGameStartShow = true;
	}

	/// <summary>
	/// Slides the start-of-run objectives out only at step 2, the only intro step in which they
	/// were slid in.
	/// </summary>
	public virtual void PauseSetTaskInvis()
	{
		if (mShowStartStep == 2)
		{
			UITaskWhenGameStart.MoveBack(0);
		}
	}

	/// <summary>
	/// The slot index follows the position in the goods list, not the number of goods shown. Goods
	/// at position 3 always use UIGameTool[3], so UIGameTool needs an entry for each position whose
	/// count is nonzero. Resetting the timer lets UpdateFrame hide the bar after more than five
	/// seconds of running.
	/// </summary>
	public virtual void ShowGameToolUI()
	{
		ShowGameToolTimeTemp = 0;
		var index = 0;
		UIGameTools.SetActiveRecursively(false);
		foreach (GoodsVO goods in PlayerDataMgr.Instance().GetGoodsList())
		{
			if (goods.count != 0)
			{
				UIGameTools.SetActive(true);
				UIGameTool[index].SetActiveRecursively(true);
				UIGameTool[index].GetComponent<GoodsIngameBtnFunc>().id = goods.id;
				Debug.Log("show goods ...");
			}
			index++;
		}
		IfShowGameTool = true;
	}

	public virtual void EndShowGameToolUI()
	{
		UIGameTools.SetActiveRecursively(false);
	}

	/// <summary>
	/// Fills one start-of-run item per objective, replacing the {0} placeholder in its description
	/// with the objective's parameter. Items past the objective count are deactivated before the
	/// grid is repositioned.
	/// </summary>
	void InitTaskShowWhenGameStart()
	{
		UnityScript.Lang.Array objectives = mGameMng.GetRoundObjectiveList();
		ObjectiveVO objective = null;
		string desc = null;
		for (int index = 0; index < UITaskWhenGameStartObjList.Length; index++)
		{
			if (index < objectives.length)
			{
				objective = (ObjectiveVO) objectives[index];
				desc = objective.desc;
				if (objective.type == DataConstant.OBJECTIVE_TYPE_SCORE)
				{
					// Score targets are parsed as integers and passed through ThousandFormat, so a
					// score objective's param must be an integer string or int.Parse throws.
					desc = desc.Replace("{0}", ThousandFormat.GetFormatNum(int.Parse(objective.param)));
				}
				else
				{
					desc = desc.Replace("{0}", objective.param);
				}
				UITaskWhenGameStartObjList[index].transform.FindChild("UILabel-desc").GetComponent<UILabel>().text = desc;
				if (!objective.isNew)
				{
					UITaskWhenGameStartObjList[index].transform.FindChild("UISprite-iconnew").gameObject.SetActive(false);
				}
			}
			else
			{
				UITaskWhenGameStartObjList[index].SetActiveRecursively(false);
			}
		}
		UITaskWhenGameStartGrid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// With no objectives, the completed panel replaces the grid. Otherwise each item gets its
	/// description, completed or uncompleted sprites and a progress label. A curValue of -1 shows
	/// Failed, an unfinished objective shows (current/target) and a finished one hides the label.
	/// </summary>
	void InitTaskShowOnPauseBoard()
	{
		UnityScript.Lang.Array objectives = mGameMng.GetRoundObjectiveList();
		GameObject compShow = UIPauseTaskShowGrid.gameObject.transform.parent.FindChild("AchivsCompShow").gameObject;
		if (objectives.length == 0)
		{
			compShow.SetActiveRecursively(true);
			UIPauseTaskShowGrid.gameObject.SetActiveRecursively(false);
			return;
		}
		compShow.SetActiveRecursively(false);
		for (int index = 0; index < UIPauseTaskShow.Length; index++)
		{
			if (index < objectives.length)
			{
				ObjectiveVO objective = (ObjectiveVO) objectives[index];
				Transform item = UIPauseTaskShow[index].transform;
				string desc = objective.desc;
				if (objective.type == DataConstant.OBJECTIVE_TYPE_SCORE)
				{
					desc = desc.Replace("{0}", ThousandFormat.GetFormatNum(int.Parse(objective.param)));
				}
				else
				{
					desc = desc.Replace("{0}", objective.param);
				}
				item.FindChild("UILabel-desc").GetComponent<UILabel>().text = desc;
				item.FindChild("UISprite-symbol").GetComponent<UISprite>().spriteName = objective.isFinished ? "achivs_symbol_comp" : "achivs_symbol_uncomp";
				item.FindChild("UISprite-cup").GetComponent<UISprite>().spriteName = objective.isFinished ? "achivs_cup_comp" : "achivs_cup_uncomp";
				item.FindChild("UISprite-cup").localScale = new Vector3(40f, 38f, 1f);
				Transform procsItem = item.FindChild("UILabel-taskProcs");
				if (objective.curValue == -1)
				{
					UILabel procs = procsItem.GetComponent<UILabel>();
					procs.text = "Failed";
					Color color = procs.color;
					color.r = 0.988f;
					color.g = 0.168f;
					color.b = 0.168f;
					procs.color = color;
				}
				else if (!objective.isFinished)
				{
					UILabel procs = procsItem.GetComponent<UILabel>();
					if (objective.type == DataConstant.OBJECTIVE_TYPE_SCORE)
					{
						// Score progress passes both numbers through ThousandFormat; other types
						// print them as they are, e.g. (2/5).
						procs.text = "(" +
							   ThousandFormat.GetFormatNum((int) objective.curValue) + "/" +
							   ThousandFormat.GetFormatNum(int.Parse(objective.param)) + ")";
					}
					else
					{
						procs.text = "(" +
							   objective.curValue + "/" +
							   objective.param + ")";
					}
					// Unfinished progress uses the same color as the Failed label.
					Color color = procs.color;
					color.r = 0.988f;
					color.g = 0.168f;
					color.b = 0.168f;
					procs.color = color;
				}
				else
				{
					procsItem.gameObject.SetActive(false);
				}
			}
			else
			{
				UIPauseTaskShow[index].SetActiveRecursively(false);
			}
			UIPauseTaskShowGrid.Reposition();
		}
	}

	/// <summary>
	/// Only queues the message; UpdateFrame shows it later, so several completions in one frame
	/// appear one after another.
	/// </summary>
	public virtual void AchivsComp(string desc)
	{
		mTaskCompItems.Add(desc);
	}

	/// <summary>
	/// Takes the frame time from its caller. Because it is an iterator, its body runs only as it is
	/// enumerated, and its waits pause only when it runs as a coroutine.
	/// </summary>
	public virtual IEnumerator UpdateFrame(float spanTime)
	{
		if (mIsInResumeDelay)
		{
			// The resume fires once the total passes 1 second. With 0.25 s frames, the fourth call
			// reaches exactly 1 and does not resume; the fifth reaches 1.25 and does.
			mResumingTemp += spanTime;
			if (mResumingTemp > 1)
			{
				mIsInResumeDelay = false;
				GameMgr.instance.Resume();
			}
		}
		if ((GameMgr.instance.gameState == GameState.Start) || (GameMgr.instance.gameState == GameState.Running))
		{
			mUITimeCount.UpdateFrame();
		}
		if (IsInGameStartShow && (GameMgr.instance.gameState == GameState.Running))
		{
			GameStartShow(spanTime);
		}
		// mShowingComp stays set for the 3 s display plus the 1 s slide-out. Only one message is
		// on screen at a time, and the rest wait in mTaskCompItems.
		if ((mTaskCompItems.length != 0) && !mShowingComp)
		{
			mShowingComp = true;
			string str = mTaskCompItems[0].ToString();
			mTaskCompItems.RemoveAt(0);
			PanelTaskCompShow.gameObject.transform.FindChild("ItemCWhenGameStart0/UILabel-desc").GetComponent<UILabel>().text = str;
			PanelTaskCompShow.MoveForward(0);
			GameSoundMgr.instance.PlayTaskFinish();
			yield return new WaitForSeconds(3);
			PanelTaskCompShow.MoveBack(0);
			yield return new WaitForSeconds(1);
			mShowingComp = false;
		}
		// Counts only while the game is running, so paused time does not use up the five seconds.
		if ((GameMgr.instance.gameState == GameState.Running) && IfShowGameTool)
		{
			ShowGameToolTimeTemp += spanTime;
			if (ShowGameToolTimeTemp > 5)
			{
				EndShowGameToolUI();
				IfShowGameTool = false;
			}
		}
	}

	/// <summary>
	/// Three-step intro timed by mShowStartTemp. Step 0 waits over 0.5 s, then either opens help
	/// for a new player and ends the intro, or moves to step 1. Step 1 waits over 0.5 s more,
	/// slides in the objectives panel (or ends the intro if the round has none) and shows the tool
	/// bar. Step 2 slides the panel out after more than 3 s.
	/// </summary>
	void GameStartShow(float spantime)
	{
		mShowStartTemp += spantime;
		int step = mShowStartStep;
		if (step == 0)
		{
			if (mShowStartTemp <= 0.5f)
			{
				return;
			}
			mShowStartTemp = 0;
			if (PlayerDataMgr.Instance().IsNewPlayer())
			{
				mHelpCtl.ShowHelp(); 
				IsInGameStartShow = false;
			}
			else
			{
				mShowStartStep = 1;
			}
		}
		else if (step == 1)
		{
			if (!(mShowStartTemp > 0.5f))
			{
				return;
			}
			mShowStartStep = 2;
			mShowStartTemp = 0;
			if (mGameMng.GetRoundObjectiveList().length == 0)
			{
				// Leaves mShowStartStep at 2 with the timer at 3, as if the panel's time had run
				// out, and ends the intro.
				mShowStartTemp = 3;
				IsInGameStartShow = false;
			}
			else
			{
				UITaskWhenGameStart.MoveForward(0.3f);
			}
			ShowGameToolUI();
		}
		else if (step == 2 && (mShowStartTemp > 3))
		{
			PauseSetTaskInvis();
			IsInGameStartShow = false;
		}
	}

	/// <summary>
	/// Each Show/EndShow pair below staggers the four main buttons by 0.1 s. The Show side moves a
	/// different button last (Store, Rank, then More). The matching EndShow side starts with that
	/// button at 0.3 s and ends with Start at 0.6 s.
	/// </summary>
	public virtual void ShowStoreMainBtns2Invis()
	{
		PanelMainStartBtn.MoveForward(0);
		PanelMainRankBtn.MoveForward(0.1f);
		PanelMainMoreBtn.MoveForward(0.2f);
		PanelMainStoreBtn.MoveForward(0.3f);
	}

	public virtual void EndShowStoreMainBtns2Vis()
	{
		PanelMainStoreBtn.MoveBack(0.3f);
		PanelMainMoreBtn.MoveBack(0.4f);
		PanelMainRankBtn.MoveBack(0.5f);
		PanelMainStartBtn.MoveBack(0.6f);
	}

	public virtual void ShowRankMainBtns2Invis()
	{
		PanelMainStartBtn.MoveForward(0);
		PanelMainStoreBtn.MoveForward(0.1f);
		PanelMainMoreBtn.MoveForward(0.2f);
		PanelMainRankBtn.MoveForward(0.3f);
	}

	public virtual void EndShowRankMainBtns2Vis()
	{
		PanelMainRankBtn.MoveBack(0.3f);
		PanelMainMoreBtn.MoveBack(0.4f);
		PanelMainStoreBtn.MoveBack(0.5f);
		PanelMainStartBtn.MoveBack(0.6f);
	}

	public virtual void ShowAchivsMainBtns2Invis()
	{
		PanelMainStartBtn.MoveForward(0);
		PanelMainStoreBtn.MoveForward(0.1f);
		PanelMainRankBtn.MoveForward(0.2f);
		PanelMainMoreBtn.MoveForward(0.3f);
	}

	public virtual void EndShowAchivsMainBtns2Vis()
	{
		PanelMainMoreBtn.MoveBack(0.3f);
		PanelMainRankBtn.MoveBack(0.4f);
		PanelMainStoreBtn.MoveBack(0.5f);
		PanelMainStartBtn.MoveBack(0.6f);
	}

	/// <summary>
	/// True while the time since StartGameTime is under timeGap minus 0.05. With a start at 10 and
	/// a gap of 0.5, time 10.4 gives true (0.4 &lt; 0.45) and 10.46 gives false.
	/// </summary>
	public static bool CheckIfGameRestartEndFuntion(float timeGap)
	{
		if (Time.timeSinceLevelLoad - StartGameTime < (timeGap - 0.05f))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public static int GetCurGameMulti()
	{
		return gameMulti;
	}

	public virtual void ShowMore()
	{
		GameProcsCtl.ShowMore();
	}

	public virtual void CheckIfShowHasNewMore()
	{
		if (!GameProcsCtl.HasNewMore())
		{
			UISpriteNewMore.SetActiveRecursively(false);
		}
	}

	public virtual void MainMore()
	{
		ShowMore();
	}

	public virtual void MainStats()
	{
		mRankBoardCtl.PanelRankShow();
	}

	public virtual void MainTravel()
	{
		GameStart();
	}

	public virtual void MainPowerup()
	{
		mUIStoreCtl.PanelStoreShow();
	}

	/// <summary>
	/// Score goes through ThousandFormat; distance gets an m suffix, so 120 shows as 120m.
	/// </summary>
	public virtual void UpdateCurGamePara(int score, int distance)
	{
		UIScoreNum.text = ThousandFormat.GetFormatNum(score);
		UIDistanceNum.text = string.Empty + distance + "m";
	}

	public virtual void UpdateCrystalNum(int num)
	{
		mCrystalAddShow.UpdateCrystallNum(num);
	}

	public virtual void UpdateKickBoxNum(int num)
	{
		mKickBoxIfoShow.UpdateKickBoxNum(num);
	}

	public virtual void StartInvincible()
	{
		mKickBoxIfoShow.StartOneInvincibleRound();
	}

	public virtual void EndInvincible()
	{
		mKickBoxIfoShow.EndOneInvincibleRound();
	}

	/// <summary>
	/// Only the left-direction help is a coroutine, so it alone is started with StartCoroutine.
	/// </summary>
	public virtual void ShowHelpLeftDir()
	{
		StartCoroutine(mHelpCtl.ShowHelpLeftDir());
	}

	public virtual void EndShowHelpLeftDir()
	{
		mHelpCtl.EndShowHelpLeftDir();
	}

	public virtual void ShowHelpRightDir()
	{
		mHelpCtl.ShowHelpRightDir();
	}

	public virtual void EndShowHelpRightDir()
	{
		mHelpCtl.EndShowHelpRightDir();
	}

	public virtual void ShowHelpJump()
	{
		mHelpCtl.ShowHelpJump();
	}

	public virtual void EndShowHelpJump()
	{
		mHelpCtl.EndShowHelpJump();
	}

	public virtual void ShowHighScore()
	{
		mHighscoreCtl.PanelHighscoreShow();
	}

	public virtual void GainBigCoin(int num)
	{
		mCrystalAddShow.InitShowEndScoreCalc(num);
	}

	/// <summary>
	/// Static, so it is shared by every instance; ResetStartTime sets it at each run start.
	/// </summary>
	[NonSerialized]
	public static float StartGameTime;

	/// <summary>
	/// Intro step for GameStartShow: 0, 1 or 2. Pause code also reads it to know whether the
	/// objectives panel is out.
	/// </summary>
	private int mShowStartStep = 0;

	/// <summary>
	/// Seconds accumulated within the current intro step; reset on each step change.
	/// </summary>
	private float mShowStartTemp = 0;

	private bool IsInGameStartShow;

	/// <summary>
	/// Seconds since the resume delay began; the resume fires once it passes 1.
	/// </summary>
	private float mResumingTemp;

	private bool mIsInResumeDelay;

	/// <summary>
	/// Run multiplier set in GameStartUIInit and read through GetCurGameMulti.
	/// </summary>
	[NonSerialized]
	private static int gameMulti;

	/// <summary>
	/// Set by CheckOnFocusTrueRestart so that GameResumeStart restarts the countdown.
	/// </summary>
	private bool mOnFocusTrue;

	/// <summary>
	/// Set once a discount has been shown; it stops later CoverUIInit calls from polling again.
	/// </summary>
	private bool hasShowDisCount;

	public Camera mUICamera;

	public InitInvisObj mInitInvis;

	public GameObject CoverBg;

	public GameMgr mGameMng;

	public GameObject UICover;

	public GameObject UIPause;

	public GameObject UIOver;

	public GameObject UIGameIfo;

	public GameObject[] BtnShadowPauseList;

	public PanelMove PanelMainStartBtn;

	public PanelMove PanelMainStoreBtn;

	public PanelMove PanelMainRankBtn;

	public PanelMove PanelMainMoreBtn;

	public Transform MainMusicbtn;

	public Transform MainSoundbtn;

	bool mIfInMainListShow;

	/// <summary>
	/// The cover screen currently up. GameStart requires the cover view, checkDiscountShow switches
	/// it to the discount view and closeDiscount switches it back.
	/// </summary>
	[NonSerialized]
	public static UIView mCoverView;

	public SoundBtnCtl SoundBtn;

	public MusicBtnCtl MusicBtn;

	public SoundBtnCtl PauseSoundBtn;

	public MusicBtnCtl PauseMusicBtn;

	public GameObject UISpriteNewMore;

	public UIStoreCtl mUIStoreCtl;

	public PanelMove UIGameIfo1;

	public PanelMove UIGameIfo2;

	public PanelMove UIBgBtnPause;

	public PanelMove UIBgPause;

	public TweenColor1 UIPauseBtnTweenColor;

	public GameObject[] UIPauseTaskShow;

	public UIGrid UIPauseTaskShowGrid;

	public UILabel UIScoreNum;

	public UILabel UIDistanceNum;

	public UILabel UIRScoreNum;

	public UILabel UIRCrystalNum;

	public UILabel UIRDistanceNum;

	public GameObject UIGameTools;

	public GameObject[] UIGameTool;

	/// <summary>
	/// Seconds the tool bar has been shown while running.
	/// </summary>
	float ShowGameToolTimeTemp;

	bool IfShowGameTool;

	public PanelMove UITaskWhenGameStart;

	public GameObject UITaskWhenGameStartGrid;

	public GameObject[] UITaskWhenGameStartObjList;

	public PanelMove PanelTaskCompShow;

	/// <summary>
	/// Set while UpdateFrame is showing a completion message, so that no second message starts.
	/// </summary>
	bool mShowingComp;

	UnityScript.Lang.Array mTaskCompItems;

	public UITimeCount mUITimeCount;

	public UIOverBoardCtl mOverBoardCtl;

	public UIRankBoardCtl mRankBoardCtl;

	public CrystalAddShow mCrystalAddShow;

	public kickBoxIfoShow mKickBoxIfoShow;

	public UIHelpCtl mHelpCtl;

	public UIHighscoreCtl mHighscoreCtl;

	public GameObject mBlackBg;

	public GameObject mTouchCollide;

	public UIShopCtl mUIShopCtl;

	/// <summary>
	/// Shows the discount only when a discount is active, the cover view is up, the game is in the
	/// cover state and a texture is available. Until all of these hold, the repeating invoke keeps
	/// calling it. Cancelling the invoke and setting hasShowDisCount make it a one-time show.
	/// </summary>
	public virtual void checkDiscountShow()
	{
		if (DiscountMgr.Instance().IsInDiscountTime()) {
			if (mCoverView == UIView.CoverViewCover && GameMgr.instance.GetGameState() == GameState.Cover) {
				if (DiscountMgr.Instance().GetDiscountPicTexture() != null) {
					hasShowDisCount = true;
					this.CancelInvoke ("checkDiscountShow");
					discountCamera.SetActiveRecursively (true);
					discountMet.GetComponent<Renderer> ().material.mainTexture = DiscountMgr.Instance ().GetDiscountPicTexture ();
					discountUI.SetActiveRecursively(true);
					mCoverView = UIView.CoverDiscountView;
				}
			}
		} 
	}

	public GameObject discountMet;

	public GameObject discountCamera;

	public GameObject discountUI;

	/// <summary>
	/// Restoring the cover view lets GameStart work again.
	/// </summary>
	public virtual void  closeDiscount(){
		mCoverView = UIView.CoverViewCover;
		discountCamera.SetActiveRecursively(false);
		discountUI.SetActiveRecursively (false);
	}

	/// <summary>
	/// Hides the discount and moves the main buttons out in the same order as opening the store.
	/// </summary>
	public virtual void goShopCloseDiscount(){
		ShowStoreMainBtns2Invis ();
		discountCamera.SetActiveRecursively(false);
		discountUI.SetActiveRecursively (false);
	}

	/// <summary>
	/// Deletes every PlayerPrefs key and clears the player data manager, wiping saved progress.
	/// </summary>
	public virtual void reset(){
		Debug.Log ("reset");
		PlayerPrefs.DeleteAll ();
		PlayerDataMgr.Instance ().Clear ();
	}
}
