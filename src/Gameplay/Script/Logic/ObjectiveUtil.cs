/*
 * Checks round objectives against a round's statistics. FillGroundInfo copies the current
 * statistic for each unfinished objective into curValue to show progress. CheckObjective tests
 * unfinished objectives in list order, marks the first one that meets its threshold as finished
 * and returns it, so repeated calls report newly met objectives one at a time. Both methods map
 * each objective type to the same round field, so a new type must be added to both chains.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveUtil{
   


	
	/// <summary>
	/// The search stops at the first match, and later objectives that would also pass stay
	/// unfinished until a later call. It returns null when none pass or the list is empty.
	/// </summary>
	public static ObjectiveVO  CheckObjective(GameRoundInfo gameRoundInfo){
		foreach(ObjectiveVO objectiveVO in gameRoundInfo.objectiveList){
			if( !objectiveVO.isFinished && CheckSingleObjective(gameRoundInfo, objectiveVO)){
				 return objectiveVO;
			}
		}
		return null;
		
	}
	
	public static void FillGroundInfo(GameRoundInfo gameRoundInfo){
		foreach(ObjectiveVO objectiveVO in gameRoundInfo.objectiveList){
			if(objectiveVO.isFinished) continue;
			int type = objectiveVO.type;
			if(  type == DataConstant.OBJECTIVE_TYPE_DISTANCE){
				objectiveVO.curValue = gameRoundInfo.distance;
			}else if(type == DataConstant.OBJECTIVE_TYPE_COIN){
				objectiveVO.curValue = gameRoundInfo.coinNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_SCORE){
				objectiveVO.curValue = gameRoundInfo.GetScore();
			}else if(type == DataConstant.OBJECTIVE_TYPE_COLLECT_MAGNET){
				objectiveVO.curValue = gameRoundInfo.maxMagnetSeqNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_COLLECT_RED){
				objectiveVO.curValue = gameRoundInfo.maxInvinSeqNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_COLLECT_GREEN){
				objectiveVO.curValue = gameRoundInfo.maxInvisSeqNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_SCORE_WO_POWERUP){
				// After any power-up is used, this objective's progress shows as -1 instead of the
				// score.
				if(gameRoundInfo.IsNoPowerUp()){
					objectiveVO.curValue = gameRoundInfo.GetScore();
				}else{
					objectiveVO.curValue = -1;
				}
				
			}else if(type == DataConstant.OBJECTIVE_TYPE_COIN_WO_MAGNET){
				objectiveVO.curValue = gameRoundInfo.coinWithoutMagnetNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_DESTROY_BARRIER){
				objectiveVO.curValue = gameRoundInfo.barrierDestroyNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_THROUGH_BARRIER){
				objectiveVO.curValue = gameRoundInfo.barrierThroughNum;
			}else if(type == DataConstant.OBJECTIVE_TYPE_USE_SPRITN){
				objectiveVO.curValue = gameRoundInfo.boostNum;
			}else{
				Debug.LogError("fill sigle objective error , type:" + objectiveVO.type);
			}
		}
		
	}
	
	private static bool CheckSingleObjective(GameRoundInfo roundInfo ,ObjectiveVO objectiveVO){
		// param is parsed as an integer threshold, and int.Parse throws on non-integer text, which
		// stops the whole check. Comparisons use >=, so param "5000" with distance 5000 passes.
		int param = int.Parse(objectiveVO.param);
		bool isOK = false;
		int type = objectiveVO.type;
		if( type == DataConstant.OBJECTIVE_TYPE_DISTANCE){// 距离5000
			if(roundInfo.distance >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_COIN){//金币100
			if(roundInfo.coinNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_SCORE){//积分1000
			if(roundInfo.GetScore() >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_COLLECT_MAGNET){//收集10个磁铁
			if(roundInfo.maxMagnetSeqNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_COLLECT_RED){//收集10个红色无敌
			if(roundInfo.maxInvinSeqNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_COLLECT_GREEN){//收集十个绿色隐身
			if(roundInfo.maxInvisSeqNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_SCORE_WO_POWERUP){//单局积分1000 不能使用任何道具
			if(roundInfo.GetScore() >= param && roundInfo.IsNoPowerUp()) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_COIN_WO_MAGNET){//单局收集100以上金币 不能使用磁铁
			if(roundInfo.coinWithoutMagnetNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_DESTROY_BARRIER){//单局击毁10个障碍
			if(roundInfo.barrierDestroyNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_THROUGH_BARRIER){//单局被障碍物弹飞15个距离
			if(roundInfo.barrierThroughNum >= param) isOK = true;
		}else if(type == DataConstant.OBJECTIVE_TYPE_USE_SPRITN){// 单局使用3个加速装置
			if(roundInfo.boostNum >= param) isOK = true;
		}else{
			Debug.LogError("check sigle objective error , type:" + objectiveVO.type);
		}
		// isFinished is written even when the result is false, and unknown types are logged and
		// stay unfinished.
		objectiveVO.isFinished = isOK;
		return isOK;
	}
	
}
