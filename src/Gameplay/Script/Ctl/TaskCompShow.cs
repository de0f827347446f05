/*
 * Component holding an icon object and two positions; Main is empty.
 */
using UnityEngine;

[System.Serializable]
public class TaskCompShow : MonoBehaviour {
	
	public GameObject TaskAddMulIcon;
	public Vector2 StartPos ;
	public Vector2 EndPos ;
	
public virtual void Main (){
		
	}
}
