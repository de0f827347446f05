/*
 * Plain serializable class, not a component, so Unity does not call its empty virtual Start and
 * Update itself.
 */
using UnityEngine;

[System.Serializable]
public class TestGameObject {
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		
	}
}
