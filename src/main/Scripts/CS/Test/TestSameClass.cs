/*
 * Logs from Awake and then from Start, which shows the order in which Unity calls the two.
 */
using System;
using UnityEngine;

[Serializable]
public class TestSameClass : MonoBehaviour
{
	public void Awake ()
	{
		Debug.Log ("TestSameClass awake ... ");
	}

	public void Start ()
	{
		Debug.Log ("TestSameClass start ... ");
	}

	public void Update ()
	{

	}

}
