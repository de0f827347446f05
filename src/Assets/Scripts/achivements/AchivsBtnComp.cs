/*
 * Marks the achievement with this id finished and refreshes the rank board's achievement list.
 */
using UnityEngine;

public class AchivsBtnComp : MonoBehaviour
{
	public string id;
	public UIRankBoardCtl mUiRankBoard;
		
	public void compAchivs ()
	{
		PlayerDataMgr.Instance().FinishObjective(id);
		mUiRankBoard.InitAchivs();
	}
}
