/*
 * Puts the Resources texture Test/51 on this renderer's material and logs its format. Then, every
 * two seconds, it alternates between two rectangles, writes 400 log lines and applies a 100x100
 * RGBA canvas.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureTest : MonoBehaviour
{
	private Texture2D texture2d;
	private Texture2D canvas;
	private float lastUpdateTime;
	private bool isRect1 = true;
	public Rect rect1 = new Rect (0, 0, 100, 100);
	public Rect rect2 = new Rect (100, 100, 100, 100);
	public float scrollSpeed = 0.5f;

	public void Awake ()
	{
		texture2d = (Texture2D)Resources.Load ("Test/51", typeof(Texture2D));
		canvas = new Texture2D (100, 100, TextureFormat.RGBA32, false);
		renderer.material.mainTexture = texture2d;
		Debug.Log ("texture2d info:" + texture2d.format);
	}

	public void Update2 ()
	{
		// The offset grows by scrollSpeed per second of game time, e.g. 2 after 4 seconds at 0.5.
		float offset = Time.time * scrollSpeed;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
	}

	public void Update ()
	{
		// lastUpdateTime starts at 0, so the first run waits until Time.time reaches 2.
		if (Time.time - lastUpdateTime < 2)
			return;
	
		// Runs alternate between rect1 and rect2, starting with rect1.
		Rect rect = isRect1 ? rect1 : rect2;
		isRect1 = !isRect1;
		for (int i = 1; i <= 20; i++) {
			for (int j = 1; j <= 20; j++) {
				Debug.Log ("i:" + i + ",j:" + j);
			}
		}
	
		canvas.Apply ();
		lastUpdateTime = Time.time;
	}

	public void Main ()
	{
	}

}
