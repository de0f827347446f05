/*
 * Logs the owning GameObject's name whenever OnClick is called on it.
 */
using UnityEngine;

[System.Serializable]
public class TestClick : MonoBehaviour {
	
	public void Start () {

	}
	
	public void Update () {
	}
	
	public void OnClick()
	{
		Debug.Log("click :"+gameObject.name);
	}
}
