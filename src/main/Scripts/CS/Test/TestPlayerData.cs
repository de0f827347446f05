/*
 * A component holding a private helper that erases every key saved in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class TestPlayerData : MonoBehaviour
{
	public void Start ()
	{

	}

	public void Update ()
	{

	}

	private void ClearData ()
	{
		PlayerPrefs.DeleteAll ();
	}

	public void Main ()
	{
	}

}
