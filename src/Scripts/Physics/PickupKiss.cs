/*
 * When an object carrying a PlayerController enters the trigger, DoTrigger hides the content and
 * tray, runs the subclass's Receive and starts two timers. From then until DestroyEffect at 0.5 s,
 * Update spawns the subclass's effect once under SpawnerCache and moves it onto the player each
 * frame. At 2 s Destroy hands the pickup back to Spawner. The script sits on a child object, so
 * content, tray and the recycled object are all found through its parent.
 */
using UnityEngine;

// 道具拾取: 通知GameMgr, 特效跟随玩家, 播放音效, 回收道具 (同PassableKiss)
[System.Serializable]
public abstract class PickupKiss : MonoBehaviour
{
    GameObject effect;
    bool isEffectState = false;
    Transform spawnerCacheTransform;

    protected abstract void Receive();

    protected abstract GameObject GetReceiveEffect();

    public virtual void OnTriggerEnter(Collider other){
		if(GameMgr.instance.openPhyLog)Debug.Log(GetType().Name + " onTriggerEnter:"+other.gameObject.name);
        if(other.gameObject.GetComponent(typeof(PlayerController))!=null)
        {
            DoTrigger();
        }
	}

    public virtual void DoTrigger()
    {
        isEffectState = true;
        // Invoke finds methods by name, so DestroyEffect and Destroy must keep these names for the
        // timers to fire.
        Invoke("DestroyEffect",0.5f);
        Invoke("Destroy",2);
        DestroyContent();

        Receive();
    }

    public virtual void Update()
    {
        EffectFollowPlayer();
    }

    public virtual void DestroyEffect()
    {
        isEffectState = false;
        Spawner.Instance().Destroy(effect);
    }

    public virtual void EffectFollowPlayer()
    {
        if (!isEffectState)
            return;

        if (effect == null) {
            effect = Spawner.Instance().SpawnByPrefab(GetReceiveEffect());
            if (spawnerCacheTransform == null)
                spawnerCacheTransform = GameObject.Find("SpawnerCache").transform;
            effect.transform.parent = spawnerCacheTransform;
            effect.transform.localPosition = Vector3.zero;

            effect.transform.Find("content").gameObject.animation.Play("all");
        }

        effect.transform.position = PlayerController.instance.transform.position;
        // Sets the effect's up axis along the player's position vector, pointing away from the
        // world origin.
        effect.transform.up = effect.transform.position;
    }

    public virtual void Destroy(){
        // Clearing effect means that if this pickup is spawned and triggered again, the next
        // Update spawns a fresh effect.
        effect = null;
        isEffectState = false;

        Spawner.Instance().Destroy(this.gameObject.transform.parent.gameObject);
    }

    public virtual void DestroyContent()
    {
        Transform trans = this.gameObject.transform.parent;

        trans.Find("content").gameObject.SetActiveRecursively(false);
        trans.Find("tray").gameObject.SetActiveRecursively(false);
    }
}
