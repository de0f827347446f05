/*
 * Holds scratch checks: TestString logs the five parts of a comma list, and the gizmo shows a ray
 * in the scene view.
 */
using UnityEngine;

using UnityScript.Lang;

[System.Serializable]
public class Test : MonoBehaviour {
	
	public static void TestHashtable()
	{
	}
	
	public static void TestString()
	{
		string s="1,2,3,4,5";
		
		Array f=new Array(s.Split(","[0]));
		
		foreach(object item in f)
		{
			Debug.Log(item);
		}
	}

	public void Start () {
	}
	
	public void OnDrawGizmos()
	{
		// Ray normalizes its direction, so the drawn ray is one unit long along +z, starting at
		// height 0.5.
		Ray ray=new Ray(new Vector3(0,0.5f,0),new Vector3(0,0,100));
		
		Gizmos.DrawRay(ray);
	}
	
	public void OnGUI()
	{
	}
}
