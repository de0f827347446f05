/*
 * Runs a resume countdown. InitShow arms a delay phase, and each UpdateFrame call advances a timer
 * by GamePlayCtl.GAME_LAST_SPAN_TIME, first through the delay and then through a three-second
 * count that shows 3, 2 and 1 sprites. When the count ends the display is hidden and, if
 * requested, GameMgr resumes. The phase flags are static, so every instance sees the same phase.
 */
using System;
using UnityEngine;

[Serializable]
public class UITimeCount : MonoBehaviour
{
    public GameObject timeCountObj;
    public UISprite tiemCountSprite;
    float timeTemp = 0;
    [NonSerialized]
    static bool ShowCount = false;
    [NonSerialized]
    static bool DelayCount = false;
    float mDelay;
    int mTimeCount;
    bool mResumeGame;

    public virtual void InitShow(float delay, bool resumeGame)
    {
        mResumeGame = resumeGame;
        mDelay = delay;
        timeCountObj.SetActiveRecursively(false);
        DelayCount = true;
        ShowCount = false;
        timeTemp = 0;
        mTimeCount = -1;
    }

    void SetTimeNum(int timeCount)
    {
        if (timeCount != mTimeCount)
        {
            mTimeCount = timeCount;
        }
        tiemCountSprite.spriteName =
            "timecount_" + timeCount;
        tiemCountSprite.MakePixelPerfect();
    }

    public virtual void UpdateFrame()
    {
        if (DelayCount)
        {
            // When the delay ends, the timer resets to 0 and the count phase runs in the same
            // call, so it adds one more span.
            timeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
            if (timeTemp > mDelay)
            {
                DelayCount = false;
                ShowCount = true;
                timeTemp = 0;
                GameSoundMgr.instance.StopCountDown();
                GameSoundMgr.instance.PlayCountDown();
                timeCountObj.SetActiveRecursively(true);
            }
        }
        if (ShowCount)
        {
            timeTemp += GamePlayCtl.GAME_LAST_SPAN_TIME;
            if (timeTemp > 3)
            {
                ShowCount = false;
                timeCountObj.SetActiveRecursively(false);
                if (mResumeGame)
                {
                    GameMgr.instance.Resume();
                }
            }
            else
            {
                // A timer in (0, 1] shows 3, in (1, 2] shows 2, and in (2, 3] shows 1.
                if (timeTemp > 2)
                {
                    SetTimeNum(1);
                }
                else
                {
                    if (timeTemp > 1)
                    {
                        SetTimeNum(2);
                    }
                    else
                    {
                        if (timeTemp > 0)
                        {
                            SetTimeNum(3);
                        }
                    }
                }
            }
        }
    }

    public static void PauseCountSound()
    {
        GameSoundMgr.instance.PauseCountDown();
    }

    public static void ResumeCountSound()
    {
        GameSoundMgr.instance.ResumeCountDown();
    }

    public virtual bool IsInTimeCount()
    {
        return DelayCount || ShowCount;
    }

    /// <summary>
    /// Seconds left until the count ends. In the delay phase this is the rest of the delay plus the
    /// full 3, e.g. delay 1 and timer 0.4 give 3.6; in the count phase it is 3 minus the timer;
    /// when idle it is 0.
    /// </summary>
    public virtual float getResumeStartTime()
    {
        if (!IsInTimeCount())
        {
            return 0;
        }
        if (DelayCount)
        {
            return mDelay - timeTemp + 3;
        }
        return 3 - timeTemp;
    }
}
