/*
 * Returns the Unity player's current Android activity, which is used for Java calls.
 */
using UnityEngine;

public class GameConnectEclipseCtl : MonoBehaviour
{
	public static AndroidJavaObject GetAndroidActivity()
	{
        AndroidJavaClass unity_player = new AndroidJavaClass(@"com.unity3d.player.UnityPlayer");
        return unity_player.GetStatic<AndroidJavaObject>("currentActivity");
	}
}
