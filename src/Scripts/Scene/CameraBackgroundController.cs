/*
 * Scrolls a background quad upward while the game runs and slides it sideways opposite the player.
 * Each running frame currentY grows by offset and currentX is derived from the player's x; the
 * camera's shake offset is added to both before the position is written. Awake registers the
 * static instance and loads the sky texture, and Reset returns the quad to startY and x = 0.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class CameraBackgroundController : MonoBehaviour {
	[System.NonSerialized]
	public static CameraBackgroundController instance;

	private float startY = -2.5f;
	private float endY = 3.0f;
	private float currentY = -2.5f;
	private float currentX;

	private float offset = 0.001f;

	private Transform targetTransform;

	private float lastShakeTime;

	public virtual void Awake() {
		instance = this;
		targetTransform = transform;
		this.renderer.material.mainTexture =  Resources.Load("Bg/" + "sky01") as Texture;
	}

	public virtual void Reset() {
		currentY = startY;
		
		Vector3 position = targetTransform.position;
		position.y = currentY;
		targetTransform.position = position;
		
		float currentX = 0;
		position = targetTransform.position;
		position.x = currentX;
		targetTransform.position = position;
	}

	public virtual void Update () {
		if (GameMgr.instance.GetGameState() != GameState.Running)	return;
		
		// The rise is per frame: going from -2.5 to 3.0 in steps of 0.001 takes 5500 running
		// frames.
		currentY += offset;

		// Example: a player at x = 2.7 gives currentX = -0.4, and a player at x = -2.7 gives 0.4.
		currentX = -0.4f * PlayerController.instance.playerTransform.position.x / 2.7f;
		// Once currentY reaches endY the position is no longer written, so the background stops
		// moving and stops shaking.
		if (currentY < endY) {
			
			
			Vector3 shakeOffset = CameraController.instance.GetShakeOffset();

			float y = currentY + shakeOffset.y;
			Vector3 position = targetTransform.position;
			position.y = y;
			targetTransform.position = position;

			float x = currentX + shakeOffset.x;
			position = targetTransform.position;
			position.x = x;
			targetTransform.position = position;
		}
	}
}
