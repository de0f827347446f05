/*
 * Fills PickupKiss's hooks: receipt calls GameMgr.RecMagnet and the goods sound; the effect is
 * ResMgr's magnet one.
 */
using UnityEngine;

[System.Serializable]
public class AttractiveKiss : PickupKiss
{
    protected override void Receive()
    {
        GameMgr.instance.RecMagnet();
        GameSoundMgr.instance.PlayEatGoods();
    }

    protected override GameObject GetReceiveEffect()
    {
        return ResMgr.instance.GetReceiveMagnetEffect();
    }
}
