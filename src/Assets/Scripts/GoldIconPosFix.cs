using UnityEngine;
using System;
using Boo.Lang.Runtime;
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
        int num = int.Parse(UIPrice.text);
        float num2 = startCalcPos - mCalcNumWidth.GetNumWidth(num, AndroidIosCtl.GetStorePriceSize()) - 18;
        Vector3 localPosition = trans.localPosition;
        float num3;
        localPosition.x = num3 = num2;
        Vector3 vector;
        trans.localPosition = vector = localPosition;
    }
    
    public virtual void Main()
    {
    }
}
