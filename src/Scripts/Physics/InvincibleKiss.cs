/*
 * Fills PickupKiss's hooks: receipt calls GameMgr.RecInvin and the goods sound; the effect is
 * ResMgr's invincible one.
 */
using UnityEngine;

[System.Serializable]
public class InvincibleKiss : PickupKiss
{
    protected override void Receive()
    {
        GameMgr.instance.RecInvin();
        GameSoundMgr.instance.PlayEatGoods();
    }

    protected override GameObject GetReceiveEffect()
    {
        return ResMgr.instance.GetReceiveInvinEffect();
    }
}
