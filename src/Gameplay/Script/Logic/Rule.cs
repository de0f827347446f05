/*
 * Holds static formulas for upgrade prices, upgrade effects, coin multipliers, barrier score and
 * distance rate. An unmatched id gives a cost of 0, or an effect of 0 with a logged error.
 */
using UnityEngine;
using System;
[System.Serializable]
public class Rule {

	
	public static int GetUpgradeCoin(string id, int level){
		if(id == DataConstant.UPGRADE_MEGA_COIN || id == DataConstant.UPGRADE_MAGNET || id == DataConstant.UPGRADE_INVIS){
			int coin = 0;
			if(level <= 5){
				// Level 3 costs 100*9 + 400*3 = 2100, and level 6 moves to the next band: 150*36 +
				// 500*6 = 8400.
				coin = 100 * level * level + 400 * level;
			}else if(level <= 15){
				coin = 150 * level * level + 500 * level;
			}else{
				coin = 200 * level * level + 800 * level;
			}
			return coin;
		}else if(id == DataConstant.UPGRADE_INVIN){
			if(level <= 5){
				return 500 * level * level + 500 * level;
			}else if(level <= 10){
				return 600 * level * level + 600 * level;
			}else{
				return 800 * level * level + 800 * level;
			}
		}else if(id == DataConstant.UPGRADE_COIN_VALUE){
			switch(level){
				case 1:
					return 2000;
				case 2:
					return 10000;
				case 3:
					return 50000;
				case 4:
					return 80000;
				default : 
					return 100000;
			}
		}
			
		return 0;
	}

	public static float GetUpgradeEffect(string id , int level){
		if(id == DataConstant.UPGRADE_MEGA_COIN){
			// Level 0 gives 20, then 25 per level, so level 2 gives 50.
			return level == 0 ? 20 : level * 25;
		}else if(id == DataConstant.UPGRADE_MAGNET){
			return level * 1 + 10;
		}else if(id == DataConstant.UPGRADE_INVIS){
			return (level * 1 + 8);
		}else if(id == DataConstant.UPGRADE_INVIN){
			return (level * 1 + 6);
		}else if(id == DataConstant.UPGRADE_COIN_VALUE){
			return level * 3000;
		}
		Debug.LogError("upgrade effect id error : " + id);
		return 0;
	}
	
	public static Vector2 GetMultiCoinInfo(int level){
		int dist = 2000 * level;
		int multi = level + 1;
		return new Vector2(dist , multi);
	}
	
	public static int GetBarrierScore(int num , int multi, bool isBoost){
		float powerMulti = isBoost ? 0.2f : 1;
		// The score grows with the square of num: num 4 with multi 2 gives 2*48 = 96, or 19 while
		// boosting (96*0.2 = 19.2, truncated).
		return (int)(multi * (3 * num*num ) * powerMulti);
	}
	
	//返回距离与评分倍数
	public static float GetDistRate(float dist){
		// A distance of 2000 gives a rate of 1.5.
		return 1 + dist / 4000;
	}
}
