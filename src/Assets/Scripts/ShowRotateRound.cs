/*
 * Spins an object continuously about one local axis, turning mSpeed degrees per unit of
 * GamePlayCtl.GAME_LAST_SPAN_TIME. The turn is reversed when the direction is not forward. Start
 * caches the transform that Update rotates.
 */
using UnityEngine;
using System;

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
        // Example: a span of 0.02 at the default 180 gives 3.6 degrees per frame, or -3.6 when
        // reversed.
        float angle = GamePlayCtl.GAME_LAST_SPAN_TIME * mSpeed;
        angle = ((mRotateDir != RotateDir.forward) ? (- angle) : angle);
        if (mRotateAxis == RotateAxis.X)
        {
            // Quaternion is a struct, so the rotation is copied, edited through its Euler angles
            // and assigned back.
            Quaternion localRotation = trans.localRotation;
            Vector3 eulerAngles = localRotation.eulerAngles;
            eulerAngles.x += angle;
            localRotation.eulerAngles = eulerAngles;
            trans.localRotation = localRotation;
        }
        else if (mRotateAxis == RotateAxis.Y)
        {
            Quaternion localRotation = trans.localRotation;
            Vector3 eulerAngles = localRotation.eulerAngles;
            eulerAngles.y += angle;
            localRotation.eulerAngles = eulerAngles;
            trans.localRotation = localRotation;
        }
        else if (mRotateAxis == RotateAxis.Z)
        {
            Quaternion localRotation = trans.localRotation;
            Vector3 eulerAngles = localRotation.eulerAngles;
            eulerAngles.z += angle;
            localRotation.eulerAngles = eulerAngles;
            trans.localRotation = localRotation;
        }
    }
    
    public virtual void Main()
    {
    }
}
