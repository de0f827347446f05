/*
 * Plays the clip named "test" at one tenth of normal speed, set up once on the first Update
 * instead of in Start.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AnimationPreview : MonoBehaviour
{
	public string ani = string.Empty;
	private float lastTime;
	private int index;
	private Array array = new string[]{"jump_start","jump_loop","jump_land"};
	private bool initialized;

	public void Start ()
	{

	}

	public void Update ()
	{
		// The flag stops the clip from being restarted every frame.
		if (!initialized) {
			ani = "test";
			animation [ani].speed = 0.1f;
			animation.Play (ani);
			initialized = true;
		}
	}

	public void Main ()
	{
	}

}
