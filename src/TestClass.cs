/*
 * On Awake, creates a fresh TestClassInner, replacing any inspector-assigned one, and has it log a
 * greeting.
 */
using UnityEngine;

[System.Serializable]
public class TestClass : MonoBehaviour {
	
	//可以在引擎的属性栏中直接设置这些参数
	public TestClassInner testClassInner;
	
	public void Awake () {
		Debug.Log("TestClass awake ...");
		testClassInner = new TestClassInner();
		testClassInner.SayHi();
	}
}
