/*
 * Runs the player around a circular track in the y-z plane, with x as the sideways lane clamped to
 * ±maxWidth. Update sets forward speed, reads keyboard or tilt steering, moves and re-aims the
 * body along the circle, and picks run or side-run animations. FixedUpdate pulls the rigidbody
 * toward fauxGravityPosition. Landing is tracked through LandOn/LandOff filling landOnMap, which
 * UpdateLandState reads each frame before ApplyJumping consumes the hasClick flag set by
 * ClickJump. Awake must run before Start, which attaches effects from ResMgr and ends in Reset;
 * Reset needs those effects to exist.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest awakened controller, so other scripts reach the player through
    /// it.
    /// </summary>
    [NonSerialized]
    public static PlayerController instance;
    public Transform playerTransform;
    public BoxCollider playerCollider;
    public string ANI_RUN = "run";
    public string ANI_RUN_WAIT = "run_wait";
    public string ANI_RUN_START = "run_start";
    public string ANI_RUN_LEFT = "run_left";
    public string ANI_RUN_RIGHT = "run_right";
    public string ANI_BRUN_LEFT = "brun_left";
    public string ANI_BRUN_RIGHT = "brun_right";
    public string ANI_UNDEAD_START = "undead_start";
    public string ANI_UNDEAD_LOOP = "undead_loop";
    public string ANI_UNDEAD_END = "undead_end";
    public string ANI_JUMPX = "jumpx";
    public string ANI_JUMP1 = "jump1";
    public string ANI_JUMP2 = "jump2";
    public string ANI_JUMP3 = "jump3";
    public string ANI_JUMP4 = "jump4";
    public string ANI_DIE_BARRIER = "die";
    public string ANI_FALL = "fall";
    public string ANI_SLIDE = "slide";
    public float maxWidth = 2.3f;
    public float maxMoveSpeed = 12f;
    public float verMoveSpeed;
    public float horMoveSpeed = 5f;
    /// <summary>
    /// Distance run since the last Reset, summed from verMoveSpeed times frame time in Update.
    /// </summary>
    public float runDist;
    public bool hasClick;
    public float defaultFauxGravity = 20f;
    public float fauxGravity = 20f;
    public Vector3 fauxGravityPosition = new Vector3(0f, 0f, 0f);
    public float jumpUpSpeed = 10f;
    public int jumpMaxCount = 1;
    private CollisionFlags collisionFlags;
    /// <summary>
    /// Minimum seconds between two jumps; ClickJump and ApplyJumping both check it against
    /// lastJumpTime.
    /// </summary>
    private float jumpRepeatTime = 0.15f;
    private float lastJumpTime = -1f;
    private int curJumpCount;
    /// <summary>
    /// Contacts reported within this many seconds after a jump are ignored by LandOn, so the ground
    /// left at takeoff does not count as a landing.
    /// </summary>
    private float minInAirTime = 0.3f;
    private bool jumpingReachedApex;
    private bool isWalking;
    private bool isJumping;
    private bool isIdle;
    private bool _isGrounded;
    private GameObject lastLand;
    private bool _isDead;
    /// <summary>
    /// Keys are the objects currently stood on; only the key count matters, and a non-empty table
    /// means grounded.
    /// </summary>
    private Hashtable landOnMap = new Hashtable();
    private int jumpIndex = 1;
    /// <summary>
    /// Absolute scene paths searched by GameObject.Find in Start; renaming the model's bones breaks
    /// Start.
    /// </summary>
    private string leftShoePath = "/girl/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot/Bip01 L Toe0";
    private string rightShoePath = "/girl/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf/Bip01 R Foot/Bip01 R Toe0";
    private string magnetEffectPath = "/girl/Bip01/Bip01 Pelvis";
    private string shadowPath = "/girl/girl01_shoe";
    private string leftWingPath = "/girl/wing_L/Plane23";
    private string rightWingPath = "/girl/wing_R/Plane24";
    private string leftWingPath1 = "/girl/wing_L/Box05/Object22";
    private string rightWingPath1 = "/girl/wing_R/Box06/Object26";
    private ParticleEmitter leftSparkEmitter;
    private ParticleEmitter rightSparkEmitter;
    private GameObject magnetEffect;
    private GameObject speedLine;
    private GameObject recSmallCoinEffect;
    private GameObject shadow;
    private float lastSmallCoinTime;
    private float SMALL_COIN_PERIOD_TIME = 0.2f;
    private bool wingState;
    /// <summary>
    /// True while the last grounded frame ran straight, so the shoe sparks fire only on the first
    /// frame of a turn.
    /// </summary>
    private bool isLastRunStraightState = true;
    private float lastSideRunTime;
    /// <summary>
    /// Side-run animation state from the previous grounded frame, or null for straight running;
    /// used to tell a held turn from a new one.
    /// </summary>
    private AnimationState lastAniState;
    /// <summary>
    /// Name of the last clip sent through PlayAni; Pause reads it to cache the pose.
    /// </summary>
    private string lastAnimName;

    public virtual void Awake()
    {
        if (!base.animation)
            Debug.LogError("The character you would like to control doesn't have animations. Moving her might look weird.");
        // Built-in gravity is off because FixedUpdate applies its own pull toward the track
        // centre, and rotation is frozen because Update sets the orientation directly.
        base.gameObject.AddComponent("Rigidbody");
        base.rigidbody.useGravity = false;
        base.rigidbody.freezeRotation = true;
        base.rigidbody.WakeUp();
        PlayerController.instance = this;
        this.playerTransform = base.transform;
        this.playerCollider = base.collider as BoxCollider;
    }

    public virtual void Start()
    {
        Transform leftShoe = GameObject.Find(this.leftShoePath).transform;
        Transform rightShoe = GameObject.Find(this.rightShoePath).transform;
        if (leftShoe == null || rightShoe == null)
            Debug.LogError("shoe not found !");
        GameObject leftSpark = (GameObject)UnityEngine.Object.Instantiate(ResMgr.instance.GetSpark());
        leftSpark.transform.parent = leftShoe;
        leftSpark.transform.localPosition = Vector3.zero;
        leftSpark.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.up);
        leftSpark.SetActive(true);
        GameObject rightSpark = (GameObject)UnityEngine.Object.Instantiate(ResMgr.instance.GetSpark());
        rightSpark.transform.parent = rightShoe;
        rightSpark.transform.localPosition = Vector3.zero;
        rightSpark.transform.localRotation = Quaternion.AngleAxis(90f, Vector3.up);
        rightSpark.SetActive(true);
        // The first two ParticleEmitters under the player are taken as left and right sparks, so
        // no other emitter may come earlier in the child order.
        ParticleEmitter[] sparkEmitters = base.transform.GetComponentsInChildren<ParticleEmitter>();
        this.leftSparkEmitter = sparkEmitters[0];
        this.rightSparkEmitter = sparkEmitters[1];
        this.magnetEffect = ResMgr.instance.GetMagnetEffect();
        Transform pelvis = GameObject.Find(this.magnetEffectPath).transform;
        this.magnetEffect.transform.parent = pelvis;
        this.magnetEffect.transform.localPosition = new Vector3(0f, -0.239f, -0.02f);
        this.magnetEffect.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.right);
        this.speedLine = ResMgr.instance.GetSpeedLine();
        this.speedLine.transform.parent = this.playerTransform;
        this.recSmallCoinEffect = ResMgr.instance.GetReceiveSmallCoinEffect();
        this.recSmallCoinEffect.transform.parent = this.playerTransform;
        this.recSmallCoinEffect.transform.localPosition = new Vector3(0f, 1f, 0f);
        this.recSmallCoinEffect.transform.localRotation = Quaternion.identity;
        this.shadow = ResMgr.instance.GetShadow();
        Transform shoe = GameObject.Find(this.shadowPath).transform;
        this.shadow.transform.parent = shoe;
        this.shadow.transform.localPosition = new Vector3(0f, -0.2f, 0f);
        this.shadow.transform.localRotation = Quaternion.identity;
        this.shadow.transform.localScale = new Vector3(1f, 1.5f, 1f);
        Transform leftWing = GameObject.Find(this.leftWingPath).transform;
        leftWing.gameObject.AddComponent(typeof(WingUVEffect));
        Transform rightWing = GameObject.Find(this.rightWingPath).transform;
        rightWing.gameObject.AddComponent(typeof(WingUVEffect));
        Transform leftWing1 = GameObject.Find(this.leftWingPath1).transform;
        leftWing1.gameObject.AddComponent(typeof(WingUVEffect));
        Transform rightWing1 = GameObject.Find(this.rightWingPath1).transform;
        rightWing1.gameObject.AddComponent(typeof(WingUVEffect));
        // Reset uses the shadow, magnet, speed line and coin effect set up above, so it must come
        // last.
        this.Reset();
    }

    /// <summary>
    /// Only raises hasClick; the jump itself happens in ApplyJumping on the next Update, which
    /// repeats the cooldown and jump-count checks.
    /// </summary>
    public virtual void ClickJump()
    {
        if (GameMgr.instance.gameState != GameState.Running || this._isDead || PlayerStateMgr.Instance().GetIsBoost())
            return;
        if (this.lastJumpTime + this.jumpRepeatTime > Time.time || this.curJumpCount >= this.jumpMaxCount)
            return;
        this.hasClick = true;
    }

    public virtual void Update()
    {
        if (GameMgr.instance.gameState != GameState.Running || this._isDead)
            return;
        // Forward speed is the base maxMoveSpeed plus either the invincibility bonus or the
        // current barrier speed, never both.
        float speedAdd = ((!PlayerStateMgr.Instance().IsInvincible()) ? GameMgr.instance.GetBarrierSpeed() : PlayerStateMgr.Instance().GetInvincibleSpeedAdd());
        this.verMoveSpeed = this.maxMoveSpeed + speedAdd;
        // A testPlayerSpeed of -1 means no override.
        if (GameMgr.instance.isTest && GameMgr.instance.testPlayerSpeed != -1)
            this.verMoveSpeed = GameMgr.instance.testPlayerSpeed;
        Vector3 position = playerTransform.position;
        // Radial direction from the track axis (x ignored) before this frame's move; it becomes
        // the new up vector at the end.
        Vector3 up = new Vector3(0f, position.y, position.z).normalized;
        this.UpdateLandState();
        this.ApplyJumping();
        Vector3 move = Vector3.zero;
        Vector3 sideMove = Vector3.zero;
        float sideRunSpeed = 0f;
        // Keyboard steering in the editor and web player, tilt on phones; on any other platform
        // sideMove stays zero.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            sideMove = Input.GetAxisRaw("Horizontal") * this.horMoveSpeed * this.playerTransform.right.normalized;
            sideRunSpeed = 0.05f;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // Tilt is clamped to ±0.6 and scaled so full tilt gives about ±2 times horMoveSpeed,
            // e.g. acceleration.x = -0.3 gives tilt 0.3, sideRate 1.0 and a side speed of 5 toward
            // -right with the default horMoveSpeed.
            float tilt = -Input.acceleration.x;
            if (tilt < -0.6f)
                tilt = -0.6f;
            else if (tilt > 0.6f)
                tilt = 0.6f;
            float sideRate = tilt * 3.3333f;
            sideMove = -sideRate * this.horMoveSpeed * this.playerTransform.right.normalized;
            // With the default horMoveSpeed of 5 a side speed above 2 counts as side running,
            // while the keyboard threshold is only 0.05.
            sideRunSpeed = 0.4f * this.horMoveSpeed;
        }
        // At or past an edge, moving outward is replaced by the gap back to the edge, e.g. x = 2.4
        // gives -0.1; like the rest of move it is scaled by deltaTime below.
        if (this.playerTransform.position.x >= this.maxWidth && sideMove.x > 0f)
        {
            sideMove = new Vector3(this.maxWidth - this.playerTransform.position.x, 0f, 0f);
        }
        else if (this.playerTransform.position.x <= -this.maxWidth && sideMove.x < 0f)
        {
            sideMove = new Vector3(-this.maxWidth - this.playerTransform.position.x, 0f, 0f);
        }
        Vector3 forwardMove = this.verMoveSpeed * this.playerTransform.forward.normalized;
        move += sideMove + forwardMove;
        Vector3 nextPosition = this.playerTransform.position + move * Time.deltaTime;
        // Outside JUMP_RADIUS only y and z are shrunk by JUMP_RADIUS over the full length, so the
        // radial part is pulled back while the sideways x is kept.
        if (nextPosition.magnitude > TerrainController.JUMP_RADIUS)
        {
            float scale = TerrainController.JUMP_RADIUS / nextPosition.magnitude;
            nextPosition.y *= scale;
            nextPosition.z *= scale;
            this.playerTransform.position = nextPosition;
        }
        else
        {
            this.playerTransform.position = nextPosition;
        }
        // Run animations are picked from the sideways part of this frame's velocity: above
        // sideRunSpeed is right, below its negative is left, otherwise straight.
        if (this._isGrounded && !this.isJumping && !PlayerStateMgr.Instance().IsInvincibleInMain() && GameMgr.instance.gameState == GameState.Running)
        {
            AnimationState animationState = null;
            if (move.x > sideRunSpeed)
            {
                if (this.isLastRunStraightState)
                    this.OpenSparkForSeconds(0.35f);
                this.animation[this.ANI_RUN_RIGHT].wrapMode = WrapMode.ClampForever;
                this.PlayAni(this.ANI_RUN_RIGHT);
                this.isLastRunStraightState = false;
                animationState = this.animation[this.ANI_RUN_RIGHT];
            }
            else if (move.x < -sideRunSpeed)
            {
                if (this.isLastRunStraightState)
                    this.OpenSparkForSeconds(0.35f);
                this.animation[this.ANI_RUN_LEFT].wrapMode = WrapMode.ClampForever;
                this.PlayAni(this.ANI_RUN_LEFT);
                this.isLastRunStraightState = false;
                animationState = this.animation[this.ANI_RUN_LEFT];
            }
            else
            {
                this.PlayAni(this.ANI_RUN);
                this.isLastRunStraightState = true;
                // A pending CloseSparkState from OpenSparkForSeconds is left to finish, so a short
                // spark burst is not cut off by straight running.
                if (!this.IsInvoking("CloseSparkState"))
                    this.ChangeSparkState(false);
            }
            if (!PlayerStateMgr.Instance().IsInvincible())
            {
                // The side-run sound plays only while the same side animation continues, after
                // 0.32 s into the clip and at most once a second; any change of animation stops
                // it.
                if (animationState == this.lastAniState)
                {
                    if (animationState != null && animationState.enabled && animationState.time >= 0.32f && Time.time - this.lastSideRunTime > 1f)
                    {
                        GameSoundMgr.instance.PlaySideRun();
                        this.lastSideRunTime = Time.time;
                    }
                }
                else
                {
                    GameSoundMgr.instance.StopSideRun();
                }
            }
            this.lastAniState = animationState;
        }
        position = this.playerTransform.position;
        // Forward becomes the tangent (0, -z, y) of the circle at the new position, e.g. at (0, 5,
        // 0) it points along +z, so the next frame keeps running around the track.
        this.playerTransform.forward = new Vector3(0f, -position.z, position.y);
        this.playerTransform.up = up;
        // RecSmallCoin stamps lastSmallCoinTime, so the coin effect turns off 0.2 s after the most
        // recent coin.
        if (this.IsCoinEffectActive() && Time.time - this.lastSmallCoinTime > this.SMALL_COIN_PERIOD_TIME)
            this.ChangeSmallCoinEffect(false);
        this.runDist += Time.deltaTime * this.verMoveSpeed;
    }

    public virtual void FixedUpdate()
    {
        if ((GameMgr.instance != null && GameMgr.instance.gameState != GameState.Running) && !this._isDead)
            return;
        // Within half the terrain radius of the origin the body is stopped instead of being
        // pulled.
        if (Vector3.Distance(Vector3.zero, this.playerTransform.position) <= TerrainController.RADIUS / 2f)
        {
            base.rigidbody.velocity = Vector3.zero;
        }
        else
        {
            // Zeroing x makes the pull point straight at the track axis in the y-z plane, so it
            // never drags the player sideways.
            Vector3 down = this.fauxGravityPosition - this.playerTransform.position;
            down.x = 0;
            down.Normalize();
            if (PlayerStateMgr.Instance() == null)
                return;
            // During a boost the pull is ten times stronger; multiplying by mass gives the same
            // acceleration whatever the rigidbody's mass.
            float gravity = ((!PlayerStateMgr.Instance().GetIsBoost()) ? this.fauxGravity : (this.fauxGravity * 10f));
            Vector3 force = down * gravity * base.rigidbody.mass;
            base.rigidbody.AddForce(force);
            // Sideways velocity is wiped each physics step, so x moves come only from Update's
            // steering.
            Vector3 velocity = base.rigidbody.velocity;
            velocity.x = 0f;
            base.rigidbody.velocity = velocity;
            this.UpdatePlayerCollider();
        }
    }

    /// <summary>
    /// Coroutine: outside wing mode the current clip and its normalized time are cached, the resume
    /// clip is played at the cached time, and after one short wait the rigidbody is switched off;
    /// Resume reverses this.
    /// </summary>
    public virtual IEnumerator Pause()
    {
        if (!this.wingState)
        {
            PlayerAnimationCtl.instance.CachePlayerAnim(this.lastAnimName, this.animation[this.lastAnimName].normalizedTime);
            this.PlayAni(PlayerAnimationCtl.instance.GetResumePlayerAnimTag());
            this.animation[PlayerAnimationCtl.instance.GetResumePlayerAnimTag()].normalizedTime = PlayerAnimationCtl.instance.GetResumePlayerAnimTime();
            yield return new WaitForSeconds(0.001f);
        }
        this.rigidbody.active = false;
    }

    public virtual void Resume()
    {
        this.rigidbody.active = true;
        if (this.wingState)
            this.animation.Play(this.ANI_UNDEAD_LOOP);
        else
        {
            this.PlayAni(PlayerAnimationCtl.instance.GetResumePlayerAnimTag());
            this.animation[PlayerAnimationCtl.instance.GetResumePlayerAnimTag()].normalizedTime = PlayerAnimationCtl.instance.GetResumePlayerAnimTime();
        }
    }

    /// <summary>
    /// ClampForever holds the last death frame. Effects are switched off before _isDead is set
    /// because ChangeMagnetState does nothing once dead.
    /// </summary>
    public virtual void Die(bool isBarrier)
    {
        string aniName = ((!isBarrier) ? this.ANI_FALL : this.ANI_DIE_BARRIER);
        this.animation[aniName].wrapMode = WrapMode.ClampForever;
        this.PlayAni(aniName);
        this.ChangeSparkState(false);
        this.ChangeMagnetState(false);
        this.ChangeSmallCoinEffect(false);
        this.shadow.SetActiveRecursively(false);
        this._isDead = true;
    }

    public virtual void OnGUI()
    {
        if (!GameMgr.instance.oepnDebugGUI)
            return;
        // Rounds the speed to one decimal, e.g. 12.34 becomes 123.4, then 123, then 12.3.
        GUI.Label(new Rect(200f, 0f, 100f, 20f), "speed: " + Mathf.Round(this.verMoveSpeed * 10f) / 10f);
    }

    /// <summary>
    /// Called when a contact starts. Earlier contacts are dropped so only the latest landing object
    /// is tracked, the jump count is reset, and a landing after a jump fires a short spark.
    /// </summary>
    public virtual void LandOn(GameObject gameObject)
    {
        if (Time.time - this.lastJumpTime < this.minInAirTime)
            return;
        this.landOnMap.Clear();
        if (this.curJumpCount > 0)
            this.OpenSparkForSeconds(0.35f);
        this.landOnMap[gameObject] = "1";
        this.curJumpCount = 0;
    }

    /// <summary>
    /// Runs at the start of Update; grounded means landOnMap still holds at least one object, and
    /// landing also ends the jumping state.
    /// </summary>
    public virtual void UpdateLandState()
    {
        if (this.landOnMap.Count > 0)
        {
            this._isGrounded = true;
            this.isJumping = false;
        }
        else
        {
            this._isGrounded = false;
        }
    }

    public virtual void LandOff(GameObject gameObject)
    {
        this.landOnMap.Remove(gameObject);
    }

    public virtual float GetTimeInAir()
    {
        return 1f;
    }

    public virtual void ApplyJumping()
    {
        // Same cooldown and jump-count limits as ClickJump; with jumpMaxCount of 1 a second jump
        // waits until LandOn resets curJumpCount.
        if (this.lastJumpTime + this.jumpRepeatTime > Time.time || this.curJumpCount >= this.jumpMaxCount)
            return;
        // Space bar can trigger a jump when openSpaceJump is on, alongside ClickJump.
        if (GameMgr.instance.openSpaceJump && Input.GetKeyDown(KeyCode.Space))
            this.hasClick = true;
        if (this.hasClick)
        {
            // Velocity is replaced, not added to, so a jump launches at jumpUpSpeed along the
            // current up whatever the fall speed was.
            Vector3 velocity = this.playerTransform.up.normalized * this.jumpUpSpeed;
            base.rigidbody.velocity = velocity;
            if (!PlayerStateMgr.Instance().IsInvincibleInMain())
            {
                // Picks a clip number from 1 to 4: value times 100 modulo 4 lies in [0, 4), plus 1
                // and truncated, e.g. 0.37 gives 37 % 4 = 1, then 2.
                this.jumpIndex = (int)(UnityEngine.Random.value * 100f % 4f + 1f);
                this.PlayJump(this.jumpIndex);
            }
            this.ChangeShadowWhenJump();
            if (!PlayerStateMgr.Instance().IsInvincible())
            {
                GameSoundMgr.instance.PlayPlayerJump();
                // Landing sound is scheduled one second after takeoff; PlayLandSound checks the
                // state again when it fires.
                base.Invoke("PlayLandSound", 1f);
            }
            this.isJumping = true;
            this.lastJumpTime = Time.time;
            this.jumpingReachedApex = false;
            // Contacts are cleared at takeoff so UpdateLandState reports airborne until LandOn
            // accepts a new landing.
            this.landOnMap.Clear();
            this.curJumpCount++;
            this.hasClick = false;
        }
    }

    /// <summary>
    /// Treats the player as rising unless velocity along up is below -0.9, so slow downward drift
    /// still counts as up.
    /// </summary>
    public virtual bool IsUp()
    {
        bool result = true;
        float upSpeed = Vector3.Dot(base.rigidbody.velocity, this.playerTransform.up);
        if (upSpeed < -0.9f)
            result = false;
        return result;
    }

    public virtual void PlayAni(string tag)
    {
        if (base.animation)
        {
            this.lastAnimName = tag;
            // Blends into the clip over 0.2 s instead of cutting.
            base.animation.CrossFade(tag, 0.2f);
        }
    }

    public virtual void PlayAniQueue(string tag, QueueMode mode)
    {
        if (base.animation)
            base.animation.PlayQueued(tag, mode);
    }

    public virtual void PlayJump(int jumpIndex)
    {
        // Every "x" in ANI_JUMPX is replaced, so "jumpx" with index 2 becomes "jump2".
        string aniName = this.ANI_JUMPX.Replace("x", jumpIndex.ToString());
        this.animation[aniName].wrapMode = WrapMode.ClampForever;
        this.PlayAni(aniName);
    }

    /// <summary>
    /// Start clip plays at once and the loop clip is queued to begin when it finishes.
    /// </summary>
    public virtual void PlayUndeadStart()
    {
        this.ChangeWingState(true);
        this.CloseSparkState();
        this.ChangeSpeedLineState(true);
        this.PlayAniQueue(this.ANI_UNDEAD_START, QueueMode.PlayNow);
        this.PlayAniQueue(this.ANI_UNDEAD_LOOP, QueueMode.CompleteOthers);
    }

    public virtual void PlayUndeadEnd()
    {
        // End clip and the return to running play only if wings were showing; the speed lines are
        // always turned off.
        if (this.wingState)
        {
            this.ChangeWingState(false);
            this.PlayAni(this.ANI_UNDEAD_END);
            this.PlayAniQueue(this.ANI_RUN, QueueMode.CompleteOthers);
        }
        this.ChangeSpeedLineState(false);
    }

    /// <summary>
    /// Wing children are found by name directly under the player object; wingState records the
    /// choice for Pause and Resume.
    /// </summary>
    public virtual void ChangeWingState(bool visible)
    {
        GameObject leftWing = base.gameObject.transform.Find("wing_L").gameObject;
        GameObject rightWing = base.gameObject.transform.Find("wing_R").gameObject;
        leftWing.SetActiveRecursively(visible);
        rightWing.SetActiveRecursively(visible);
        this.wingState = visible;
    }

    public virtual void ChangeSpeedLineState(bool state)
    {
        this.speedLine.SetActiveRecursively(state);
        if (state && this.speedLine.animation != null)
        {
            this.speedLine.animation["all"].wrapMode = WrapMode.Loop;
            this.speedLine.animation.Play("all");
        }
    }

    public virtual void RecSmallCoin()
    {
        this.lastSmallCoinTime = Time.time;
        this.ChangeSmallCoinEffect(true);
    }

    /// <summary>
    /// Puts the player just above the terrain radius on +y, clears motion, jump and landing state,
    /// resets the camera on the same object and restores the waiting pose with all effects off
    /// except the shadow.
    /// </summary>
    public virtual void Reset()
    {
        this.playerTransform.position = new Vector3(0f, TerrainController.RADIUS + 0.1f, 0f);
        this.playerTransform.up = this.playerTransform.position;
        base.rigidbody.velocity = Vector3.zero;
        this.isJumping = false;
        this._isDead = false;
        this.lastJumpTime = -1f;
        base.rigidbody.active = true;
        this.curJumpCount = 0;
        this.verMoveSpeed = this.maxMoveSpeed;
        this.landOnMap.Clear();
        CameraController cameraController = GetComponent<CameraController>();
        cameraController.Reset();
        this.PlayAni(this.ANI_RUN_WAIT);
        this.ChangeWingState(false);
        this.ChangeMagnetState(false);
        this.ChangeSpeedLineState(false);
        this.ChangeSparkState(false);
        this.ChangeSmallCoinEffect(false);
        this.shadow.SetActiveRecursively(true);
        this.magnetEffect.SetActiveRecursively(false);
        this.isLastRunStraightState = true;
        this.runDist = 0f;
        this.hasClick = false;
        this.UpdatePlayerCollider();
    }

    public virtual void CloseSparkState()
    {
        this.ChangeSparkState(false);
    }

    public virtual void ChangeMagnetState(bool state)
    {
        if (this._isDead)
            return;
        this.magnetEffect.SetActiveRecursively(state);
    }

    private void ChangeSparkState(bool state)
    {
        // Turning sparks on is skipped while passable or invincible; turning them off always
        // applies.
        if (state && (PlayerStateMgr.Instance().IsPassable() || PlayerStateMgr.Instance().IsInvincible()))
            return;
        this.leftSparkEmitter.emit = (this.rightSparkEmitter.emit = state);
    }

    private void ChangeSmallCoinEffect(bool state)
    {
        // SetActiveRecursively runs only on a real change, since this is called every frame the
        // effect is on.
        if (this.recSmallCoinEffect.active != state)
            this.recSmallCoinEffect.SetActiveRecursively(state);
    }

    /// <summary>
    /// Shrinks the shadow to half over 0.5 s, then iTween calls ShadowIncrease on this object to
    /// grow it back.
    /// </summary>
    private void ChangeShadowWhenJump()
    {
        Hashtable vars = new Hash
            {
                {"x", 0.5f},
                {"y", 0.5f},
                {"z", 0.5f},
                {"time", 0.5f},
                {"oncomplete", "ShadowIncrease"},
                {"oncompletetarget", this.gameObject}
            };
        this.ShadowDecrease(vars);
    }

    private void ShadowDecrease(Hashtable vars)
    {
        iTween.ScaleTo(this.shadow, vars);
    }

    private void ShadowIncrease()
    {
        // Restores the scale set in Start over one second.
        iTween.ScaleTo(this.shadow, new Vector3(1f, 1.5f, 1f), 1f);
    }

    private bool IsCoinEffectActive()
    {
        return this.recSmallCoinEffect.active;
    }

    /// <summary>
    /// Sparks turn off later through Invoke; Update checks IsInvoking on that name so a pending
    /// close is not pre-empted.
    /// </summary>
    private void OpenSparkForSeconds(float seconds)
    {
        this.ChangeSparkState(true);
        this.Invoke("CloseSparkState", seconds);
    }

    private void PlayLandSound()
    {
        if (GameMgr.instance.gameState != GameState.Running || this._isDead || PlayerStateMgr.Instance().IsInvincible())
            return;
        GameSoundMgr.instance.PlayPlayerLand();
    }

    /// <summary>
    /// Stretches the box collider forward with speed: length is speed over (BOOST_SPEED +
    /// maxMoveSpeed) times 3.5, at least 1, e.g. speed 12 with a maximum of 24 gives 1.75. Centring
    /// at half the length keeps the back face at the player's origin.
    /// </summary>
    private void UpdatePlayerCollider()
    {
        float maxSpeed = PlayerStateMgr.BOOST_SPEED + this.maxMoveSpeed;
        float length = Mathf.Max(1f, this.verMoveSpeed / maxSpeed * 3.5f);
        Vector3 size = this.playerCollider.size;
        size.z = length;
        this.playerCollider.size = size;
        Vector3 center = this.playerCollider.center;
        center.z = length / 2f;
        this.playerCollider.center = center;
    }

    private void UpdateGravity()
    {
        this.fauxGravity = this.defaultFauxGravity + 0.5f * (this.verMoveSpeed - this.maxMoveSpeed) * (this.verMoveSpeed - this.maxMoveSpeed) / TerrainController.RADIUS;
    }

    public virtual void Main()
    {
    }
}
