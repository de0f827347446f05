/*
 * On click, toggles music through GameSoundMgr, then sets the sprite to the on or off image for
 * the current setting. UpdateState alone refreshes the image.
 */
using UnityEngine;
using System;

[Serializable]
public class MusicBtnCtl : MonoBehaviour
{
	public UISprite SoundPng;
    
    public MusicBtnCtl()
    {
    }
    
    public virtual void UpdateState()
    {
        SoundPng.spriteName = ((!GameSoundMgr.instance.GetMusicEnable()) ? "pause_music_off" : "pause_music_on");
    }
    
    public virtual void OnClickMusic()
    {
        GameSoundMgr.instance.ToggleMusic();
        UpdateState();
    }
    
    public virtual void Main()
    {
    }
    
    
}
