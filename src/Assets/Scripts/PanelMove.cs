/*
 * Slides a UI object along its local x or y axis between mStartPos and mEndPos, timed by TimeMng's
 * panel-move span time rather than Unity's frame time. MoveForward and MoveBack set the target, a
 * signed speed and a start delay. Update waits out the delay, then advances the animated
 * coordinate each frame until it passes the target. At that point MoveEnd snaps it there, clears
 * the move and may deactivate the object. Awake caches the transform, so it must have run before
 * any move or reset call.
 */
using UnityEngine;
using System;

[Serializable]
public class PanelMove : MonoBehaviour
{
	public TimeMng mTimeMng;
	public Direction mDirection;
	public float mStartPos;
	public float mEndPos;
	public SpeedType mSpeedType;
	public float mSpeed;
	public float mTime;
	public bool DisableAfterMoveForward;
	public bool DisableAfterMoveback;
	/// <summary>
	/// Runtime state: mStartPosTemp is the coordinate being animated, mEndPosTemp the current
	/// target and mSpeedTemp the signed speed.
	/// </summary>
	private MoveType mMovingType;
	private float mStartPosTemp;
	private float mEndPosTemp;
	private float mSpeedTemp;
	private Transform myTrasnform;
	private float mTimeDelayTemp;
	private float mTimeDelay;
	private bool mCheckDelay;
    
    public PanelMove()
    {
        mDirection = Direction.DirX;
        mSpeedType = SpeedType.ConstantTime;
        mSpeed = 0.2f;
        mTime = 1f;
        mMovingType = MoveType.MoveNull;
        mStartPosTemp = 0f;
        mEndPosTemp = 0f;
        mSpeedTemp = 0f;
        mTimeDelayTemp = 0f;
        mTimeDelay = 0f;
        mCheckDelay = false;
    }
    
    public virtual void Awake()
    {
        myTrasnform = transform;
    }
    
    public virtual void Update()
    {
        if (mMovingType != MoveType.MoveNull)
        {
            if (IfCheckDelay())
            {
                return;
            }
            mStartPosTemp += mTimeMng.getPanelMoveLastSpanTime() * mSpeedTemp;
            // The sign of the speed decides which side counts as passing the target. MoveEnd runs
            // before the write below, so the last frame lands exactly on the target.
            if (mSpeedTemp <= 0f)
            {
                if (mStartPosTemp < mEndPosTemp)
                {
                    MoveEnd();
                }
            }
            else if (mStartPosTemp > mEndPosTemp)
            {
                MoveEnd();
            }
            if (mDirection == Direction.DirX)
            {
                Vector3 localPosition = myTrasnform.localPosition;
                localPosition.x = mStartPosTemp;
                myTrasnform.localPosition = localPosition;
            }
            else
            {
                Vector3 localPosition = myTrasnform.localPosition;
                localPosition.y = mStartPosTemp;
                myTrasnform.localPosition = localPosition;
            }
        }
    }
    
    private bool IfCheckDelay()
    {
        // The wait ends on the first frame where the accumulated span time exceeds the delay, and
        // that frame already moves. A delay of 0 passes on the first frame with any elapsed time.
        mTimeDelayTemp += mTimeMng.getPanelMoveLastSpanTime();
        if (mTimeDelayTemp > mTimeDelay)
        {
            mCheckDelay = false;
        }
        return mCheckDelay;
    }
    
    private void MoveEnd()
    {
        mStartPosTemp = mEndPosTemp;
        // Deactivation happens only for the direction whose flag is set.
        if (mMovingType == MoveType.MoveBack && DisableAfterMoveback)
        {
            myTrasnform.gameObject.SetActiveRecursively(false);
        }
        else
        {
            if (mMovingType == MoveType.Move && DisableAfterMoveForward)
            {
                myTrasnform.gameObject.SetActiveRecursively(false);
            }
        }
        mMovingType = MoveType.MoveNull;
    }
    
public virtual void MoveForward(float delay)
    {
        SetDelay(delay);
        // When idle, the animation starts at mStartPos. During a running move, mStartPosTemp keeps
        // its current value, so the next Update continues from there.
        if (mMovingType == MoveType.MoveNull)
        {
            mStartPosTemp = mStartPos;
        }
        mMovingType = MoveType.Move;
        mEndPosTemp = mEndPos;
        // The transform is placed at mStartPos at once, so it rests there while the delay runs.
        if (mDirection == Direction.DirX)
        {
            Vector3 localPosition = myTrasnform.localPosition;
            localPosition.x = mStartPos;
            myTrasnform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition = myTrasnform.localPosition;
            localPosition.y = mStartPos;
            myTrasnform.localPosition = localPosition;
        }
        if (mSpeedType == SpeedType.ConstantTime)
        {
            // ConstantTime derives speed from distance and duration. With start -400, end 0 and
            // mTime 0.5, the speed is 800 per time unit, and it stays positive because the end is
            // larger.
            mSpeedTemp = Mathf.Abs(mEndPos - mStartPos) / mTime;
        }
        else
        {
            mSpeedTemp = mSpeed;
        }
        if (mEndPos < mStartPos)
        {
            mSpeedTemp = - mSpeedTemp;
        }
    }
    
    public virtual void MoveBack(float delay)
    {
        SetDelay(delay);
        // This reverses MoveForward: the target becomes mStartPos, and the speed is negated when
        // mEndPos is larger. Unlike MoveForward, it does not snap the transform first.
        if (mMovingType == MoveType.MoveNull)
        {
            mStartPosTemp = mEndPos;
        }
        mMovingType = MoveType.MoveBack;
        mEndPosTemp = mStartPos;
        if (mSpeedType == SpeedType.ConstantTime)
        {
            mSpeedTemp = Mathf.Abs(mEndPos - mStartPos) / mTime;
        }
        else
        {
            mSpeedTemp = mSpeed;
        }
        if (mEndPos > mStartPos)
        {
            mSpeedTemp = - mSpeedTemp;
        }
    }
    
    private void SetDelay(float delay)
    {
        mTimeDelay = delay;
        mTimeDelayTemp = 0f;
        mCheckDelay = true;
    }
    
    /// <summary>
    /// Snaps the transform without touching the move state, so a running move overwrites it on the
    /// next Update.
    /// </summary>
    public virtual void ResetStartPos()
    {
        if (mDirection == Direction.DirX)
        {
            Vector3 localPosition = myTrasnform.localPosition;
            localPosition.x = mStartPos;
            myTrasnform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition = myTrasnform.localPosition;
            localPosition.y = mStartPos;
            myTrasnform.localPosition = localPosition;
        }
    }
    
    public virtual void ResetEndPos()
    {
        if (mDirection == Direction.DirX)
        {
            Vector3 localPosition = myTrasnform.localPosition;
            localPosition.x = mEndPos;
            myTrasnform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition = myTrasnform.localPosition;
            localPosition.y = mEndPos;
            myTrasnform.localPosition = localPosition;
        }
    }
    
    public virtual void Main()
    {
    }
}
