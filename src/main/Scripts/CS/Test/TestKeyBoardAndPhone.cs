/*
 * Each frame stores a horizontal input value, taken from the Horizontal axis in desktop editors
 * and the web player or from negated accelerometer y on phones, and shows it when debug GUI is on.
 */
using System;
using UnityEngine;

[Serializable]
public class TestKeyBoardAndPhone : MonoBehaviour
{
	public float horV;

	public void Start ()
	{

	}

	public void Update ()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXEditor) {
			horV = Input.GetAxisRaw ("Horizontal");
		} else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			horV = -Input.acceleration.y;
		}
	}

	public void OnGUI ()
	{
		if (!GameMgr.instance.oepnDebugGUI)
			return;

		GUI.Label (new Rect (100, 400, 200, 50), horV.ToString ());
	}

	public void Main ()
	{
	}

}
