/*
 * Pickup that, when the player touches it or DoTrigger is called directly, hides its parent's
 * visuals, notifies GameMgr, plays a sound and then shows a short effect on the player. Two timers
 * drive cleanup: the effect is despawned after 0.5 s and the whole parent object after 2 s.
 */
using UnityEngine;

[System.Serializable]
public class PassableKiss : MonoBehaviour
{
    GameObject effect;
    bool isEffectState = false;
    Transform spawnerCacheTransform;
    
    public virtual void OnTriggerEnter(Collider other){
		if(GameMgr.instance.openPhyLog)Debug.Log("Passable onTriggerEnter:"+other.gameObject.name);
        // Only colliders that carry a PlayerController set off the pickup.
        if(other.gameObject.GetComponent(typeof(PlayerController))!=null)
        {
            DoTrigger();
        }
	}
    
    public virtual void DoTrigger()
    {
        isEffectState = true;
        // The flag set above makes Update spawn and move the effect until DestroyEffect clears it
        // at 0.5 s.
        Invoke("DestroyEffect",0.5f);
        Invoke("Destroy",2);
        DestroyContent();

        GameMgr.instance.RecInvis();
		GameSoundMgr.instance.PlayEatGoods();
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
            // Spawned on the first frame after a trigger; later frames reuse the same object.
            effect = Spawner.Instance().SpawnByPrefab(ResMgr.instance.GetReceiveInvisEffect());
            if (spawnerCacheTransform == null)
                spawnerCacheTransform = GameObject.Find("SpawnerCache").transform;
            //设置特效的父容器
            effect.transform.parent = spawnerCacheTransform;
            effect.transform.localPosition = Vector3.zero;

            effect.transform.Find("content").gameObject.animation.Play("all");
        }
        
        effect.transform.position = PlayerController.instance.transform.position;
        // Points the effect's up away from the world origin, through the player's position.
        effect.transform.up = effect.transform.position;
    }
    
    public virtual void Destroy(){
        effect = null;
        isEffectState = false;

        Spawner.Instance().Destroy(this.gameObject.transform.parent.gameObject);
    }
    
    public virtual void DestroyContent()
    {
        Transform trans = this.gameObject.transform.parent;

        GameObject content = trans.Find("content").gameObject;
        content.SetActiveRecursively(false);

        GameObject tray = trans.Find("tray").gameObject;
        tray.SetActiveRecursively(false);
    }
}
