/*
 * Logs the clip count once, then asks the Animation component to play "run" every frame.
 */
using UnityEngine;

[System.Serializable]
public class TestAnimation : MonoBehaviour {
	
	public void Start () {
		Debug.Log(animation.GetClipCount());
	}
	
	public void Update () {
		animation.Play("run");
	}
	
}
