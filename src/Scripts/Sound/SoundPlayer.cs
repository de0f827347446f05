/*
 * Pools AudioSource components on one GameObject for sound effects and keeps one separate source
 * for background music. Play takes an idle pooled source through GetIdleSource, and a new source
 * is added only when none is idle. Stop and CheckIdleAudio return sources to the pool by setting
 * isIdle. Pause, Resume, Stop and IsPlaying find sources by comparing each one's current clip.
 */
using UnityEngine;

[System.Serializable]
public class SoundPlayer
{
	private GameObject gameObject;
	private UnityScript.Lang.Array itemList;
	private AudioSource backgroundMusicAudioSource;
	
	[System.NonSerialized]
	public static int TYPE_LOOP = 1;
	[System.NonSerialized]
	public static int TYPE_ = 1;
	public SoundPlayer( GameObject target  ): base()
	{
		itemList = new UnityScript.Lang.Array();
		if ( target == null )
				Debug.LogError( "sound target is null !" );
		this.gameObject = target;
		// Created up front and never added to itemList, so effect methods never touch the music
		// source.
		this.backgroundMusicAudioSource = ( AudioSource )gameObject.AddComponent( typeof( AudioSource ) );
	}
	
	public virtual  void  Play( AudioClip clip , bool  isLoop , float  volume  )
	{
		AudioSource newSource = GetIdleSource();
		newSource.loop = isLoop;
		newSource.clip = clip;
		newSource.volume = volume;
		newSource.Play();
	}
	
	public virtual  void  Pause( AudioClip clip  )
	{
		foreach ( SoundItem item  in itemList )
		{
			// Idle sources keep their last clip, so this can match them too.
			if ( item.audioSource.clip == clip )
			{
				item.audioSource.Pause();
			}
		}
	}
	
	public virtual  void  Resume( AudioClip clip  )
	{
		foreach ( SoundItem item  in itemList )
		{
			if ( item.audioSource.clip == clip )
			{
				item.audioSource.Play();
			}
		}
	}
	
	public virtual  void  PlayBackgroundMusic( AudioClip clip , bool  isLoop , float  volume  )
	{
		this.backgroundMusicAudioSource.loop = isLoop;
		this.backgroundMusicAudioSource.clip = clip;
		this.backgroundMusicAudioSource.volume = volume;
		this.backgroundMusicAudioSource.Play();
	}
	
	public virtual  void  ChangeVolume( bool  isBgMusic , float  volume  )
	{
		if ( isBgMusic )
		{
			this.backgroundMusicAudioSource.volume = volume;
		}
		else
		{
			foreach ( SoundItem item  in itemList )
			{
				// Reaches idle sources as well, though Play sets volume again when it reuses one.
				item.audioSource.volume = volume;
			}
		}
	}
	
	public virtual  void  Stop( AudioClip clip  )
	{
		foreach ( SoundItem item  in itemList )
		{
			if ( item.audioSource.clip == clip )
			{
				item.audioSource.Stop();
				// Marking it idle lets GetIdleSource hand it out again.
				item.isIdle = true;
			}
		}
	}
	
	public virtual  bool  IsPlaying( AudioClip clip  )
	{
		foreach ( SoundItem item  in itemList )
		{
			// The isIdle check stops a finished source that still holds this clip from counting as
			// playing.
			if ( item.audioSource.clip == clip && !item.isIdle )
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual  void  CheckIdleAudio()
	{
		int playingNum = 0;
		foreach ( SoundItem item  in itemList )
		{
			// A source that finished on its own stays busy until this runs.
			if ( !item.isIdle && !item.audioSource.isPlaying )
				item.isIdle = true;
			if (!item.isIdle)
				playingNum++;
		}
	}
	
	private AudioSource GetIdleSource()
	{
		foreach ( SoundItem item  in itemList )
		{
			if ( item.isIdle )
			{
				item.isIdle = false;
				return item.audioSource;
			}
		}
		// With no idle source, the pool grows by one; three overlapping sounds leave three
		// sources.
		AudioSource audio = ( AudioSource )gameObject.AddComponent( typeof( AudioSource ) );
		SoundItem soundItem = new SoundItem(audio);
		itemList.Add ( soundItem );
		soundItem.isIdle = false;
		return audio;
	}
}
