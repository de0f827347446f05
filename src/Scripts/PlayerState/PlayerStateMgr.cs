/*
 * Tracks the player's timed power-ups (invincible, passable and attractive) and a distance-based
 * boost, counting each timer down on a 0.1-second repeating tick while the game is running.
 * AddState and Boost start states through AddEffect, which changes shaders, sounds, terrain
 * handling and the magnet. When a timer reaches zero, CheckState calls RemoveEffect to undo them.
 * Passable and invincible exclude each other: starting one clears the other's timer and effect.
 * Awake sets the static instance. Start needs PlayerController.instance to be ready and a
 * BackgroundCamera/BackgroundPlane object, because Reset toggles that plane's renderer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerStateMgr : MonoBehaviour {
	[System.NonSerialized]
	public static PlayerStateMgr instance;

	private PlayerInfo					playerInfo = new PlayerInfo();
	private GameObject					player;
	private GameObject					backgroundPlane;


	// 数值相关
	private float TIME_INVINCILBE_BUFF = 3;
	private float TIME_INVINCILBE_SPEED_MAX = 35;
	private float TIME_INVINCILBE_CAMERA_DIST = 1;
	private bool isFirstInvincible = true;
	[System.NonSerialized]
	private static float TIME_NOTICE = 4;
	[System.NonSerialized]
	private static float TIME_INVINCIBLE_NOTICE = 1.5f;
	[System.NonSerialized]
	public static float BOOST_SPEED = 50;
	/// <summary>
	/// Limits the passable warning flash to at most one per second.
	/// </summary>
	private float lastNotifyTime;

	private bool isBoost = false;
	/// <summary>
	/// Boost length in run distance, and the runDist value when the boost began.
	/// </summary>
	private float boostDistance;
	private float boostStartDist;
	/// <summary>
	/// How long the faded passable colour stays before AddEffect restores it.
	/// </summary>
	private float passableShakeTime = 0.5f;

	/// <summary>
	/// Remaining seconds per state. A state is active while its value is above 0, and each tick
	/// lowers it by 0.1.
	/// </summary>
	private float timeMagnet;
	private float timeInvin;
	private float timeInvis;

	public virtual void Awake() {
		instance = this;
	}

	public virtual void Start() {
		// The 0.1-second interval matches the fixed 0.1 decrement in CheckState, so the timers
		// count in real seconds.
		InvokeRepeating("UpdateState", 0 , 0.1f);
		player = PlayerController.instance.gameObject;
		backgroundPlane = GameObject.Find("BackgroundCamera/BackgroundPlane");
		if( backgroundPlane == null )	Debug.LogError("background plane not found !");
		Reset();
	}
	
	public static PlayerStateMgr Instance() {
		return instance;	
	}
	
	#region public state methods
	
	// 舍弃新的状态

	public virtual void AddState(PlayerState state, int duration) {
		// Passable is refused during a boost, or while invincibility has more than the notice time
		// left. For example, with timeInvin at 1.0, which is at or below 1.5, passable proceeds
		// and ends the invincibility.
		if (state == PlayerState.Passable) {
			if (isBoost)	return;
			float time = this.timeInvin;
			if (IsInvincible() && time > TIME_INVINCIBLE_NOTICE) {
				return;
			}
			if(!IsPassable())	this.AddEffect(state);
			if(IsInvincible())	RemoveEffect(PlayerState.Invincible);
			timeInvis = duration;

			// Cleared after RemoveEffect so IsInvincible already reports false inside that call.
			timeInvin = 0;
		} 
		else if (state == PlayerState.Attractive) {
			if(!IsAttractive()) AddEffect(state);
			SetTime(state, duration);
		} 
		else if (state == PlayerState.Invincible) {
			if (isBoost)	return;
			float time = this.timeInvin;
			if(!IsInvincible()) AddEffect(state);
			else if (time <= TIME_INVINCIBLE_NOTICE) PlayerController.instance.PlayUndeadStart();
			if (IsPassable()) {
				timeInvis = 0;
				this.RemoveEffect(PlayerState.Passable);
			}
			else {
				// A false flag makes the speed and camera curves jump straight to the maximum at
				// the start instead of ramping up. Only invincibility reached from a passable
				// state keeps the ramp-in.
				this.isFirstInvincible = false;
			}
			SetTime(state, duration);
		}
	}

	public virtual void Boost(float distance) {
		isBoost = true;
		boostDistance = distance;
		boostStartDist = PlayerController.instance.runDist;
		AddEffect(PlayerState.Invincible);
	}

	public virtual bool IsAttractive() {
		return timeMagnet > 0;
	}
	
	// 修改状态持续判断为有状态时为true，0时为false
	public virtual bool IsInvincible() {
		return isBoost || timeInvin > 0;
	}

	public virtual bool IsInvincibleInMain() {
		return isBoost || timeInvin > TIME_INVINCIBLE_NOTICE;
	}

	public virtual bool IsPassable() {
		return timeInvis > 0;
	}
	
	public virtual float GetInvincibleCameraDistAdd() {
		float duration = Rule.GetUpgradeEffect(DataConstant.UPGRADE_INVIN, PlayerDataMgr.Instance().GetUpgradeLevel(DataConstant.UPGRADE_INVIN));
		float time = GetTime(PlayerState.Invincible);
		// Time counts down from duration. For example, with duration 10 and time 2 (the last 3
		// seconds), the result is 1 * 2 / 3 ≈ 0.67. With time 9 and a ramp-in, it is 1 * (10 - 9)
		// / 3 ≈ 0.33.
		return time <= duration - TIME_INVINCILBE_BUFF ? (time >= TIME_INVINCILBE_BUFF ? TIME_INVINCILBE_CAMERA_DIST : TIME_INVINCILBE_CAMERA_DIST * time / TIME_INVINCILBE_BUFF) : (!isFirstInvincible ? TIME_INVINCILBE_CAMERA_DIST : TIME_INVINCILBE_CAMERA_DIST * (duration - time) / TIME_INVINCILBE_BUFF);
	}
	
	public virtual float GetInvincibleSpeedAdd() {
		float time = GetTime(PlayerState.Invincible);
		float coe = 1.5f;
		float barrierSpeed = GameMgr.instance.GetBarrierSpeed();
		// For example, a barrier speed of 30 gives max(35, 45) = 45.
		float maxSpeed = Mathf.Max(TIME_INVINCILBE_SPEED_MAX, barrierSpeed * coe);
		float duration = Rule.GetUpgradeEffect(DataConstant.UPGRADE_INVIN, PlayerDataMgr.Instance().GetUpgradeLevel(DataConstant.UPGRADE_INVIN));
		// 直接通过判断时间的方式可能会出现问题
		if (isBoost) {
			return BOOST_SPEED;
		}
		// Same curve as the camera: it ramps between barrierSpeed and maxSpeed over the first and
		// last TIME_INVINCILBE_BUFF seconds.
		return time <= (duration - TIME_INVINCILBE_BUFF) ? (time >= TIME_INVINCILBE_BUFF ? maxSpeed : barrierSpeed + (maxSpeed - barrierSpeed) * time / TIME_INVINCILBE_BUFF) : (!isFirstInvincible ? maxSpeed : barrierSpeed + (maxSpeed - barrierSpeed) * (duration - time) / TIME_INVINCILBE_BUFF);
	}
	
	public virtual float GetConstInvincibleSpeedAdd() {
		float coe = 1.5f;
		float barrierSpeed = GameMgr.instance.GetBarrierSpeed();
		float maxSpeed = Mathf.Max(TIME_INVINCILBE_SPEED_MAX, barrierSpeed * coe);
		return maxSpeed;
	}
	
	public virtual void Reset() {
		SetTime(PlayerState.Invincible, 0);
		SetTime(PlayerState.Passable, 0);
		SetTime(PlayerState.Attractive, 0);
		ChangeFogState(false);
		ResetPlayer();
		isFirstInvincible = true;
		lastNotifyTime = Time.time;
		isBoost = false;
		boostDistance = boostStartDist = 0;
	}

	public virtual bool GetIsBoost() {
		return isBoost;
	}
	
	#endregion
	
	/// <summary>
	/// Nothing happens before Start has found the player.
	/// </summary>
	private void AddEffect(PlayerState state) {
		if (player == null)	return;
		
		switch(state) {
			case PlayerState.Passable:
				passableShakeTime = 0.5f;
				// 修改状态值
				ChangePlayer(94.0f / 255.0f, 162.0f / 255.0f, 65.0f / 255.0f, 0.5f);
				if( !this.IsPassable() )	GameSoundMgr.instance.PlayStateInvis();
				break;
			case PlayerState.Invincible:
				SphereTerrain.instance.terrainController.HandleInvincible(true);
				PlayerController.instance.PlayUndeadStart();
				GameSoundMgr.instance.PlayStateInvin();
				break;
			case PlayerState.Attractive:
				PlayerController.instance.ChangeMagnetState(true);
				GameSoundMgr.instance.PlayStateMagnet();
				break;
			case PlayerState.Darkmode:
				ChangeFogState(true);
				UpdateDarkDistance();
				break;
		}
	}
	
	private void ChangePlayer(float r, float g, float b, float a) {
		// Only skinned meshes are recoloured. The texture is cleared so the flat colour shows, and
		// each channel is written back through material.color in turn.
		Shader passableShader = Shader.Find(playerInfo.passableShader);
		foreach(Renderer rend in player.GetComponentsInChildren<Renderer>()) {
			if (!(rend is SkinnedMeshRenderer))	continue;
			Material material = rend.material;
			material.mainTexture = null;
			material.shader = passableShader;
			Color color = material.color;
			color.r = r;
			material.color = color;
			color = material.color;
			color.g = g;
			material.color = color;
			color = material.color;
			color.b = b;
			material.color = color;
			color = material.color;
			color.a = a;
			material.color = color;
		}
	}
	
	private void ResetPlayer() {
		if (player == null)	return;
		
		foreach(Renderer rend in player.GetComponentsInChildren<Renderer>()) {
			
			// The shader name is read before the non-skinned skip; the wing_light shader maps to
			// the wing shader, and every other shader maps to the normal one.
			string switchShader = rend.material.shader.name.Equals("wing_light") ? playerInfo.wingShader : playerInfo.normalShader;
			if (!(rend is SkinnedMeshRenderer))	continue;
			rend.material.shader = Shader.Find(switchShader);
			
			// Unity appends " (Instance)" to cloned material names, so it is stripped to rebuild
			// the texture path under Resources.
			string name = rend.material.name.Replace(" (Instance)", string.Empty);
			rend.material.mainTexture = (Texture2D)Resources.Load(playerInfo.texturePath + name, typeof(Texture2D));
		}
	}
	
	private void RemoveEffect(PlayerState state) {
		switch(state) {
			case PlayerState.Passable:
				ResetPlayer();
				GameSoundMgr.instance.StopStateInvis();
				break;
			case PlayerState.Invincible:
				SphereTerrain.instance.terrainController.HandleInvincible(false);
				isFirstInvincible = true;
				GameSoundMgr.instance.StopStateInvin();
				GameMgr.instance.InvinTimeEnd();
				break;
			case PlayerState.Attractive:
				GameSoundMgr.instance.StopStateMagnet();
				PlayerController.instance.ChangeMagnetState(false);
				break;
		}
	}
	
	private void UpdateState() {
		if (GameMgr.instance.GetGameState() != GameState.Running)	return;
		StartCoroutine(CheckState( PlayerState.Invincible));
		StartCoroutine(CheckState( PlayerState.Passable));
		StartCoroutine(CheckState( PlayerState.Attractive));
		if (isBoost) {
			// Boost ends early. For example, with a combined speed of 40 and invisTime 2.5, it
			// ends once the remaining distance is at most 100. It then hands over to a 2.5-second
			// timed invincibility, so the usual notice and RemoveEffect flow closes it.
			float invisTime = TIME_INVINCIBLE_NOTICE + 1;
			if ((PlayerController.instance.runDist - boostStartDist) >= (boostDistance - invisTime * (PlayerController.instance.maxMoveSpeed + GameMgr.instance.GetBarrierSpeed()) )) {
				timeInvin = invisTime;
				isBoost = false;	
			}
		}
	}
	
	private IEnumerator CheckState(PlayerState state) {
		float time = GetTime(state);
		if (time > 0) {
			// Fixed 0.1 step, tied to the InvokeRepeating interval.
			time -= 0.1f;
			SetTime(state, time);
			if (time <= 0) {
				RemoveEffect(state);
			} else {
				float noticeTime;
				if (state == PlayerState.Invincible)	
					noticeTime = TIME_INVINCIBLE_NOTICE;
				else
					noticeTime = TIME_NOTICE;
				if (time <= noticeTime) {
					switch (state) {
						case PlayerState.Invincible:
							PlayerController.instance.PlayUndeadEnd();
							break;
						case PlayerState.Passable:
							// 如果距离通知时间小于一秒，则不通知
							if (Time.time - lastNotifyTime > 1) {
								lastNotifyTime = Time.time;
								ChangePlayer(94.0f/255.0f, 162.0f / 255.0f, 65.0f / 255.0f, 0.1f);	
								yield return new WaitForSeconds(passableShakeTime);
								time = GetTime(state);
								if (time > 0)	
									AddEffect(state);
							}
							break;
					}
					
				}
			}
		}
	}
	
	private void UpdateDarkDistance() {
		// For example, a quotient below 1.3 with a barrier speed of 30 and maxMoveSpeed 20 gives
		// 1.3 * 50 = 65.
		RenderSettings.fogEndDistance = (Mathf.Max(GameMgr.instance.GetTimeQuotiety(), 1.3f)) * (GameMgr.instance.GetBarrierSpeed() + PlayerController.instance.maxMoveSpeed);
	}
	
	private void ChangeFogState(bool state) {
		// Fog and the background plane are shown in opposite states.
		RenderSettings.fog = state;
		backgroundPlane.renderer.enabled = !state;
	}
	
	#region get set methods
	
	private void SetTime(PlayerState state, float time) {
		if (state == PlayerState.Invincible) {
			timeInvin = time;
		} else if (state == PlayerState.Passable) {
			timeInvis = time;
		} else if (state == PlayerState.Attractive) {
			timeMagnet = time;
		}
	}
	
	private float GetTime(PlayerState state) {
		// Any state without a timer, such as Darkmode, reads as 0.
		return state == PlayerState.Invincible ? timeInvin : (state == PlayerState.Passable ? timeInvis : (state == PlayerState.Attractive ? timeMagnet : 0));
	}
	
	#endregion
	
}
