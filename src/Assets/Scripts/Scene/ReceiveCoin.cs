/*
 * Makes a coin that the player collects on trigger contact: it credits GameMgr with multi,
 * notifies the player, deactivates the object and plays a sound. While PlayerStateMgr reports the
 * attract state, a coin within 8 units starts flying toward a point one unit above the player.
 * Once started, it keeps flying even if that state ends, and OnEnable resets it for reuse.
 */
using UnityEngine;

[System.Serializable]
public class ReceiveCoin : MonoBehaviour{
	
	public int multi = 1;
	
	private float ATTRACTIVE_DIST = 8.0f;
	private bool isMoving;
	private float offset;
	private float MOVE_OFFSET = 0.03f;
	
	private bool destroyed;
	
	private Transform coinTransform;
	private Transform playerTransform;
	
	public virtual void Awake () {
		coinTransform = transform;
		playerTransform =   PlayerController.instance.transform;
	}
	
	public virtual void OnTriggerEnter (Collider other) {
        if(GameMgr.instance.openPhyLog)Debug.Log("ReceiveCoin onTriggerEnter:"+other.gameObject.name);
		if(other.gameObject.GetComponent(typeof(PlayerController)) != null){
			DoTrigger();
		}
	}
	
	public virtual void DoTrigger (){
		Destroy();
		GameMgr.instance.RecSmallCoin(multi);
		PlayerController.instance.RecSmallCoin();
		gameObject.SetActiveRecursively (false);
		GameSoundMgr.instance.PlayEatCoins ();
	}
	
	public virtual void Update (){
		if(!isMoving){
            if (!PlayerStateMgr.Instance().IsAttractive()
				|| destroyed){
				return;
			}
		}
		
		if(!isMoving){
			float dist = Vector3.Distance(coinTransform.position,playerTransform.position);
			if(dist < ATTRACTIVE_DIST){
				isMoving = true;
				offset = 0;
			}
		}else{
			Transform playerTransform =   PlayerController.instance.playerTransform;
			Vector3 playerFoot = playerTransform.position;
			Vector3 end = playerFoot + playerTransform.up * 1f;
			Vector3 start = coinTransform.position;
			offset += MOVE_OFFSET;
			// The coin lerps from its current position by a growing fraction, so offset reaches 1
			// on about the 34th frame (1 / 0.03), after which the coin sits on the target.
			coinTransform.position = Vector3.Lerp(start,end,offset);
		}
	}
	
	public virtual void OnEnable () {
		isMoving = false;
		destroyed = false;
	}
	
	public virtual void Destroy () {
		destroyed = true;
	}
}
