using UnityEngine;

[System.Serializable]
public class ObjectiveVO{
   public string id;//成就id
   public int index;//成就显示顺序  越小越靠前
   public string name;//成就名字
   public int type; //成就类型
   public string desc;//成就描述
   public string param; //成就参数
   public float curValue; //当前成就进度 
   public bool isFinished; //是否完成
   public bool isNew;//是否是新成就
}
