/*
 * A lazily created shared instance whose single method writes a greeting to the Unity console.
 */
using System;
using UnityEngine;

[Serializable]
public class TestInstnace
{
	[NonSerialized]
	private static TestInstnace instance;

	public TestInstnace ()
	{
	}

	public static TestInstnace Instance ()
	{
		if (instance == null)
			instance = new TestInstnace ();
	
		return instance;
	}

	public virtual void SayHello ()
	{
		Debug.Log ("say hello ....");
	}

}
