using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class ShowRotateRound : MonoBehaviour
{
    private Transform trans;
	public RotateAxis mRotateAxis;
	public RotateDir mRotateDir;
	public float mSpeed;
    
    public ShowRotateRound()
    {
        mRotateAxis = RotateAxis.Y;
        mRotateDir = RotateDir.forward;
        mSpeed = 180f;
    }
    
    public virtual void Start()
    {
        trans = transform;
    }
    
    public virtual void Update()
    {
        float num = GamePlayCtl.GAME_LAST_SPAN_TIME * mSpeed;
        num = ((mRotateDir != RotateDir.forward) ? (- num) : num);
        RotateAxis rotateAxis = mRotateAxis;
        if (rotateAxis == RotateAxis.X)
        {
            float num2 = trans.localRotation.eulerAngles.x + num;
            Quaternion localRotation = trans.localRotation;
            Vector3 eulerAngles = localRotation.eulerAngles;
            float num3;
            eulerAngles.x = num3 = num2;
            Vector3 vector;
            localRotation.eulerAngles = vector = eulerAngles;
            Quaternion quaternion;
            trans.localRotation = quaternion = localRotation;
        }
        else
        {
            if (rotateAxis == RotateAxis.Y)
            {
                float num4 = trans.localRotation.eulerAngles.y + num;
                Quaternion localRotation2 = trans.localRotation;
                Vector3 eulerAngles2 = localRotation2.eulerAngles;
                float num5;
                eulerAngles2.y = num5 = num4;
                Vector3 vector2;
                localRotation2.eulerAngles = vector2 = eulerAngles2;
                Quaternion quaternion2;
                trans.localRotation = quaternion2 = localRotation2;
            }
            else
            {
                if (rotateAxis == RotateAxis.Z)
                {
                    float num6 = trans.localRotation.eulerAngles.z + num;
                    Quaternion localRotation3 = trans.localRotation;
                    Vector3 eulerAngles3 = localRotation3.eulerAngles;
                    float num7;
                    eulerAngles3.z = num7 = num6;
                    Vector3 vector3;
                    localRotation3.eulerAngles = vector3 = eulerAngles3;
                    Quaternion quaternion3;
                    trans.localRotation = quaternion3 = localRotation3;
                }
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
