/*
 * Tracks frame time since level load. Init sets the baseline, UpdateFrame must run each frame to
 * measure the span, and the getters clamp that span.
 */
using UnityEngine;

[System.Serializable]
public class TimeMng : MonoBehaviour
{
	private float mGameLastTotalTime = 0;
	private float mGameLastSpanTime = 0;

	public TimeMng() : base()
	{
	}

	public virtual void Init()
	{
		mGameLastTotalTime = Time.timeSinceLevelLoad;
		mGameLastSpanTime = 0;
	}

	public virtual void UpdateFrame()
	{
		mGameLastSpanTime = Time.timeSinceLevelLoad - mGameLastTotalTime;
		mGameLastTotalTime = Time.timeSinceLevelLoad;
	}

	public virtual float getGameLastSpanTime()
	{
		// Caps the span at 0.05 s and stores the capped value, so later reads see it too.
		mGameLastSpanTime = mGameLastSpanTime <= 0.05f ? mGameLastSpanTime : 0.05f;

		return mGameLastSpanTime;
	}

	public virtual float getPanelMoveLastSpanTime()
	{
		// Raises the span to at least 0.02 s and overwrites the stored value that
		// getGameLastSpanTime also reads.
		mGameLastSpanTime = mGameLastSpanTime >= 0.02f ? mGameLastSpanTime : 0.02f;
		
		return mGameLastSpanTime;
	}

	public virtual float getGameTime()
	{
		return mGameLastTotalTime;
	}
}
