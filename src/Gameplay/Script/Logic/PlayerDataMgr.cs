/*
 * A lazily created singleton that loads player progress from PlayerPrefs as JSON, or builds fresh
 * data seeded with the first unfinished objectives, and merges it into the DataParser's objective,
 * upgrade and goods lists. Queries read either playerData or those parser lists. Most mutating
 * methods change coins, levels, counts or flags and then call Save. Save rebuilds a PlayerData
 * from the parser and copies the scalar fields over before writing it back. Parse must run before
 * GetUnfinishedObjectives and MergePlayerData, because both read the parser's lists.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using LitJson;

[System.Serializable]
public class PlayerDataMgr {
    private static PlayerDataMgr instance;
    private static string KEY = "playerdata";
    public static int MAX_OBJECTIVE_COUNT = 3;
    public PlayerData playerData;
    public DataParser dataParser;
    /// <summary>
    /// Clear replaces this instance with a freshly built one, so callers should re-fetch it through
    /// this method afterwards.
    /// </summary>
    public static PlayerDataMgr Instance() {
        if (instance == null)
            instance = new PlayerDataMgr();
        return instance;
    }

    public PlayerDataMgr() {

        dataParser = DataParser.Instance();
        dataParser.Parse();
        // Saved JSON takes priority; only a first run starts with up to MAX_OBJECTIVE_COUNT
        // unfinished objective ids listed as new.
        if (PlayerPrefs.HasKey(KEY)) { //从缓存数据取出游戏数据
            string data = PlayerPrefs.GetString(KEY);
            Debug.Log("player info from local :" + data);
            playerData = JsonMapper.ToObject<PlayerData>(data);
        } else {
        	Debug.Log("player info local is empty and init");
            //初始化游戏数据
            playerData = new PlayerData();
            Array objectiveList = GetUnfinishedObjectives(MAX_OBJECTIVE_COUNT);
            foreach(ObjectiveVO vo in objectiveList){
				playerData.newObjectiveIdList.Add(vo.id);
			}
        }
        // Runs on both paths, so the parser's lists reflect either loaded or fresh state before
        // any query.
        dataParser.MergePlayerData(playerData);
        // AddCoin saves, so with openMoney set every construction adds another 10000000 coins and
        // persists them.
        if(GameMgr.instance.openMoney){
        	AddCoin(10000000);
        }
    }

   
	
	public virtual Array GetObjectiveList(){
		return dataParser.objectiveList;
	}
	//获取未完成的成就
	public virtual Array GetUnfinishedObjectives(int count){
		Array returnList = new Array();
		
		int len = GetObjectiveList().length;
		for(int i = 0; i < len; i ++){
			ObjectiveVO vo =  GetObjectiveList()[i] as ObjectiveVO;
			if(!vo.isFinished){
				returnList.Add(vo);
				if(returnList.length >= count){
					break;
				}
			}			
		}
		return returnList;
	}
	
	
	// 获取已完成成就个数
	public virtual int GetFinishedObjectiveCount(){
		int count = 0;
	   	foreach(ObjectiveVO vo in GetObjectiveList()){
	   		if(vo.isFinished) count ++;
	   	}
	   	return count;
	}
	
	public virtual Array GetUpgradeList(){
		return  dataParser.upgradeList;
	}
	
	public virtual Array GetGoodsList(){
		return dataParser.goodsList;
	}
	
	public virtual Array GetPayList(){
		 return dataParser.payList;
	}
	
	public virtual int GetCoinCount(){
        return playerData.coinCount;
    }

    public virtual int GetHighestScore(){
        return playerData.highestScore;
    }
    public virtual int GetMostCoins(){
        return playerData.mostCoins;
    }

    public virtual int GetLongestRun() {
        return playerData.longestRun;
    }
	
	public virtual bool IsNewPlayer(){
		return playerData.newPlayer > 0;
	}
	public virtual void GuideOver(){
		playerData.newPlayer = 0;
		Save();
	}
	
	public virtual void ChangeSoundMusic(bool sound ,bool music){
		playerData.music = music ? 1 : 0;
		playerData.sound = sound ? 1 : 0;
		Save();
	}
	
	
	public virtual Vector2 GetSoundMusic(){
		return new Vector2(playerData.sound , playerData.music);
	}

    /// <summary>
    /// Returns without saving when openObjective is off; otherwise Save runs even if no id matched.
    /// </summary>
    public virtual void FinishObjective(string id){
    	if(!GameMgr.instance.openObjective) return;
    	foreach(ObjectiveVO vo in GetObjectiveList()){
    		if(!vo.isFinished && vo.id.Equals(id)){
    			vo.isFinished = true;
    		}
    	}
    	Save();
    }
    
    /// <summary>
    /// A level 2 upgrade with maxLevel 5 costs Rule.GetUpgradeCoin(id, 3); a shortfall of coins
    /// returns false without logging or saving.
    /// </summary>
    public virtual bool Upgrade(string id){    	
    	 
        UpgradeVO vo = dataParser.GetUpgradeVO(id);
        int maxLevel = vo.maxLevel;
        if (vo.level >= maxLevel) {
            Debug.LogError("level reach max !"
                + " max: " + maxLevel + ", cur:" +vo.level);
            return false;
        }
        
        int cost = Rule.GetUpgradeCoin(id, vo.level + 1);
        if (GetCoinCount() < cost) {
            
            return false;
        }
        playerData.coinCount -= cost;
        vo.level += 1;
        
        Save();
        return true;
    }
   
    public virtual bool BuyGoods(string id){
    	 
        GoodsVO vo = dataParser.GetGoodsVO(id);
        // The price comes from the same GoodsVO as vo and is truncated to int; count has no upper
        // cap.
        int cost = (int)Instance().GetGoodsById(id).price;
        if (GetCoinCount() < cost) {
            return false;
        }
        playerData.coinCount -= cost;
        vo.count += 1;
       
        Save();
        return true;
    }
    
    public virtual void AddCoin(int count){
        playerData.coinCount += count;
        Save();
    }

    public virtual void UpdateAfterRound(GameRoundInfo roundInfo) {
        playerData.coinCount += roundInfo.coinNum;
        playerData.gameCount += 1;
        playerData.mostCoins = Mathf.Max(playerData.mostCoins, roundInfo.coinNum);
        playerData.longestRun = Mathf.Max(playerData.longestRun, roundInfo.distance);

        playerData.highestScore = Mathf.Max(playerData.highestScore, roundInfo.GetScore());
        Array objectiveList = GetObjectiveList();
        for(int i =  0; i < objectiveList.length; i ++){
        	ObjectiveVO vo = (ObjectiveVO)objectiveList[i];
        	vo.isNew = false;
        }
        playerData.newObjectiveIdList.Clear();
        // len counts the round's objectives and finishLen counts those finished in it. Each
        // finished one promotes the unfinished objective at index len - finishLen + i - 1. With
        // len 3 and finishLen 1, only index 2 is marked new, and only if unfinishList holds three
        // entries.
        int len = roundInfo.objectiveList.length;
        int finishLen = 0;
        foreach(ObjectiveVO vo in roundInfo.objectiveList){
        	if(vo.isFinished) finishLen ++;
        }
        Array unfinishList = GetUnfinishedObjectives(MAX_OBJECTIVE_COUNT);
        for(int i = 1; i <= finishLen; i ++){
        	if(unfinishList.length >= (len-finishLen + i)){
	        	ObjectiveVO unVo = (ObjectiveVO)unfinishList[len-finishLen +i -1];
	        	unVo.isNew = true;
	        	playerData.newObjectiveIdList.Add(unVo.id);
	        }
        }
        Save();
    }
    
    /// <summary>
    /// Iterates ids from playerData's maps but reads levels, maxima and prices from the parser. It
    /// counts each upgrade below its max whose next level is affordable, plus each goods item whose
    /// price is affordable.
    /// </summary>
    public virtual int GetBuyAbleCount(){
    	int count = 0;
    	foreach(System.Collections.DictionaryEntry entry in playerData.upgradeMap){
    		string id = entry.Key.ToString();
    		UpgradeVO vo = dataParser.GetUpgradeVO(id);
    		int maxLevel = vo.maxLevel;
    		if( vo.level < maxLevel && playerData.coinCount >=  Rule.GetUpgradeCoin(id, vo.level + 1)){
    			count ++;
    		}
    	}
    	
    	foreach(System.Collections.DictionaryEntry entry in playerData.goodsMap){
    		string id = (string)entry.Key;
    		GoodsVO vo = dataParser.GetGoodsVO(id);
    		if( playerData.coinCount >=  vo.price){
    			count ++;
    		}
    	}
    	return count;
    }
    
    public virtual void Clear() {
        // DeleteAll removes every PlayerPrefs key, not just KEY. The rebuilt instance then
        // reparses and starts from fresh data.
        PlayerPrefs.DeleteAll();
         instance = new PlayerDataMgr();
    }
    
    public virtual GoodsVO GetGoodsById(string id){
    	return dataParser.GetGoodsVO(id);
    }
    
    public virtual int GetUpgradeLevel(string id){
        return dataParser.GetUpgradeVO(id).level;
    }
    
    /// <summary>
    /// The count stops at zero and is not saved here; it is only written when a later Save reads
    /// the parser state.
    /// </summary>
    public virtual void UseGoods(string id){
    	GoodsVO goodsVO = dataParser.GetGoodsVO(id);
    	if(goodsVO.count > 0)
    		goodsVO.count -= 1;
    }
    
    /// <summary>
    /// Walks tiers from the current coin-value upgrade level down to 0 and returns the multiplier
    /// (y) of the first tier whose distance threshold (x) is met. It returns 0 if no tier
    /// qualifies.
    /// </summary>
    public virtual int GetCoinMulti(float distance){
    	int level = GetUpgradeLevel(DataConstant.UPGRADE_COIN_VALUE);
    	
    	for(int i = level ; i >= 0; i --){
    		Vector2 info = Rule.GetMultiCoinInfo(i);
    		if(distance >= info.x){
    			return (int)info.y;
    		}
    	}
    	Debug.LogError("can't find coin multi");
    	return 0;

    }
    
    public virtual bool IsBirdPeriod(){
    	// True for game counts 0, 1 and 2.
    	return playerData.gameCount < 3;
    }

    private void Save() {
        // Objective, upgrade and goods data come only from the parser via GenPlayerData, so the
        // lists and maps in playerData are never written directly.
        PlayerData tempData = dataParser.GenPlayerData();
        tempData.coinCount = playerData.coinCount;
        tempData.gameCount = playerData.gameCount;
        tempData.highestScore = playerData.highestScore;
        tempData.longestRun = playerData.longestRun;
        tempData.mostCoins = playerData.mostCoins;
        tempData.newPlayer = playerData.newPlayer;
        tempData.sound = playerData.sound;
        tempData.music = playerData.music;
        string json = JsonMapper.ToJson(tempData);
        Debug.Log("save data: " + json);
        PlayerPrefs.SetString(KEY, json);
        PlayerPrefs.Save();
    }
}
