using UnityEngine;
using System;
using Boo.Lang.Runtime;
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
        int num = int.Parse(UIPrice.text);
        float num2 = startCalcPos + 5 + mCalcNumWidth.GetNumWidth(num, AndroidIosCtl.GetShopCoinSize());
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
