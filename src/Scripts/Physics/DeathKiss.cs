/*
 * Ends the game when a collider with a PlayerController enters this trigger, unless the player is
 * invincible; the grid death sound plays only if the state is not already Dead.
 */
using UnityEngine;

[System.Serializable]
public class DeathKiss : MonoBehaviour {
	public virtual void Start() {

	}
	
	public virtual void Update() {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		
		if (GameMgr.instance.openPhyLog) Debug.Log("DeathKiss onTriggerEnter:" + other.gameObject.name);
		
		if (other.gameObject.GetComponent(typeof(PlayerController)) as PlayerController != null) {

            if (PlayerStateMgr.Instance().IsInvincible()) return;
            if(GameMgr.instance.gameState != GameState.Dead)
			    GameSoundMgr.instance.PlayGridDie();
			GameMgr.instance.GameOver(false);
		}
	}
}
