/*
 * Forwards game events (coin purchases, store upgrades and items, completed tasks, distance and
 * score records, shares) to methods on the current Android activity. Each method fetches the
 * activity through GameConnectEclipseCtl, and numbers are sent as strings. None of the methods
 * check the platform.
 */
using UnityEngine;

public class FlurryMgr : MonoBehaviour
{
    public static void BuyCoins(float price, int coin)
    {
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        // Concatenating with "" turns the numbers into strings, so price 0.99f is sent as "0.99".
        activity.Call("BuyCoins", "" + price, "" + coin);
    }

    public static void StoreUpgrade(int index)
    {
        // index must be a valid position in the upgrade list. The entry is cast to UpgradeVO, and
        // its level and desc are sent with the index.
        UpgradeVO up = (UpgradeVO)PlayerDataMgr.Instance().GetUpgradeList()[index];
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        activity.Call("StoreUpgrade", "" + index, "" + up.level, up.desc);
    }

    public static void StoreItem(int index)
    {
        // index must be a valid position in the goods list. Only the item's desc goes with it.
        GoodsVO item = (GoodsVO)PlayerDataMgr.Instance().GetGoodsList()[index];
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        activity.Call("StoreItem", "" + index, item.desc);
    }
    
    public static void TaskComp(string index, string name)
    {
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        activity.Call("TaskComp", index, name);
    }

    public static void DisRecord(string dis)
    {
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        activity.Call("DisRecord", dis);
    }

    public static void ScoreRecord(string score)
    {
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        activity.Call("ScoreRecord", score);
    }

    public static void FBShare(string score, string dis)
    {
        AndroidJavaObject activity = GameConnectEclipseCtl.GetAndroidActivity();
        activity.Call("FBShare", score, dis);
    }
}
