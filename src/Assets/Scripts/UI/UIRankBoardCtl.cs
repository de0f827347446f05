/*
 * Drives the rank board panel. It checks and updates the shared GameUICtl.mCoverView state, fills
 * the score labels and objective rows from PlayerDataMgr, and slides the panel in and out through
 * its PanelMove component. PanelRankShow is the entry point from either the cover screen or the
 * game-over info board, and PanelRankEndShow returns to whichever one it came from. The objective
 * rows are created on the first show and reused afterwards; their texts and icons are rewritten
 * each time.
 */
using System;
using UnityEngine;

[Serializable]
public class UIRankBoardCtl : MonoBehaviour
{
    public GameUICtl mGameUICtl;
    public GameObject PanelRankObj;
    public GameObject[] BtnShadow;
    public UIOverBoardCtl mUIOverBoardCtl;
    /// <summary>
    /// Row objects for the objectives, index-aligned with PlayerDataMgr's objective list; null
    /// until InitAchivsArray first runs.
    /// </summary>
    GameObject[] mStoreUIAchivsVO;
    public UILabel HighScore;
    public UILabel LongestRun;
    public UILabel MostCoins;
    public UILabel Multiple;
    public GameObject mAchivsGrid;
    public GameObject mAchivsVO0;
    public GameObject mAchivsVOTemp;

    public virtual void ResetPos()
    {
        ((PanelMove)PanelRankObj.GetComponent(typeof(PanelMove))).ResetStartPos();
    }

    public virtual void SetActive(bool show)
    {
        PanelRankObj.SetActiveRecursively(show);
    }

    /// <summary>
    /// Opens only from CoverViewCover, hiding the main buttons, or from OverViewIfo, hiding the
    /// over board at once; in any other state the call does nothing. Labels and rows are filled
    /// before ShowRank activates the panel and slides it in.
    /// </summary>
    public virtual void PanelRankShow()
    {
        if (GameUICtl.mCoverView == UIView.CoverViewCover)
        {
            GameUICtl.mCoverView = UIView.CoverViewRank;
            InitRank();
            InitAchivs();
            mGameUICtl.ShowRankMainBtns2Invis();
            ShowRank();
        }
        else
        {
            if (GameUICtl.mCoverView == UIView.OverViewIfo)
            {
                GameUICtl.mCoverView = UIView.OverViewRank;
                InitRank();
                InitAchivs();
                mUIOverBoardCtl.EndShowBoard(0);
                ShowRank();
            }
        }
    }

    /// <summary>
    /// Mirrors PanelRankShow: CoverViewRank goes back to CoverViewCover and brings the main buttons
    /// back, while OverViewRank goes back to OverViewIfo and shows the over board after 0.4; other
    /// states are ignored.
    /// </summary>
    public virtual void PanelRankEndShow()
    {
        if (GameUICtl.mCoverView == UIView.CoverViewRank)
        {
            GameUICtl.mCoverView = UIView.CoverViewCover;
            EndShowRank();
            mGameUICtl.EndShowRankMainBtns2Vis();
        }
        else
        {
            if (GameUICtl.mCoverView == UIView.OverViewRank)
            {
                GameUICtl.mCoverView = UIView.OverViewIfo;
                EndShowRank();
                mUIOverBoardCtl.ShowBoard(0.4f);
            }
        }
    }

    public virtual void EndShowRank()
    {
        ((PanelMove)PanelRankObj.GetComponent(typeof(PanelMove))).MoveBack(0);
    }

    public virtual void ShowRank()
    {
        // Recursive activation also turns on every button shadow child, so the shadows are hidden
        // again before the slide-in starts.
        SetActive(true);
        InitInvisStoreBtnShadow();
        ((PanelMove)PanelRankObj.GetComponent(typeof(PanelMove))).MoveForward(0.4f);
    }

    void InitRank()
    {
        HighScore.text = ThousandFormat.GetFormatNum(PlayerDataMgr.Instance().GetHighestScore());
        LongestRun.text =
            "" + PlayerDataMgr.Instance().GetLongestRun();
        MostCoins.text =
            "" + PlayerDataMgr.Instance().GetMostCoins();
        // Shows one more than the finished objective count, e.g. 3 finished objectives give "x 4".
        Multiple.text =
            "x " + (PlayerDataMgr.Instance().GetFinishedObjectiveCount() + 1);
    }

    void InitInvisStoreBtnShadow()
    {
        for (int i = 0; i < BtnShadow.Length; i++)
        {
            BtnShadow[i].SetActiveRecursively(false);
        }
    }

    public virtual void InitAchivs()
    {
        InitAchivsArray();
        string description = null;
        UnityScript.Lang.Array objectList = PlayerDataMgr.Instance().GetObjectiveList();
        for (int i = 0; i < objectList.length; i++)
        {
            ObjectiveVO vo = (ObjectiveVO) objectList[i];
            ((UISprite)
                mStoreUIAchivsVO[i].transform.FindChild("UISprite-icon").GetComponent(
                    typeof (UISprite))).spriteName =
                !vo.isFinished ? "achivs_cup_uncomp" : "achivs_cup_comp";
            mStoreUIAchivsVO[i].transform.FindChild("UISprite-icon").transform.localScale =
                AndroidIosCtl.GetIconVectorInRankView();
            description = vo.desc;
            // Fills the {0} placeholder of the objective's description with its param value.
            description = description.Replace("{0}", vo.param);
            ((UILabel)
                mStoreUIAchivsVO[i].transform.FindChild("UILabel-desc").GetComponent(
                    typeof (UILabel))).text = description;
            ((UILabel)
                mStoreUIAchivsVO[i].transform.FindChild("UILabel-name").GetComponent(
                    typeof (UILabel))).text = vo.name;
            ((AchivsBtnComp)mStoreUIAchivsVO[i].GetComponent("AchivsBtnComp")).id = vo.id;
        }
    }

    void InitAchivsArray()
    {
        UnityScript.Lang.Array objectlist = null;
        int i = 0;
        // Built only once. The first two slots take the scene objects mAchivsVO0 and
        // mAchivsVOTemp, so the objective list needs at least two entries.
        if (mStoreUIAchivsVO == null)
        {
            objectlist = PlayerDataMgr.Instance().GetObjectiveList();
            mStoreUIAchivsVO = new GameObject[objectlist.length];
            mStoreUIAchivsVO[0] = mAchivsVO0;
            mStoreUIAchivsVO[1] = mAchivsVOTemp;
            GameObject achivs = null;
            for (i = 2; i < objectlist.length; i++)
            {
                achivs = (GameObject) Instantiate(mAchivsVOTemp);
                // Clone names keep two-digit suffixes: i = 2 gives "ItemC06", i = 5 gives
                // "ItemC09", i = 6 gives "ItemC10".
                if (i < 6)
                {
                    achivs.name =
                        "ItemC0" + (i + 4);
                }
                else
                {
                    achivs.name =
                        "ItemC" + (i + 4);
                }
                // The clone is parented to the grid before it gets the template's local scale and
                // position, so those values apply inside the grid; Reposition after the loop lays
                // out all rows.
                achivs.transform.parent = mAchivsGrid.transform;
                achivs.transform.localScale = mAchivsVOTemp.transform.localScale;
                achivs.transform.localPosition = mAchivsVOTemp.transform.localPosition;
                mStoreUIAchivsVO[i] = achivs;
            }
            ((UIGrid) mAchivsGrid.GetComponent(typeof (UIGrid))).Reposition();
        }
    }
}
