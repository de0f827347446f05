/*
 * Exposes three serialized numeric fields with defaults; its methods do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TestInitVariable : MonoBehaviour
{
	public 	int index;
	public float num0 = 0;
	public 	float num = 2.1f;

	public void Start ()
	{

	}

	public void Update ()
	{

	}

	public void Main ()
	{
	}

}
