/*
 * Asks a game server for discount data (rate, start and end times, server time, notice picture
 * URL), then, while the discount window is open, loads the notice picture from a cached JPEG on
 * disk or from the network. Update must be called repeatedly: each WWW is created on one call and
 * read on a later call once isDone. The picture URL is stored in PlayerPrefs so a later run reuses
 * the disk file only when the URL is unchanged. Instance() hands out one shared object, and
 * IsInDiscountTime compares the server-adjusted clock against the window.
 */
using System;
using System.IO;
using UnityEngine;
using UnityScript.Lang;
using LitJson;

[Serializable]
public class DiscountMgr
{
	[NonSerialized]
	private static DiscountMgr instance;
	private string DISCOUNT_KEY = "discount_key";
	private string DISCOUNT_DIR = "/sdcard/lorratia/xrunner/";
	private string URL = "http://game-server.example/game/Main.php";
	private WWW discountWWW;
	/// <summary>
	/// Cleared once the first request finishes, whether it succeeded or not, so a failed request is
	/// not sent again.
	/// </summary>
	private bool needUpdate = true;
	private WWW discountPicWWW;
	private bool needUpdatePic = true;
	/// <summary>
	/// Zero means no discount unless GameMgr's openDiscount flag forces one.
	/// </summary>
	private float rate;
	private long begin;
	private long end;
	/// <summary>
	/// Milliseconds added to the local clock to match server time.
	/// </summary>
	private long spanTime;
	private string noticeUrl = string.Empty;
	private Texture2D discountTexture2D;
	private string uuid;

	public static DiscountMgr Instance ()
	{
		if (instance == null)
			instance = new DiscountMgr ();
	
		return instance;
	}

	public virtual void Update ()
	{
		if (needUpdate) {
			// The first call only starts the request; later calls poll it until done.
			if (discountWWW == null) {
				WWWForm form = new WWWForm ();
				form.AddField ("function", "discountSell");
				form.AddField ("deviceid", GetUUID ());
				Debug.Log ("request discount info: deviceid:" + GetUUID ());
				discountWWW = new WWW (URL, form);
			}
			else {
				if (discountWWW.isDone) {
					needUpdate = false;
					if (discountWWW.error != null) {
						Debug.LogError ("get discount info error:" + discountWWW.error);
						return;
					}
			
					if (discountWWW.text != null) {
						Debug.Log ("text:" + discountWWW.text);
						JsonData jsonObj = JsonMapper.ToObject (discountWWW.text);
						if (jsonObj ["errorCode"].ToString () != "0") {
							Debug.LogError ("request error:" + jsonObj ["tips"]);
						}
						else {
							long now = GetCurrentTimeMillis ();
							rate = int.Parse (jsonObj ["rate"].ToString ());
							// The server sends seconds, stored as milliseconds. For example,
							// serverTime 1000 with a local clock of 999500 ms gives spanTime 500.
							begin = long.Parse (jsonObj ["start"].ToString ()) * 1000;
							end = long.Parse (jsonObj ["end"].ToString ()) * 1000;
							spanTime = long.Parse (jsonObj ["serverTime"].ToString ()) * 1000 - now;
							noticeUrl = jsonObj ["noticeUrl"].ToString ();
						}
					}
				}
			}
		}
	
		// The picture is fetched only after a noticeUrl has arrived and while the window is open.
		if (needUpdatePic && noticeUrl != string.Empty && IsInDiscountTime ()) {
			if (discountPicWWW == null) {
				string lastUrl = PlayerPrefs.GetString (DISCOUNT_KEY);
				// The disk copy is used only if the saved URL equals the current one and the file
				// exists.
				if (lastUrl != null && lastUrl != string.Empty && lastUrl == noticeUrl && File.Exists (GetDiscountPicFilePath ())) {
					Debug.Log ("read old discount pic !");
					discountPicWWW = new WWW ("file://" + GetDiscountPicFilePath ());
				}
				else {
					discountPicWWW = new WWW (noticeUrl);
					Debug.Log ("read discount pic form net:" + noticeUrl);
				}
			}
			else {
				if (discountPicWWW.isDone) {
					needUpdatePic = false;
					if (discountPicWWW.error != null) {
						Debug.LogError ("get discount pic error:" + discountPicWWW.error);
					}
					else {
						if (discountPicWWW.texture != null) {
							// The URL is recorded only after a texture loads, so a failed download
							// never marks the cache valid.
							PlayerPrefs.SetString (DISCOUNT_KEY, noticeUrl);
							discountTexture2D = discountPicWWW.texture;
							JPGEncoder jpgEcoder = new JPGEncoder (discountTexture2D, 75);
							byte[] jpg = jpgEcoder.GetBytes ();
							string dirPath = GetDiscountPicDirPath ();
							if (!Directory.Exists (dirPath))
								Directory.CreateDirectory (dirPath);
				
							string filePath = GetDiscountPicFilePath ();
							File.WriteAllBytes (filePath, jpg);
						}
					}
				}
			}
		}
	}

	public virtual bool IsInDiscountTime ()
	{
		bool inDiscount;
		if (GameMgr.instance.openDiscount)
			inDiscount = true;
		else if (rate == 0)
			inDiscount = false;
		else {
			long now = GetCurrentTimeMillis ();
			// Both window ends are exclusive.
			inDiscount = now + spanTime > begin && (now + spanTime < end);
		}
	
		return inDiscount;
	}

	public virtual int GetRate ()
	{
		return (int)rate;
	}

	public virtual Texture2D GetDiscountPicTexture ()
	{
		return discountTexture2D;
	}

	public virtual bool NeedShowDiscountPic ()
	{
		return IsInDiscountTime () ? false : false;
	}

	private string GetUUID ()
	{
		if (uuid == null)
			uuid = AndroidIosCtl.GetUUID ();
	
		return uuid;
	}

	private string GetDiscountPicDirPath ()
	{
		string discountDirPath = string.Empty;
		// Other platforms get an empty directory, so the file path becomes just "discount.jpg".
		if (Application.platform == RuntimePlatform.WindowsEditor)
			discountDirPath = "E://xrunner/";
		else if (Application.platform == RuntimePlatform.Android)
			discountDirPath = DISCOUNT_DIR;
	
		return discountDirPath;
	}

	private string GetDiscountPicFilePath ()
	{
		return GetDiscountPicDirPath () + "discount.jpg";
	}

	private long GetCurrentTimeMillis ()
	{
		DateTime now = DateTime.UtcNow;
		DateTime epoch = new DateTime (1970, 1, 1, 0, 0, 0);
		// There are 10,000 ticks per millisecond.
		return (now - epoch).Ticks / 10000;
	}

}
