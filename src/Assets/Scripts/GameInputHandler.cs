/*
 * Routes back-key presses and single-pointer input to the game's UI and play controllers.
 * AwakeInit is called from AndroidIosCtl.Awake and caches the tagged UI controllers plus the
 * GamePlayCtl on the same object. It has to run before OnTouch or OnTouchWindows is used. A back
 * press branches first on GameMgr's state, then on GameUICtl.mCoverView, to close the open panel,
 * pause, resume or quit. Android touches and editor mouse events are reduced to one position and
 * phase, flipped to a top-left origin and passed to GamePlayCtl.OnClick.
 */
using UnityEngine;

public class GameInputHandler : MonoBehaviour {
	
	private GameUICtl mGameUICtl;
	private GamePlayCtl mGamePlayCtl;

	private UIStoreCtl mStoreUICtl;
	private UIRankBoardCtl mRankUICtl;
	private UIOverBoardCtl mOverBoard;
	private UIShopCtl mShop;
	private UIFacebookCtl mFbCtl;

	public void AwakeInit ()
	{
		// FindGameObjectWithTag returns null when nothing carries the tag, so every tag used here
		// must exist in the loaded scene.
		mGameUICtl = ((GameUICtl)GameObject.FindGameObjectWithTag("GameUICtl").GetComponent(typeof(GameUICtl)));
		mGamePlayCtl = ((GamePlayCtl)gameObject.GetComponent(typeof(GamePlayCtl)));
		
		mStoreUICtl = ((UIStoreCtl)GameObject.FindGameObjectWithTag("UIStoreCtl").GetComponent(typeof(UIStoreCtl)));
		mRankUICtl = ((UIRankBoardCtl)GameObject.FindGameObjectWithTag("UIRankCtl").GetComponent(typeof(UIRankBoardCtl)));
		mOverBoard = ((UIOverBoardCtl)GameObject.FindGameObjectWithTag("UIOverBoardCtl").GetComponent(typeof(UIOverBoardCtl)));
		mShop = ((UIShopCtl)GameObject.FindGameObjectWithTag("UIShopCtl").GetComponent(typeof(UIShopCtl)));
		mFbCtl = ((UIFacebookCtl)GameObject.FindGameObjectWithTag("UIFbCtl").GetComponent(typeof(UIFacebookCtl)));
	}

	public void OnTouch ()
	{
		HandleBackKeyPressed ();
		
		// 透传一级画布的输入
		HandleAndroidTouchEvents ();
	}
	
	
	public void HandleBackKeyPressed() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape toggles between Running and Paused. The Start state also pauses, and the
			// Cover and Dead states go to view-specific handling.
			GameState state = GameMgr.instance.GetGameState();
			if (state == GameState.Paused) {
				mGameUICtl.GameResume();
			}
			else if (state == GameState.Running) {
				mGameUICtl.GamePause();
			}
			else if (state == GameState.Cover) {
				HandleBackKeyPressedOnCover();
			}
			else if (state == GameState.Dead) {
				HandleBackKeyPressedOnOver ();
				
			} else if (state == GameState.Start) {
				mGameUICtl.GamePause ();
			}
		}
	}
	
	private void HandleBackKeyPressedOnCover () {
		// On the main cover view, back quits the app. On any other listed cover view, it closes
		// that panel or cancels a pending share.
		UIView nowView = GameUICtl.mCoverView;
		
		if (nowView == UIView.CoverViewCover) {
			OnGameQuit();
			
		} else if (nowView == UIView.CoverViewStore) {
			mStoreUICtl.PanelStoreEndShow ();
			
		} else if (nowView == UIView.CoverViewRank) {
			mRankUICtl.PanelRankEndShow ();
			
		} else if (nowView == UIView.CoverViewReqCoin) {
			mShop.PanelShopEndShow ();
			
		} else if (nowView == UIView.CoverViewFb) {
			mFbCtl.PanelFacobookEndShow ();
		} else if (nowView == UIView.CoverViewFbLoading) {
			mFbCtl.CancelShare ();
		}
	}
	
	// 用户选择退出游戏
	private void OnGameQuit () {
		// Asks the Android activity to finish, without first checking the platform.
		AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
		activity.Call("FinishApp");
	}
	
	private void HandleBackKeyPressedOnOver(){
		UIView nowView = GameUICtl.mCoverView;
		
		// Back on the info view goes to the main menu only once the over board is showing. Until
		// then the press is ignored.
		if (nowView == UIView.OverViewIfo) {
			if(mOverBoard.isOverBoardInShow()){
				mGameUICtl.GotoMainMenu();
			}
		} else if (nowView == UIView.OverViewStore) {
			mStoreUICtl.PanelStoreEndShow ();
			
		} else if (nowView == UIView.OverViewRank) {
			mRankUICtl.PanelRankEndShow ();
			
		} else if (nowView == UIView.OverViewFbLoading) {
			mFbCtl.CancelShare ();
		} else if (nowView == UIView.OverViewFb) {
			mFbCtl.PanelFacobookEndShow ();
			
		} else if (nowView == UIView.OverViewReqCoin) {
			mShop.PanelShopEndShow ();
		}
	}
	////////////////////////////////////////////////////////////////////////
	public void HandleAndroidTouchEvents()
	{
		// Only the first touch is used each frame, and any further fingers are ignored.
		if (Application.platform == RuntimePlatform.Android && Input.touchCount > 0) {
			
			// 一次只能处理一个触碰事件
			Touch touch = Input.GetTouch(0);
			handleAInput(touch.position, (int)touch.phase);
		}
	}
	
	public void HandleWindowsClickEvent () {
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			
			// Event.current is set while Unity processes GUI events, so this path relies on
			// OnTouchWindows being reached from an OnGUI call.
			if(Event.current.type == EventType.MouseDown
			   || Event.current.type == EventType.MouseDrag
			   || Event.current.type == EventType.MouseUp) {
				// 一次只能处理一个事件 决定这里是tap事件
				int touchPhase = CommonFunctions.WindowsPhaseToTouchPhase(Event.current.type);
				handleAInput(Input.mousePosition, touchPhase);
			}
		}
	}

	public void handleAInput (Vector2 position, int touchPhase)
	{
		Vector2 touchPos; 
		touchPos.x = position.x;
		// Unity screen coordinates start at the bottom-left. Subtracting from Screen.height gives
		// a top-left origin, so y=100 on an 800-high screen becomes 700.
		touchPos.y = Screen.height - position.y;
		
		if(mGamePlayCtl.OnClick(touchPos, touchPhase)) {
			return;
		}
	}
	////////////////////////////////////////////////////////////////////////
	
	public void OnTouchWindows () {
		HandleWindowsClickEvent ();
	}
}
