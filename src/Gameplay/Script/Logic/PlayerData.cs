using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class PlayerData{
   public int coinCount ;
   
   public int gameCount = 0 ;//已有游戏场次
   public int highestScore = 0 ;//最高分
   public int longestRun = 0 ;//最远跑动距离
   public int mostCoins = 0 ;//最多金币总数
   public int sound = 1; // 声音设置
   public int music = 1;//音乐设置
   public int newPlayer = 1; //是否是新手
   public Array objectiveIdList = new Array(); //成就列表
   public Array newObjectiveIdList = new Array(); //新成就 只显示距离上一次游戏的新成就 如果用户没有选择查看新成就，保留上次的显示，否则刷新
   public Hashtable upgradeMap = new Hashtable(); //能力提升键值对
   public Hashtable goodsMap = new Hashtable(); //物品购买键值对
  
	

}
