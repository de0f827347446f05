/*
 * Registers itself as a static instance and stores one animation tag and time so they can be read
 * back later. Until a tag is cached, the resume tag falls back to "run", which is set in Start.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAnimationCtl : MonoBehaviour {

    [System.NonSerialized]
    public static PlayerAnimationCtl instance = null;

	string mAnimTag;
	float mCurTime;
	string defaultAnim;
	
    public virtual void Awake()
    {
		instance = this;
    }

    public virtual void Start () {
		defaultAnim = "run";
    }
	
	public virtual void CachePlayerAnim(string animTag, float curTime)
	{
		mAnimTag = animTag;
		mCurTime = curTime;
	}
	
	public virtual string GetResumePlayerAnimTag()
	{
		if( mAnimTag != null )
			return mAnimTag;
		
		return defaultAnim;
	}
	
	
	public virtual float GetResumePlayerAnimTime()
	{
		return mCurTime;
	}
}
