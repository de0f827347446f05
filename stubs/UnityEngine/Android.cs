// Stand-in for UnityEngine's AndroidJavaClass and AndroidJavaObject. The Android side is not rebuilt:
// `currentActivity` is a plain stand-in that prints each call as `activity: NAME(args)`. HasNewMore answers
// false, getUUID a fixed device id, billing's buyItem answers unpaid (nothing comes back), FinishApp ends
// the host. What Android sends back to the game comes from the host as `send` lines (UnitySendMessage).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) { m_className = className; }

		public void Call(string methodName, params object[] args) { Received(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			object answer = Received(methodName, args);
			return answer is T ? (T)answer : default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new ActivityStandIn();
			return default(T);
		}

		internal virtual object Received(string methodName, object[] args) { return null; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	internal sealed class ActivityStandIn : AndroidJavaObject
	{
		public const string DeviceId = "standin-device-0001";

		internal ActivityStandIn() : base("com.unity3d.player.UnityPlayerActivity") { }

		internal override object Received(string methodName, object[] args)
		{
			Debug.Log("activity: " + methodName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => "" + a)) + ")");
			switch (methodName)
			{
				case "HasNewMore":
					return false;
				case "getUUID":
					return DeviceId;
				case "FinishApp":
					Application.Quit();
					return null;
				default:
					return null;
			}
		}
	}
}
