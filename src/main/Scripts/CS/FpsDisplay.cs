/*
 * Measures frames per second over windows of real time and shows the rounded rate in the top-left
 * corner whenever the game manager's openFps flag is set.
 */
using System;
using UnityEngine;

[Serializable]
public class FpsDisplay : MonoBehaviour
{
	public float updateInterval = 0.5f;
	private double lastInterval;
	private int frames;
	private float fps;

	public void Start ()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	public void Update ()
	{
		frames++;
		float time = Time.realtimeSinceStartup;
		if (time > lastInterval + updateInterval) {
			// For example, 30 frames over 0.6 seconds give 50. Real time is unaffected by time
			// scale.
			fps = (float)(frames / (time - lastInterval));
			frames = 0;
			lastInterval = time;
		}
	}

	public void OnGUI ()
	{
		if (GameMgr.instance.openFps)
			GUI.Label (new Rect (0, 0, 100, 20), "Fps " + Mathf.Round (fps) + "帧");
	}

	public void Main ()
	{
	}

}
