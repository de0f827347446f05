/*
 * Positions an icon to the right of a coin label. Its x becomes the platform start position, plus
 * 5, plus the width mCalcNumWidth reports for the price at the platform coin size. Init must run
 * before FixPos, and the label text must parse as an int or FixPos throws.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class shopcoinsIconPosFix : MonoBehaviour
{   
    public UILabel UIPrice;
	public CalcNumWidth mCalcNumWidth;
	private float startCalcPos;
	private Transform trans;
    
    public shopcoinsIconPosFix()
    {
        startCalcPos = 0f;
    }
    
    public virtual void Init()
    {
        trans = transform;
    }
    
    public virtual void FixPos()
    {
        startCalcPos = AndroidIosCtl.GetShopCoinStrFixStartPos();
        int price = int.Parse(UIPrice.text);
        float x = startCalcPos + 5 + mCalcNumWidth.GetNumWidth(price, AndroidIosCtl.GetShopCoinSize());
        Vector3 localPosition = trans.localPosition;
        localPosition.x = x;
        trans.localPosition = localPosition;
    }
    
    public virtual void Main()
    {
    }
    
    
}
