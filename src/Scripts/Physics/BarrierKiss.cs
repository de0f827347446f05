/*
 * Decides what happens when the player hits this barrier trigger, based on player state: pass
 * through, smash the barrier, or end the game. Smashing spawns an explosion at the barrier, hides
 * the barrier visuals, shakes the camera and sets isEffectState, which makes Update keep an effect
 * on the player. Invoke schedules DestroyEffect 0.1 s later to clear that effect.
 */
using UnityEngine;

[System.Serializable]
public class BarrierKiss : MonoBehaviour {
	private GameObject exploder;
	private GameObject effect;
	private bool isEffectState;
	Transform spawnerCacheTransform;

	public virtual void OnTriggerEnter(Collider other) {

		if (GameMgr.instance.openPhyLog) Debug.Log("BarrierKiss onTriggerEnter:" + other.gameObject.name);

		// Only colliders carrying a PlayerController cause an outcome; other objects are just
		// logged when physics logging is on.
		if (other.gameObject.GetComponent(typeof(PlayerController)) as PlayerController != null) DoTrigger();
	}

	public virtual void DoTrigger() {
        // Passable is tested first, so a player who is both passable and invincible passes through
        // instead of smashing the barrier.
        if (PlayerStateMgr.Instance().IsPassable()) {
			GameMgr.instance.ThroughBarrier();
			GameSoundMgr.instance.PlayInvisBarrier();
		}
        else if (PlayerStateMgr.Instance().IsInvincible()) {
            exploder = Spawner.Instance().SpawnByPrefab(ResMgr.instance.GetExploder());
			exploder.transform.position = transform.position;
			exploder.transform.up = transform.up;
			// The SpawnerCache transform is looked up by name on the first smash and reused
			// afterwards.
			if (spawnerCacheTransform == null)		spawnerCacheTransform =  GameObject.Find("SpawnerCache").transform;
            exploder.transform.parent = spawnerCacheTransform;
			exploder.transform.Find("exploderContent").gameObject.animation.Play("all");

            isEffectState = true;
            DisableBarrierContent();

            CameraController.instance.Shake();
            BarrierMgr.Instance().Put(exploder);

            // Invoke calls the method by name, so renaming DestroyEffect breaks this call without
            // a compile error.
            Invoke("DestroyEffect", 0.1f);

			GameMgr.instance.DestroyBarrier();

			GameSoundMgr.instance.PlayInvinBarrier();
		} else {
            // Skipping the sound when the state is already Dead avoids replaying it on repeat
            // hits; GameOver still runs either way.
            if(GameMgr.instance.gameState != GameState.Dead)
			    GameSoundMgr.instance.PlayBarrierDie();
			GameMgr.instance.GameOver(true);
		}
	}
	
	public virtual void Update() {

        EffectFollowPlayer();
	}


	/// <summary>
	/// Spawns the effect once, then each frame moves it onto the player with its up vector pointing
	/// away from the world origin.
	/// </summary>
	public virtual void EffectFollowPlayer() {
        if (!isEffectState) return;
        if (effect == null) {
            effect = Spawner.Instance().SpawnByPrefab(ResMgr.instance.GetBaopoEffect());
            effect.transform.parent = GameObject.Find("SpawnerCache").transform;
            effect.transform.localPosition = Vector3.zero;
        }
        effect.transform.position = PlayerController.instance.transform.position;
        effect.transform.up = effect.transform.position;
        BarrierMgr.Instance().Put(effect);
    }

    public virtual void DestroyEffect() {
        if (effect != null)
        {
            isEffectState = false;
            Spawner.Instance().Destroy(effect);
            effect = null;
        }
    }

    /// <summary>
    /// barrierContent is looked up under this object's parent, not under this object.
    /// </summary>
    private void DisableBarrierContent() {
        Transform parent = this.gameObject.transform.parent;
        GameObject barrierContent = parent.Find("barrierContent").gameObject;
        barrierContent.SetActiveRecursively(false);
    }
}
