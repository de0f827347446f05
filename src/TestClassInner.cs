/*
 * Serializable plain class whose virtual SayHi logs a fixed message, so subclasses can override
 * it.
 */
using UnityEngine;

[System.Serializable]
public class TestClassInner  {
	
	public virtual void SayHi()
	{
	   Debug.Log("TestClassInner say hi ..");
	}
}
