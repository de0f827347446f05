/*
 * Controls the coin shop panel, which is opened from the store. It moves GameUICtl.mCoverView
 * between the store and request-coin states, hides the store while the shop slides in, and fills
 * each shop row from PlayerDataMgr's pay list. Discount state is read from DiscountMgr into two
 * static fields shared by all instances, and CheckDiscount uses them to show or hide the discount
 * labels.
 */
using System;
using UnityEngine;

[Serializable]
public class UIShopCtl : MonoBehaviour
{
    public PanelMove PanelShop;
    public UIStoreCtl mUIStoreCtl;
    public GameObject[] mInitInvisShadowList;
    public GameObject ShopGrid;
    [NonSerialized]
    static bool isDiscount;
    [NonSerialized]
    static int discountRate;

    public virtual void CheckIsInDiscount()
    {
        isDiscount = DiscountMgr.Instance().IsInDiscountTime();
        discountRate = DiscountMgr.Instance().GetRate();
    }

    /// <summary>
    /// Opens only from CoverViewStore, CoverDiscountView or OverViewStore; any other state returns
    /// before anything is shown.
    /// </summary>
    public virtual void PanelShopShow()
    {
        if (GameUICtl.mCoverView == UIView.CoverViewStore ||
            GameUICtl.mCoverView == UIView.CoverDiscountView)
        {
            GameUICtl.mCoverView = UIView.CoverViewReqCoin;
        }
        else
        {
            if (GameUICtl.mCoverView == UIView.OverViewStore)
            {
                GameUICtl.mCoverView = UIView.OverViewReqCoin;
            }
            else
            {
                return;
            }
        }
        // Recursive activation re-enables every child, including shadows and discount labels
        // hidden on an earlier visit, so InitInvisShadow and CheckDiscount must run after it.
        PanelShop.gameObject.SetActiveRecursively(true);
        InitInvisShadow();
        InitNum();
        CheckDiscount();
        mUIStoreCtl.EndShowStore(0);
        PanelShop.MoveForward(0.4f);
    }

    /// <summary>
    /// Both cover entry states lead to CoverViewReqCoin, so closing returns to CoverViewStore in
    /// either case. The slide-back and the store show run whatever the current state is.
    /// </summary>
    public virtual void PanelShopEndShow()
    {
        if (GameUICtl.mCoverView == UIView.CoverViewReqCoin)
        {
            GameUICtl.mCoverView = UIView.CoverViewStore;
        }
        else
        {
            if (GameUICtl.mCoverView == UIView.OverViewReqCoin)
            {
                GameUICtl.mCoverView = UIView.OverViewStore;
            }
        }
        PanelShop.MoveBack(0);
        mUIStoreCtl.ShowStore(0.2f);
    }

    public virtual void InitInvisShadow()
    {
        for (int i = 0; i < mInitInvisShadowList.Length; i++)
        {
            mInitInvisShadowList[i].SetActiveRecursively(false);
        }
    }

    void InitNum()
    {
        UnityScript.Lang.Array paylist = PlayerDataMgr.Instance().GetPayList();
        for (int i = 0; i < paylist.length; i++)
        {
            // Pay list entry i maps to grid child "ItemD" + (i + 1), e.g. i = 0 fills
            // "ItemD1/UILabel-price" with "$" and the price. The coin symbol's shopcoinsIconPosFix
            // gets Init and then FixPos, after the coin label text has been set.
            PayVO vo = (PayVO) paylist[i];
            ((UILabel)
                ShopGrid.transform.FindChild("ItemD" + (i + 1) + "/UILabel-price").GetComponent(
                    typeof (UILabel))).text = "$" + vo.price;
            ((UILabel)
                ShopGrid.transform.FindChild("ItemD" + (i + 1) + "/UILabel-desc-coinnum")
                    .GetComponent
                    (typeof (UILabel))).text = "" + vo.coin;
            ((shopcoinsIconPosFix)
                ShopGrid.transform.FindChild("ItemD" + (i + 1) + "/UILabel-symbolCoins").
                GetComponent(typeof (shopcoinsIconPosFix))).Init();
            ((shopcoinsIconPosFix)
                ShopGrid.transform.FindChild("ItemD" + (i + 1) + "/UILabel-symbolCoins").
                GetComponent(typeof (shopcoinsIconPosFix))).FixPos();
        }
    }

    void CheckDiscount()
    {
        CheckIsInDiscount();
        // Outside a discount, the shop's discount badge and each row's discount label are hidden.
        // Otherwise they show the rate with a percent sign, e.g. 20 becomes "20%".
        if (!isDiscount)
        {
            PanelShop.gameObject.transform.FindChild("discount").gameObject
                .SetActiveRecursively
                (false);
        }
        else
        {
            ((UILabel)
                PanelShop.gameObject.transform.FindChild(
                    "discount/UILabel-rate").GetComponent(typeof (UILabel))).text =
                discountRate + "%";
        }
        UnityScript.Lang.Array paylist = PlayerDataMgr.Instance().GetPayList();
        for (int i = 0; i < paylist.length; i++)
        {
            if (!isDiscount)
            {
                ShopGrid.transform.FindChild("ItemD" + (i + 1) +
                                             "/UILabel-desc-discount").gameObject
                    .SetActiveRecursively(false);
            }
            else
            {
                ((UILabel)
                    ShopGrid.transform.FindChild("ItemD" + (i + 1) + "/UILabel-desc-discount").
                    GetComponent(typeof (UILabel))).text =
                    discountRate + "%";
            }
        }
    }
}
