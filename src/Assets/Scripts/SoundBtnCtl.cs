/*
 * On click, toggles sound effects through GameSoundMgr, then sets the sprite to the on or off
 * image for the current setting. UpdateState alone refreshes the image.
 */
using UnityEngine;
using System;

[Serializable]
public class SoundBtnCtl : MonoBehaviour
{
	public UISprite SoundPng;
    
    public SoundBtnCtl()
    {
    }
    
    public virtual void UpdateState()
    {
        SoundPng.spriteName = ((!GameSoundMgr.instance.GetSoundEnable()) ? "pause_sound_off" : "pause_sound_on");
    }
    
    public virtual void OnClickSound()
    {
        GameSoundMgr.instance.ToggleSound();
        UpdateState();
    }
    
    public virtual void Main()
    {
    }
}
