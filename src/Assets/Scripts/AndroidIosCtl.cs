/*
 * Sets up the controllers on the ComScriptTarget object at startup and records whether the game
 * uses the Android or iOS layout. It also exposes static getters that return a size or position
 * for each platform. Every getter branches on the static platform value that Awake stores, and the
 * Unity editors count as Android. Positions that depend on the screen are recomputed from
 * Screen.width and Screen.height on each call.
 */
using UnityEngine;

/*
 * 控制iOS和android代码封装
 */
public class AndroidIosCtl : MonoBehaviour
{
	/// <summary>
	/// Found by name in Awake, and it receives the input and process controllers.
	/// </summary>
	private GameObject mComScriptTarget;
	
	[System.NonSerialized]
	static PlatformType mPlatformType;
	
	public void Awake ()
		{
		// GameObject.Find returns null when no active object has this name, and the casts below
		// would then throw. GameInputHandler and GameProcsCtl are added as new components, but
		// GamePlayCtl must already be on the object.
		mComScriptTarget = GameObject.Find("ComScriptTarget");
		((GameInputHandler)(mComScriptTarget.AddComponent(typeof(GameInputHandler)))).AwakeInit();
		((GameProcsCtl)(mComScriptTarget.AddComponent(typeof(GameProcsCtl)))).AwakeInit(); 
		((GamePlayCtl)(mComScriptTarget.GetComponent(typeof(GamePlayCtl)))).AwakeInit ();
		
		// Desktop editor runs take the Android branch, so play in the editor uses the Android
		// values.
		if (Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.Android) {
			InitPlatform(PlatformType.Android);
		} else {
			InitPlatform(PlatformType.IOS);
		}	
		// Called only so the singleton exists before anything reads player data.
		PlayerDataMgr.Instance(); // 初始化PlayerDataMgr
		
		InitGCAchivs();
	}

	public void InitPlatform (PlatformType pType)
	{
		mPlatformType = pType;
	}

	/// <summary>
	/// The reference screen is 480x800 on Android and 768x1024 on iOS.
	/// </summary>
	public static float GetShowScreenHeight() {
		if(mPlatformType == PlatformType.Android)
			return 800;
		return 1024;
	}
	
	public static float GetShowScreenWidth() {
		if(mPlatformType == PlatformType.Android)
			return 480;
		return 768;
	}
	
	public static Vector3 GetIconVectorInRankView() {
		if(mPlatformType == PlatformType.Android)
			return new Vector3(60, 55, 1);
		return new Vector3(100, 92, 1);
	}
	
	/// <summary>
	/// The x value is scaled from a reference width. On Android with a 720-wide, 1280-high screen:
	/// x = 720/480*40 = 60 and y = 0.2475*1280 = 316.8.
	/// </summary>
	public static Vector3 GetMusicBtnPos() {
		if(mPlatformType == PlatformType.Android)
			return new Vector3(Screen.width / (float)480 * 40, 0.2475f * Screen.height, 0);
		return new Vector3(Screen.width / (float)780 * 64, 0.2619883f * Screen.height, 0);
	}
	
	public static Vector3 GetSoundBtnPos() {
		if(mPlatformType == PlatformType.Android)
			return new Vector3(Screen.width / (float)480 * 65, 0.19125f * Screen.height, 0);
		return new Vector3(Screen.width / (float)780 * 94,0.20233919f * Screen.height, 0);
	}
	
	public static int GetCrystalSize() {
		if(mPlatformType == PlatformType.Android)
			return 20;
		return 28;
	}
	
	public static int GetShopCoinSize() {
		if(mPlatformType == PlatformType.Android)
			return 22;
		return 30;
	}
	
	/// <summary>
	/// The int cast truncates toward zero, so the result is -82 on Android and -102 on iOS.
	/// </summary>
	public static int GetShopCoinStrFixStartPos() {
		float fixPosAndroid = -82.26f;
		float fixPosIos = -102.26f;
		if(mPlatformType == PlatformType.Android)
			return (int)fixPosAndroid;
		return (int)fixPosIos;
	}
	
	public static int GetStoreCrystalIconFixStartPos() {
		if(mPlatformType == PlatformType.Android)
			return 168;
		return 226;
	}
	
	public static int GetStorePriceSize() {
		if(mPlatformType == PlatformType.Android)
			return 17;
		return 20;
	}

	public static Vector3 GetOverGainAchivsAnimStartPos() {
		if(mPlatformType == PlatformType.Android)
			return new Vector3(152.1484f, -193.5566f, -50);
		return new Vector3(190.1f, -212.8f, -50);
	}
	
	public static Vector3 GetOverGainAchivsAnimEndPos() {
		if(mPlatformType == PlatformType.Android)
			return new Vector3(55.85938f,16.29785f, -50);
		return new Vector3(1, 12, -50);
		
	}

	/// <summary>
	/// Example on Android with a 480-wide screen: -200 - 240 = -440.
	/// </summary>
	public static float GetHighScoreInitPos() {
		if(mPlatformType == PlatformType.Android)
			return -200 - Screen.width / 2.0f;
		return -270 - Screen.width / 2.0f;
	}

    public static void InitGCAchivs() {
	}
	
	public static void SubmitGCRecord(int score, int dis) {
	}

    /*
     * 获得UUID,以便区分不同的唯一用户
     */
	public static string GetUUID() {
		// On iOS this returns null. GameProcsCtl.GetUUID instead returns its initial string when
		// not running on Android.
		if (mPlatformType == PlatformType.Android) {
			return GameProcsCtl.GetUUID();
		} else {
            return null;
		}
	}
}
