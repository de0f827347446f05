/*
 * Runs the upgrade and goods store panel. It switches GameUICtl.mCoverView between the cover or
 * game-over info views and their store states, builds one row object per upgrade and per goods
 * entry from PlayerDataMgr, writes each row's labels, icon and button data, and slides the panel
 * with PanelStore. InitStoreArray creates the rows lazily on the first fill and they are reused
 * afterwards, so UpdateOneUpgrade and UpdateOneGood can refresh a single row by its list index.
 * ShowStore activates the whole panel, then hides the shadows and maxed-upgrade price parts that
 * activation turned back on.
 */
using System;
using UnityEngine;

[Serializable]
public class UIStoreCtl : MonoBehaviour
{
    public GameUICtl mGameUICtl;
    public GameObject UIStore;
    public PanelMove PanelStore;
    /// <summary>
    /// Goods and upgrade row arrays, index-aligned with their lists; null until InitStoreArray
    /// builds them.
    /// </summary>
    GameObject[] mStoreUIGoodsVO;
    GameObject[] mStoreUIUpgradeVO;
    GameObject[] mStoreUIAchivsVO;
    public GameObject mUpgradeGrid;
    public GameObject mUpgradeVO0;
    public GameObject mUpgradeVOTemp;
    public GameObject mGoodsGrid;
    public GameObject mGoodsVO0;
    public GameObject mGoodsVOTemp;
    public UILabel mUICoin;
    public UIOverBoardCtl mUIOverBoardCtl;

    public virtual void ResetPos()
    {
        PanelStore.ResetStartPos();
    }

    public virtual void SetActive(bool show)
    {
        UIStore.SetActiveRecursively(show);
    }

    /// <summary>
    /// Order matters here. Rows are filled before the recursive activation, which turns every child
    /// back on, so the button shadows, the maxed-upgrade price parts and the back button shadow are
    /// hidden after it.
    /// </summary>
    public virtual void ShowStore(float delay)
    {
        UpdateCoin();
        InitStore();
        SetActive(true);
        InitInvisStoreBtnShadow();
        CheckUpgradeMaxLevelInvis();
        UIStore.transform.FindChild("Button - Back/btn-shadow").active =
            false;
        PanelStore.MoveForward(delay);
    }

    public virtual void EndShowStore(float delay)
    {
        PanelStore.MoveBack(delay);
    }

    /// <summary>
    /// Opens only from OverViewIfo, hiding the over board at once, or from CoverViewCover, hiding
    /// the main buttons; other states do nothing.
    /// </summary>
    public virtual void PanelStoreShow()
    {
        if (GameUICtl.mCoverView == UIView.OverViewIfo)
        {
            GameUICtl.mCoverView = UIView.OverViewStore;
            InitStore();
            mUIOverBoardCtl.EndShowBoard(0);
            ShowStore(0.4f);
        }
        else
        {
            if (GameUICtl.mCoverView == UIView.CoverViewCover)
            {
                GameUICtl.mCoverView = UIView.CoverViewStore;
                InitStore();
                mGameUICtl.ShowStoreMainBtns2Invis();
                ShowStore(0.4f);
            }
        }
    }

    /// <summary>
    /// Reverses PanelStoreShow. The store slides back with no delay, and then either the main
    /// buttons return or, after 0.4, the over board does; other states are ignored.
    /// </summary>
    public virtual void PanelStoreEndShow()
    {
        if (GameUICtl.mCoverView == UIView.CoverViewStore)
        {
            GameUICtl.mCoverView = UIView.CoverViewCover;
            EndShowStore(0);
            mGameUICtl.EndShowStoreMainBtns2Vis();
        }
        else
        {
            if (GameUICtl.mCoverView == UIView.OverViewStore)
            {
                GameUICtl.mCoverView = UIView.OverViewIfo;
                EndShowStore(0);
                mUIOverBoardCtl.ShowBoard(0.4f);
            }
        }
    }

    /// <summary>
    /// Creates the rows if needed, then rewrites every upgrade row and every goods row by index.
    /// </summary>
    void InitStore()
    {
        InitStoreArray();
        UnityScript.Lang.Array list = PlayerDataMgr.Instance().GetUpgradeList();
        int i = 0;
        for (i = 0; i < list.length; i++)
        {
            UpdateOneUpgrade(i);
        }
        list = PlayerDataMgr.Instance().GetGoodsList();
        for (i = 0; i < list.length; i++)
        {
            UpdateOneGood(i);
        }
    }

    /// <summary>
    /// Depends on InitStoreArray having run, since it walks both row arrays.
    /// </summary>
    void InitInvisStoreBtnShadow()
    {
        int i = 0;
        for (i = 0; i < mStoreUIUpgradeVO.Length; i++)
        {
            mStoreUIUpgradeVO[i].transform.FindChild("UIBtnPng-Shadow").active = false;
        }
        for (i = 0; i < mStoreUIGoodsVO.Length; i++)
        {
            mStoreUIGoodsVO[i].transform.FindChild("UIBtnPng-Shadow").active = false;
        }
    }

    /// <summary>
    /// Refreshes row i from the upgrade list entry at the same index. It passes the index, id and
    /// levels to the row's UpgradeBtnFunc, and builds the icon sprite name from the index, e.g. row
    /// 2 uses "gameshop_Picon_2".
    /// </summary>
    public virtual void UpdateOneUpgrade(int i)
    {
        UpgradeVO vo = (UpgradeVO) PlayerDataMgr.Instance().GetUpgradeList()[i];
        string description = null;
        ((UpgradeBtnFunc) mStoreUIUpgradeVO[i].GetComponent(typeof (UpgradeBtnFunc))).index =
            i;
        ((UpgradeBtnFunc) mStoreUIUpgradeVO[i].GetComponent(typeof (UpgradeBtnFunc))).id =
            vo.id;
        ((UpgradeBtnFunc) mStoreUIUpgradeVO[i].GetComponent(typeof (UpgradeBtnFunc))).
            UpdateLevel(vo.level, vo.maxLevel);
        ((UILabel)
            mStoreUIUpgradeVO[i].transform.FindChild("UILabel-curLevel").GetComponent(
                typeof (UILabel))).text =
            "" + vo.level;
        ((UILabel)
            mStoreUIUpgradeVO[i].transform.FindChild("UILabel-totalLevel").GetComponent(
                typeof (UILabel))).text =
            "" + vo.maxLevel;
        ((UISprite)
            mStoreUIUpgradeVO[i].transform.FindChild("UISprite-icon").GetComponent(
                typeof (UISprite))).spriteName =
            "gameshop_Picon_" + i;
        ((UISprite)
            mStoreUIUpgradeVO[i].transform.FindChild("UISprite-icon").GetComponent(
                typeof (UISprite))).MakePixelPerfect();
        // At max level the description uses maxdesc with the effect of the current level, the
        // upgrade label reads "Max Level", and the price and gold icon are hidden.
        if (vo.level == vo.maxLevel)
        {
            description = vo.maxdesc;
            // Row 4 uses GetMultiCoinInfo instead of GetUpgradeEffect: the y component fills {0}
            // and the x component fills {1}.
            if (i != 4)
            {
                description =
                    description.Replace("{0}", "" + Rule.GetUpgradeEffect(vo.id, vo.level));
                ((UILabel)
                    mStoreUIUpgradeVO[i].transform.FindChild("UILabel-desc").GetComponent(
                        typeof (UILabel))).text = description;
            }
            else
            {
                Vector2 v2temp = Rule.GetMultiCoinInfo(vo.level);
                description =
                    description.Replace("{0}", "" + v2temp.y).Replace("{1}", "" + v2temp.x);
                ((UILabel)
                    mStoreUIUpgradeVO[i].transform.FindChild("UILabel-desc").GetComponent(
                        typeof (UILabel))).text = description;
            }
            ((UILabel)
                mStoreUIUpgradeVO[i].transform.FindChild("UILabel-upgrade").GetComponent(
                    typeof (UILabel))).text = "Max Level";
            mStoreUIUpgradeVO[i].transform.FindChild("UILabel-price").active = false;
            mStoreUIUpgradeVO[i].transform.FindChild("UISprite-goldicon").active = false;
        }
        else
        {
            // Below max, the description uses desc with the effect of the next level, e.g. level 2
            // of 5 shows the level 3 effect. After this branch the price label is always written
            // with the level + 1 cost and the gold icon is repositioned by FixPos, including at
            // max level, where both are hidden.
            description = vo.desc;
            if (i != 4)
            {
                description = description.Replace("{0}",
                                                  "" +
                                                  Rule.GetUpgradeEffect(vo.id,
                                                                        vo.level + 1));
            }
            else
            {
                Vector2 v2temp = Rule.GetMultiCoinInfo(vo.level + 1);
                description =
                    description.Replace("{0}", "" + v2temp.y).Replace("{1}", "" + v2temp.x);
            }
        }
        ((UILabel)
            mStoreUIUpgradeVO[i].transform.FindChild("UILabel-desc").GetComponent(
                typeof (UILabel))).text = description;
        ((UILabel)
            mStoreUIUpgradeVO[i].transform.FindChild("UILabel-price").GetComponent(
                typeof (UILabel))).text =
            "" + Rule.GetUpgradeCoin(vo.id, vo.level + 1);
        ((GoldIconPosFix)
            mStoreUIUpgradeVO[i].transform.FindChild("UISprite-goldicon").GetComponent(
                typeof (GoldIconPosFix))).FixPos();
    }

    /// <summary>
    /// Needed because ShowStore's recursive activation re-enables the price label and gold icon
    /// that UpdateOneUpgrade hid for maxed upgrades.
    /// </summary>
    void CheckUpgradeMaxLevelInvis()
    {
        for (int i = 0; i < mStoreUIUpgradeVO.Length; i++)
        {
            UpgradeVO vo = (UpgradeVO) PlayerDataMgr.Instance().GetUpgradeList()[i];
            if (vo.level == vo.maxLevel)
            {
                mStoreUIUpgradeVO[i].transform.FindChild("UILabel-price").active = false;
                mStoreUIUpgradeVO[i].transform.FindChild("UISprite-goldicon").active =
                    false;
            }
        }
    }

    /// <summary>
    /// Refreshes goods row i: the button's index and id, icon "gameshop_Gicon_" + i, the
    /// description with {0} replaced by param, the price and count labels, then the gold icon
    /// position.
    /// </summary>
    public virtual void UpdateOneGood(int i)
    {
        GoodsVO vo = (GoodsVO) PlayerDataMgr.Instance().GetGoodsList()[i];
        string description = null;
        ((GoodsBtnFunc) mStoreUIGoodsVO[i].GetComponent(typeof (GoodsBtnFunc))).index = i;
        ((GoodsBtnFunc) mStoreUIGoodsVO[i].GetComponent(typeof (GoodsBtnFunc))).id = vo.id;
        ((UISprite)
            mStoreUIGoodsVO[i].transform.FindChild("UISprite-icon").GetComponent(
                typeof (UISprite))).spriteName =
            "gameshop_Gicon_" + i;
        ((UISprite)
            mStoreUIGoodsVO[i].transform.FindChild("UISprite-icon").GetComponent(
                typeof (UISprite))).MakePixelPerfect();
        description = vo.desc;
        description = description.Replace("{0}", vo.param);
        ((UILabel)
            mStoreUIGoodsVO[i].transform.FindChild("UILabel-desc").GetComponent(
                typeof (UILabel))).text = description;
        ((UILabel)
            mStoreUIGoodsVO[i].transform.FindChild("UILabel-price").GetComponent(
                typeof (UILabel))).text =
            "" + vo.price;
        ((UILabel)
            mStoreUIGoodsVO[i].transform.FindChild("UILabel-count").GetComponent(
                typeof (UILabel))).text =
            "" + vo.count;
        ((GoldIconPosFix)
            mStoreUIGoodsVO[i].transform.FindChild("UISprite-goldicon").GetComponent(
                typeof (GoldIconPosFix))).FixPos();
    }

    public virtual void UpdateCoin()
    {
        mUICoin.text =
            "" + PlayerDataMgr.Instance().GetCoinCount();
    }

    void InitStoreArray()
    {
        UnityScript.Lang.Array list = null;
        int i = 0;
        // Built once. The first two slots are the scene rows mUpgradeVO0 and mUpgradeVOTemp, so
        // the upgrade list needs at least two entries. Each row's GoldIconPosFix gets Init here,
        // ahead of the FixPos calls in UpdateOneUpgrade.
        if (mStoreUIUpgradeVO == null)
        {
            list = PlayerDataMgr.Instance().GetUpgradeList();
            mStoreUIUpgradeVO = new GameObject[list.length];
            mStoreUIUpgradeVO[0] = mUpgradeVO0;
            ((GoldIconPosFix)
                mStoreUIUpgradeVO[0].transform.FindChild("UISprite-goldicon").GetComponent(
                    typeof (GoldIconPosFix))).Init();
            mStoreUIUpgradeVO[1] = mUpgradeVOTemp;
            ((GoldIconPosFix)
                mStoreUIUpgradeVO[1].transform.FindChild("UISprite-goldicon").GetComponent(
                    typeof (GoldIconPosFix))).Init();
            GameObject upgradevo = null;
            for (i = 2; i < list.length; i++)
            {
                upgradevo = (GameObject) Instantiate(mUpgradeVOTemp);
                // Clones are named from their index, e.g. i = 2 gives "ItemA3".
                upgradevo.name =
                    "ItemA" + (i + 1);
                // Parenting comes before the scale and position copy so those values apply inside
                // the grid; Reposition after the loop lays out all rows.
                upgradevo.transform.parent = mUpgradeGrid.transform;
                upgradevo.transform.localScale = mUpgradeVOTemp.transform.localScale;
                upgradevo.transform.localPosition = mUpgradeVOTemp.transform.localPosition;
                mStoreUIUpgradeVO[i] = upgradevo;
                ((GoldIconPosFix)
                    mStoreUIUpgradeVO[i].transform.FindChild("UISprite-goldicon").
                    GetComponent(typeof (GoldIconPosFix))).Init();
            }
            ((UIGrid) mUpgradeGrid.GetComponent(typeof (UIGrid))).Reposition();
        }
        // Same one-time build for the goods rows, with clones named "ItemB" + (i + 1) under
        // mGoodsGrid.
        if (mStoreUIGoodsVO == null)
        {
            list = PlayerDataMgr.Instance().GetGoodsList();
            mStoreUIGoodsVO = new GameObject[list.length];
            mStoreUIGoodsVO[0] = mGoodsVO0;
            ((GoldIconPosFix)
                mStoreUIGoodsVO[0].transform.FindChild("UISprite-goldicon").GetComponent(
                    typeof (GoldIconPosFix))).Init();
            mStoreUIGoodsVO[1] = mGoodsVOTemp;
            ((GoldIconPosFix)
                mStoreUIGoodsVO[1].transform.FindChild("UISprite-goldicon").GetComponent(
                    typeof (GoldIconPosFix))).Init();
            GameObject goodsvo = null;
            for (i = 2; i < list.length; i++)
            {
                goodsvo = (GameObject) Instantiate(mGoodsVOTemp);
                goodsvo.name =
                    "ItemB" + (i + 1);
                goodsvo.transform.parent = mGoodsGrid.transform;
                goodsvo.transform.localScale = mGoodsVOTemp.transform.localScale;
                goodsvo.transform.localPosition = mGoodsVOTemp.transform.localPosition;
                mStoreUIGoodsVO[i] = goodsvo;
                ((GoldIconPosFix)
                    mStoreUIGoodsVO[i].transform.FindChild("UISprite-goldicon").GetComponent
                    (typeof (GoldIconPosFix))).Init();
            }
            ((UIGrid) mGoodsGrid.GetComponent(typeof (UIGrid))).Reposition();
        }
    }
}
