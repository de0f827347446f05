/*
 * Fills PickupKiss's hooks: receipt calls GameMgr.RecBigCoin and its own sound; the effect is
 * ResMgr's big-coin one.
 */
using UnityEngine;

[System.Serializable]
public class BigCoinKiss : PickupKiss
{
    protected override void Receive()
    {
        GameMgr.instance.RecBigCoin();
        GameSoundMgr.instance.PlayEatBigCoin();
    }

    protected override GameObject GetReceiveEffect()
    {
        return ResMgr.instance.GetReceiveBigCoinEffect();
    }
}
