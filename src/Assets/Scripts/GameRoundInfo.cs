/*
 * Accumulates statistics for one run, such as coins, distance, power-up pickups and barrier hits,
 * and derives the score from them. Coin and barrier-destroy counts gather in period counters. They
 * count toward the score only after SettleCoinScore or SettleBarrierDestroyScore moves them in.
 * AddGoods also tracks the longest unbroken run of each power-up type.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GameRoundInfo
{
	public int scoreMulti;
	public Array objectiveList;
	public int coinNum;
	public int periodCoinNum;
	public int coinWithoutMagnetNum;
	public int distance;
	public int invinNum;
	public int invisNum;
	public int magnetNum;
	public Array goodsList;
	public int maxInvinSeqNum;
	public int maxInvisSeqNum;
	public int maxMagnetSeqNum;
	public int barrierDestroyNum;
	public int barrierThroughNum;
	public int periodDestroyNum;
	public int boostNum;
	public bool hasNotifyHighestScore;
	public float barrierScore;
    
    public GameRoundInfo()
    {
        scoreMulti = 1;
        objectiveList = new Array();
        coinNum = 0;
        periodCoinNum = 0;
        coinWithoutMagnetNum = 0;
        distance = 0;
        invinNum = 0;
        invisNum = 0;
        magnetNum = 0;
        goodsList = new Array();
        maxInvinSeqNum = 0;
        maxInvisSeqNum = 0;
        maxMagnetSeqNum = 0;
        barrierDestroyNum = 0;
        barrierThroughNum = 0;
        periodDestroyNum = 0;
        boostNum = 0;
        hasNotifyHighestScore = false;
        barrierScore = 0f;
    }
    
    public virtual int GetScore()
    {
        // Distance points use Rule.GetDistRate and the multiplier, each settled coin is worth 4
        // times the multiplier, and barrier score is added unscaled; the sum is truncated to int.
        // Example: multiplier 2, distance 100, a rate of 1 and 10 coins give 200 + 80 = 280.
        return (int) (scoreMulti * distance * Rule.GetDistRate(distance) + scoreMulti * coinNum * 4 + barrierScore);
    }
    
    public virtual void SettleBarrierDestroyScore()
    {
        // Turns the pending destroy count into score and zeroes it, so each destroy is scored
        // once.
        barrierScore += Rule.GetBarrierScore(periodDestroyNum, scoreMulti, GameMgr.instance.isBoostBeforeSettle);
        periodDestroyNum = 0;
    }

    public virtual void SettleCoinScore()
    {
        coinNum += periodCoinNum;
        periodCoinNum = 0;
    }
    
    /// <summary>
    /// True only when no invincibility, invisibility, magnet or boost pickup was recorded.
    /// </summary>
    public virtual bool IsNoPowerUp()
    {
        bool noPowerUp = invinNum == 0;
        if (noPowerUp)
        {
            noPowerUp = (invisNum == 0);
        }
        if (noPowerUp)
        {
            noPowerUp = (magnetNum == 0);
        }
        if (noPowerUp)
        {
            noPowerUp = (boostNum == 0);
        }
        return noPowerUp;
    }
    
    public virtual void AddGoods(string id)
    {
        goodsList.Add(id);
        int length = goodsList.length;
        int seqNum = 0;
        // Counts the ids at the end of the list that equal the new one, including it. Adding "2"
        // to ["1","2","2"] gives a run of 3.
        for (int i = length - 1; i >= 0; i--)
        {
            string goodsId = (string) goodsList[i];
            if (goodsId.Equals(id))
            {
                seqNum++;
            }
            else
            {
                break;
            }
        }
        // Picking one type zeroes the other two max counters, so those hold the best run since the
        // last switch. Unknown ids are still appended and only logged.
        if (id == DataConstant.GOODS_MAGNET)
        {
            maxMagnetSeqNum = Mathf.Max(maxMagnetSeqNum, seqNum);
            maxInvinSeqNum = maxInvisSeqNum = 0;
        }
        else
        {
            if (id == DataConstant.GOODS_INVIN)
            {
                maxInvinSeqNum = Mathf.Max(maxInvinSeqNum, seqNum);
                maxMagnetSeqNum = maxInvisSeqNum = 0;
            }
            else
            {
                if (id == DataConstant.GOODS_INVIS)
                {
                    maxInvisSeqNum = Mathf.Max(maxInvisSeqNum, seqNum);
                    maxMagnetSeqNum = maxInvinSeqNum = 0;
                }
                else
                {
                    Debug.LogError("goods id error !");
                }
            }
        }
    }
}
