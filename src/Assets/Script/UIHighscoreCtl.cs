/*
 * Shows a high-score panel that comes in from a side offset, stays a while, then leaves to the
 * other side. PanelHighscoreShow places the panel at AndroidIosCtl.GetHighScoreInitPos, runs the
 * move to x 0 and starts the timer. Update then advances a two-step sequence, and Reset stops it.
 */
using UnityEngine;

[System.Serializable]
public class UIHighscoreCtl : MonoBehaviour {
	public GameObject HighscoreObj;
	public PanelMove PanelHighScore;
	
	private bool IfShowHighscore;
	private float HighScoreShowTimeTemp;
	private int HighScoreShowStep;
	
	public void Reset(){
		IfShowHighscore = false;
	}

	public void PanelHighscoreShow(){
		Vector3 panelPos = PanelHighScore.gameObject.transform.localPosition;
		panelPos.x = AndroidIosCtl.GetHighScoreInitPos();
		PanelHighScore.gameObject.transform.localPosition = panelPos;
		PanelHighScore.mStartPos = AndroidIosCtl.GetHighScoreInitPos();
		PanelHighScore.mEndPos = 0;
		
		HighscoreObj.SetActiveRecursively(true);
		PanelHighScore.MoveForward(0);
		HighScoreShowStep = 0;
		IfShowHighscore = true;
		HighScoreShowTimeTemp = 0;
	}
	
	/// <summary>
	/// Time adds up from GamePlayCtl.GAME_LAST_SPAN_TIME each frame. Step 0 waits over 2 seconds,
	/// then moves the panel from 0 to the negated start offset, so an offset of 800 goes 800→0,
	/// then 0→-800. Step 1 waits over 1 second, puts the panel back at the offset, hides it and
	/// stops.
	/// </summary>
	public void Update(){
		if(!IfShowHighscore) return;
		
		HighScoreShowTimeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
		switch(HighScoreShowStep){
			case 0:{
				if(HighScoreShowTimeTemp > 2){
					PanelHighScore.mStartPos = 0;
					PanelHighScore.mEndPos = -AndroidIosCtl.GetHighScoreInitPos();
					PanelHighScore.MoveForward(0);
					HighScoreShowStep = 1;
					HighScoreShowTimeTemp = 0;
				}
				break;
			}
			case 1:{
				if(HighScoreShowTimeTemp > 1){
					Vector3 panelPos = PanelHighScore.gameObject.transform.localPosition;
					panelPos.x = AndroidIosCtl.GetHighScoreInitPos();
					PanelHighScore.gameObject.transform.localPosition = panelPos;
					HighscoreObj.SetActiveRecursively(false);
					Reset();
				}
				break;
			}
		}
	}
}
