/*
 * Waits three seconds, then logs each material on this renderer and sets its color alpha to zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ITweenTest : MonoBehaviour {
	
	public IEnumerator Start () {
		Hashtable map=new Hashtable();
		map.Add("alpha",0);
		map.Add("time",2);
		yield return new WaitForSeconds(3);
		int cnt=0;
		Material[] m=renderer.materials;
		int length=m.Length;
		while(cnt<length)
		{
		   Debug.Log(m[cnt].name );
		   Color c=m[cnt].color;
		   // Color is a struct, so the changed copy must be written back to the material.
		   c.a=0;
		   m[cnt].color=c;
		   cnt++;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
