/*
 * Uses an item during play to boost the player, but only while the game state is Running.
 */
using UnityEngine;

public class GoodsIngameBtnFunc : MonoBehaviour
{
	public string id;
	public GameUICtl mGameUICtl;
	
	public virtual void  OnGoodsIngameClick ()
	{
		if (GameMgr.instance.gameState == GameState.Running) {
			// The tool UI is hidden before the boost is applied.
			mGameUICtl.EndShowGameToolUI ();
			GameMgr.instance.BoostByGoods (id);
		}
	}

	public virtual void  Main ()
	{
	}
}
