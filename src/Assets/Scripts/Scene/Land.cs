/*
 * Reports the player touching or leaving this surface to PlayerController.instance, calling LandOn
 * on entry and LandOff on exit for both trigger and solid-collision contact, with this object as
 * the argument. Other colliders are ignored, and entry events are logged when
 * GameMgr.instance.openPhyLog is set.
 */
using UnityEngine;

[System.Serializable]
public class Land : MonoBehaviour {
	
	
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void OnTriggerEnter (Collider other) {
        if(GameMgr.instance.openPhyLog)Debug.Log("Land onTriggerEnter:"+other.gameObject.name);
		if(other.gameObject.GetComponent(typeof(PlayerController)) != null){
			PlayerController.instance.LandOn (gameObject);
		}
	}
	
	public virtual void OnTriggerExit (Collider other) {
		if(other.gameObject.GetComponent(typeof(PlayerController)) != null){
			PlayerController.instance.LandOff (gameObject);
		}
	}
    
    public virtual void OnCollisionEnter(Collision other)
    {
        if(GameMgr.instance.openPhyLog)Debug.Log("Land OnCollisionEnter:" + other.gameObject.name);
        if (other.gameObject.GetComponent(typeof(PlayerController)) != null)
        {
            PlayerController.instance.LandOn(gameObject);
        }
      
    }

    public virtual void OnCollisionExit(Collision other)
    {
        // Unlike the other handlers, this one also requires PlayerController.instance to be
        // non-null; otherwise the exit is ignored.
        if (other.gameObject.GetComponent(typeof(PlayerController)) != null && PlayerController.instance!=null )
        {
            PlayerController.instance.LandOff(gameObject);
        }
    } 
}
