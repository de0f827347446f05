/*
 * Pairs an AudioSource with a flag marking whether it is free for reuse; new items start idle.
 */
using UnityEngine;

public class SoundItem
{
	public bool isIdle;
	public AudioSource audioSource;
	
	
	public SoundItem (AudioSource source)
	{
		audioSource = source;
		isIdle = true;
	}
}
