/*
 * Positions an icon to the left of a price label. Its x becomes the platform start position, minus
 * the width mCalcNumWidth reports for the price at the platform price size, minus 18. Init must
 * run before FixPos, and the label text must parse as an int or FixPos throws.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class GoldIconPosFix : MonoBehaviour
{
	public UILabel UIPrice;
	public CalcNumWidth mCalcNumWidth;
	private float startCalcPos;
	private Transform trans;
    
    public GoldIconPosFix()
    {
        startCalcPos = 0f;
    }
    
    public virtual void Init()
    {
        trans = transform;
    }
    
    public virtual void FixPos()
    {
        startCalcPos = AndroidIosCtl.GetStoreCrystalIconFixStartPos();
        int price = int.Parse(UIPrice.text);
        float x = startCalcPos - mCalcNumWidth.GetNumWidth(price, AndroidIosCtl.GetStorePriceSize()) - 18;
        Vector3 localPosition = trans.localPosition;
        localPosition.x = x;
        trans.localPosition = localPosition;
    }
    
    public virtual void Main()
    {
    }
}
