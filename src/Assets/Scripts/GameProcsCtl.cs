/*
 * Bridges game flow to the Android activity: purchases, ads, more-games, the UUID, score sharing
 * with a screenshot, and friend invites. Java calls here are guarded by an Android check, and
 * BuyCoinClick skips the activity entirely in purchase-test mode. The class also reacts to Unity's
 * application-pause callback and to the activity's window-focus message by pausing through
 * GameUICtl. That controller is cached by AwakeInit and must be set before those callbacks arrive.
 * ViewScore sets the static directory and file name that TakeScreenShot uses to save a JPEG before
 * sharing.
 */
using UnityEngine;

public class GameProcsCtl : MonoBehaviour
{
	private GameUICtl mGameUICtl;
	/// <summary>
	/// Set by ViewScore and read by TakeScreenShot when it checks for the directory.
	/// </summary>
	[System.NonSerialized]
	static string filedir = "";
	[System.NonSerialized]
	static string filename = "";

	public void AwakeInit(){
		mGameUICtl = ((GameUICtl)(GameObject.FindGameObjectWithTag("GameUICtl").GetComponent(typeof(GameUICtl))));
	}
    
    public static void BuyCoinClick(int index, int itemType)
    {
        // In purchase-test mode, a fixed product id is bought directly through GameMgr and the
        // index and item type are ignored.
        if (GameMgr.instance.openPurchaseTest) {
            GameMgr.instance.BuyCoin ("xrunner1");
        } else {
            if (Application.platform == RuntimePlatform.Android) 
            {
                AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
                activity.Call("buyItem", "" + index, "" + itemType);
            } 
        }
    }

	public void OnApplicationPause() {
		// Value 0, which is also the result when the key is unset, leads to pause and quit outside
		// the editors. Value 1 only checks loaded, and other values do nothing here.
		int onpauseState = PlayerPrefs.GetInt("onpause_or_onresume", 0);
		if (onpauseState == 0) {
			if(GameMgr.instance == null || !GameMgr.instance.loaded)
				return;
			
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
				// Pausing first puts the game in a paused UI state before GameMgr quits.
				PauseGame();
				GameMgr.instance.QuitGame();
			}
		} else if (onpauseState == 1) {
			if(!GameMgr.instance.loaded)
				return;
		}
	}

	private void PauseGame() {
		// Only the Running and Start states are paused. Any other state is left untouched.
		if (GameMgr.instance.gameState == GameState.Running || GameMgr.instance.gameState == GameState.Start) {
			mGameUICtl.GamePauseImmediately();
		}
	}

	public void onWindowFocusChanged (string focus)
	{
		Debug.Log("unity ,onWindowFocusChanged " + focus);
		// The comparison is case-sensitive and exact. Any other string, including "True", takes
		// the pause branch, and a null argument throws.
		if (focus.Equals("true")) {
			GameMgr.instance.EnterGame();
			mGameUICtl.CheckOnFocusTrueRestart();
		} else {
			PauseGame ();
		}
	}

	public static void GameStartInitAd() {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			activity.Call ("InitAd");
		}
	}
	
	public static void ShowAd() {
		if (Application.platform == RuntimePlatform.Android){
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			activity.Call ("ShowAd");
		}
	}
	
	public static void EndShowAd() {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			activity.Call ("EndShowAd");
		}
	}
	
	public static void GameOverShowInterstitial() {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			activity.Call ("ShowInterstitial");
		}
	}
	
	public static void ShowMore() {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			activity.Call("ShowMore");
		}
	}
	
	public static bool HasNewMore() {
		bool ret = false;
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			// Outside Android the method returns false without touching Java.
			ret = activity.Call<bool>("HasNewMore");
		}
		return ret;
	}
	
	public static string GetUUID() {
		string ret = "";
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			ret = activity.Call<string>("getUUID");
		}
		return ret;
	}

	public static void ViewScore() {
		if (Application.platform != RuntimePlatform.Android)
		return;

		if (Application.platform == RuntimePlatform.Android) {
			filedir = "/sdcard/lorratia/xrunner/";
		}
		filename = "xrunner.jpg";

		AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
		activity.Call("showLoading");
			
		// The directory ends with a separator, so plain concatenation forms the full path.
		string path = filedir + filename;
		// If the screenshot throws, the loading indicator is hidden, and shareScore is still
		// called below with the same path.
		try {
			TakeScreenShot(path);
		} catch (System.Exception) {
			activity.Call("hideLoading");
		}

		string score = "" + GameMgr.instance.GetScore();
		// Path and score travel as one string joined by a fixed separator, so the Java side has to
		// split on it.
		activity.Call("shareScore", path + "######" + score);
	}
	
	public static void InviteFriends() {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
			activity.Call("inviteFriends");
		}
	}

	public static void TakeScreenShot(string path) {
		int width = Screen.width;
		int height = Screen.height;
		
		// Reads the full screen into an RGB texture without mipmaps, and Apply pushes the pixels
		// to the texture.
		Texture2D mScreenShoot = new Texture2D(width, height, TextureFormat.RGB24, false);
		mScreenShoot.ReadPixels(new Rect(0, 0, width, height), 0, 0,false);
		mScreenShoot.Apply();

		// Scales the longer side to 600 pixels. For a 1280x720 screen the scale is 0.46875, giving
		// 600x337, because the int cast truncates 337.5.
		float scaleValue = 600.0f / Mathf.Max(width*1.0f, height*1.0f);
		mScreenShoot = TextureUtil.resizeTexture(mScreenShoot, (int)(width*scaleValue), (int)(height*scaleValue), 1);

		JPGEncoder encoder = new JPGEncoder(mScreenShoot, 75);
		byte[] bytes = encoder.GetBytes();
		
		Object.Destroy(mScreenShoot);
		
		// Creates the directory when missing. WriteAllBytes replaces any file already at the path.
		if (!System.IO.Directory.Exists(filedir))
		{
			System.IO.Directory.CreateDirectory(filedir);
		}
		System.IO.File.WriteAllBytes(path, bytes);
	}
}
