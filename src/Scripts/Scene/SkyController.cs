/*
 * Keeps this object a fixed distance in front of the target, 20 by default, and matches the
 * target's up and forward vectors every frame. Start logs an error when no target is set, and
 * Update then does nothing.
 */
using UnityEngine;

[System.Serializable]
public class SkyController : MonoBehaviour {
	public GameObject		target;
	public float			distance;
	
	
	public SkyController() {
		distance = 20;
	}

	public virtual void Start() {
		if( target == null ) Debug.LogError("sky controller can not be empty");
	}
		
	public virtual void Update() {	
		if( target == null )	return;
		
		Transform targetTransform = target.transform;
		
		Vector3 position = targetTransform.position + targetTransform.forward.normalized * distance;
		transform.position = position;
		transform.up = targetTransform.up;
		transform.forward = targetTransform.forward;
	}
}
