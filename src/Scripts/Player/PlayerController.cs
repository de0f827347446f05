using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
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
    public float runDist;
    public bool hasClick;
    public float defaultFauxGravity = 20f;
    public float fauxGravity = 20f;
    public Vector3 fauxGravityPosition = new Vector3(0f, 0f, 0f);
    public float jumpUpSpeed = 10f;
    public int jumpMaxCount = 1;
    private CollisionFlags collisionFlags;
    private float jumpRepeatTime = 0.15f;
    private float lastJumpTime = -1f;
    private int curJumpCount;
    private float minInAirTime = 0.3f;
    private bool jumpingReachedApex;
    private bool isWalking;
    private bool isJumping;
    private bool isIdle;
    private bool _isGrounded;
    private GameObject lastLand;
    private bool _isDead;
    private Hashtable landOnMap = new Hashtable();
    private int jumpIndex = 1;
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
    private bool isLastRunStraightState = true;
    private float lastSideRunTime;
    private AnimationState lastAniState;
    private string lastAnimName;

    public virtual void Awake()
    {
        if (!base.animation)
            Debug.LogError("The character you would like to control doesn't have animations. Moving her might look weird.");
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
        Transform val = GameObject.Find(this.leftShoePath).transform;
        Transform val2 = GameObject.Find(this.rightShoePath).transform;
        if (val == null || val2 == null)
            Debug.LogError("shoe not found !");
        GameObject val3 = (GameObject)UnityEngine.Object.Instantiate(ResMgr.instance.GetSpark());
        val3.transform.parent = val;
        val3.transform.localPosition = Vector3.zero;
        val3.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.up);
        val3.SetActive(true);
        GameObject val4 = (GameObject)UnityEngine.Object.Instantiate(ResMgr.instance.GetSpark());
        val4.transform.parent = val2;
        val4.transform.localPosition = Vector3.zero;
        val4.transform.localRotation = Quaternion.AngleAxis(90f, Vector3.up);
        val4.SetActive(true);
        ParticleEmitter[] componentsInChildren = base.transform.GetComponentsInChildren<ParticleEmitter>();
        this.leftSparkEmitter = componentsInChildren[0];
        this.rightSparkEmitter = componentsInChildren[1];
        this.magnetEffect = ResMgr.instance.GetMagnetEffect();
        Transform val5 = GameObject.Find(this.magnetEffectPath).transform;
        this.magnetEffect.transform.parent = val5;
        this.magnetEffect.transform.localPosition = new Vector3(0f, -0.239f, -0.02f);
        this.magnetEffect.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.right);
        this.speedLine = ResMgr.instance.GetSpeedLine();
        this.speedLine.transform.parent = this.playerTransform;
        this.recSmallCoinEffect = ResMgr.instance.GetReceiveSmallCoinEffect();
        this.recSmallCoinEffect.transform.parent = this.playerTransform;
        this.recSmallCoinEffect.transform.localPosition = new Vector3(0f, 1f, 0f);
        this.recSmallCoinEffect.transform.localRotation = Quaternion.identity;
        this.shadow = ResMgr.instance.GetShadow();
        Transform val6 = GameObject.Find(this.shadowPath).transform;
        this.shadow.transform.parent = val6;
        this.shadow.transform.localPosition = new Vector3(0f, -0.2f, 0f);
        this.shadow.transform.localRotation = Quaternion.identity;
        this.shadow.transform.localScale = new Vector3(1f, 1.5f, 1f);
        Transform val7 = GameObject.Find(this.leftWingPath).transform;
        val7.gameObject.AddComponent(typeof(WingUVEffect));
        Transform val8 = GameObject.Find(this.rightWingPath).transform;
        val8.gameObject.AddComponent(typeof(WingUVEffect));
        Transform val9 = GameObject.Find(this.leftWingPath1).transform;
        val9.gameObject.AddComponent(typeof(WingUVEffect));
        Transform val10 = GameObject.Find(this.rightWingPath1).transform;
        val10.gameObject.AddComponent(typeof(WingUVEffect));
        this.Reset();
    }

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
        PlayerController _this = this;
        if (GameMgr.instance.gameState != GameState.Running || this._isDead)
            return;
        float num = ((!PlayerStateMgr.Instance().IsInvincible()) ? GameMgr.instance.GetBarrierSpeed() : PlayerStateMgr.Instance().GetInvincibleSpeedAdd());
        this.verMoveSpeed = this.maxMoveSpeed + num;
        if (GameMgr.instance.isTest && GameMgr.instance.testPlayerSpeed != -1)
            this.verMoveSpeed = GameMgr.instance.testPlayerSpeed;
        Vector3 position = playerTransform.position;
        Vector3 normalized = new Vector3(0f, position.y, position.z).normalized;
        this.UpdateLandState();
        this.ApplyJumping();
        Vector3 zero = Vector3.zero;
        Vector3 vector = default(Vector3);
        float num2 = default(float);
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            vector = Input.GetAxisRaw("Horizontal") * this.horMoveSpeed * this.playerTransform.right.normalized;
            num2 = 0.05f;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            float num3 = -Input.acceleration.x;
            if (num3 < -0.6f)
                num3 = -0.6f;
            else if (num3 > 0.6f)
                num3 = 0.6f;
            float num4 = num3 * 3.3333f;
            vector = -num4 * this.horMoveSpeed * this.playerTransform.right.normalized;
            num2 = 0.4f * this.horMoveSpeed;
        }
        if (this.playerTransform.position.x >= this.maxWidth && vector.x > 0f)
        {
            vector = new Vector3(this.maxWidth - this.playerTransform.position.x, 0f, 0f);
        }
        else if (this.playerTransform.position.x <= -this.maxWidth && vector.x < 0f)
        {
            vector = new Vector3(-this.maxWidth - this.playerTransform.position.x, 0f, 0f);
        }
        Vector3 vector2 = this.verMoveSpeed * this.playerTransform.forward.normalized;
        zero += vector + vector2;
        Vector3 vector3 = this.playerTransform.position + zero * Time.deltaTime;
        if (vector3.magnitude > TerrainController.JUMP_RADIUS)
        {
            float num5 = TerrainController.JUMP_RADIUS / vector3.magnitude;
            vector3.y *= num5;
            vector3.z *= num5;
            this.playerTransform.position = vector3;
        }
        else
        {
            this.playerTransform.position = vector3;
        }
        if (this._isGrounded && !this.isJumping && !PlayerStateMgr.Instance().IsInvincibleInMain() && GameMgr.instance.gameState == GameState.Running)
        {
            AnimationState animationState = null;
            if (zero.x > num2)
            {
                if (this.isLastRunStraightState)
                    _this.OpenSparkForSeconds(0.35f);
                this.animation[this.ANI_RUN_RIGHT].wrapMode = WrapMode.ClampForever;
                this.PlayAni(this.ANI_RUN_RIGHT);
                this.isLastRunStraightState = false;
                animationState = this.animation[this.ANI_RUN_RIGHT];
            }
            else if (zero.x < -num2)
            {
                if (this.isLastRunStraightState)
                    _this.OpenSparkForSeconds(0.35f);
                this.animation[this.ANI_RUN_LEFT].wrapMode = WrapMode.ClampForever;
                this.PlayAni(this.ANI_RUN_LEFT);
                this.isLastRunStraightState = false;
                animationState = this.animation[this.ANI_RUN_LEFT];
            }
            else
            {
                this.PlayAni(this.ANI_RUN);
                this.isLastRunStraightState = true;
                if (!this.IsInvoking("CloseSparkState"))
                    _this.ChangeSparkState(false);
            }
            if (!PlayerStateMgr.Instance().IsInvincible() && !PlayerStateMgr.Instance().IsInvincible())
            {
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
        this.playerTransform.forward = new Vector3(0f, -position.z, position.y);
        this.playerTransform.up = normalized;
        if (_this.IsCoinEffectActive() && Time.time - this.lastSmallCoinTime > this.SMALL_COIN_PERIOD_TIME)
            _this.ChangeSmallCoinEffect(false);
        this.runDist += Time.deltaTime * this.verMoveSpeed;
    }

    public virtual void FixedUpdate()
    {
        PlayerController _this = this;
        if ((GameMgr.instance != null && GameMgr.instance.gameState != GameState.Running) && !this._isDead)
            return;
        if (Vector3.Distance(Vector3.zero, this.playerTransform.position) <= TerrainController.RADIUS / 2f)
        {
            base.rigidbody.velocity = Vector3.zero;
        }
        else
        {
            Vector3 normalized = this.fauxGravityPosition - this.playerTransform.position;
            normalized.x = 0;
            normalized.Normalize();
            if (PlayerStateMgr.Instance() == null)
                return;
            float num = ((!PlayerStateMgr.Instance().GetIsBoost()) ? this.fauxGravity : (this.fauxGravity * 10f));
            Vector3 vector = normalized * num * base.rigidbody.mass;
            base.rigidbody.AddForce(vector);
            Vector3 velocity = base.rigidbody.velocity;
            velocity.x = 0f;
            base.rigidbody.velocity = velocity;
            _this.UpdatePlayerCollider();
        }
    }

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

    public virtual void Die(bool isBarrier)
    {
        PlayerController _this = this;
        string text = ((!isBarrier) ? this.ANI_FALL : this.ANI_DIE_BARRIER);
        this.animation[text].wrapMode = WrapMode.ClampForever;
        this.PlayAni(text);
        _this.ChangeSparkState(false);
        this.ChangeMagnetState(false);
        _this.ChangeSmallCoinEffect(false);
        this.shadow.SetActiveRecursively(false);
        this._isDead = true;
    }

    public virtual void OnGUI()
    {
        if (!GameMgr.instance.oepnDebugGUI)
            return;
        GUI.Label(new Rect(200f, 0f, 100f, 20f), RuntimeServices.op_Addition("speed: ", (object)(Mathf.Round(this.verMoveSpeed * 10f) / 10f)));
    }

    public virtual void LandOn(GameObject gameObject)
    {
        PlayerController _this = this;
        if (Time.time - this.lastJumpTime < this.minInAirTime)
            return;
        this.landOnMap.Clear();
        if (this.curJumpCount > 0)
            _this.OpenSparkForSeconds(0.35f);
        this.landOnMap[gameObject] = "1";
        this.curJumpCount = 0;
    }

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
        PlayerController _this = this;
        if (this.lastJumpTime + this.jumpRepeatTime > Time.time || this.curJumpCount >= this.jumpMaxCount)
            return;
        if (GameMgr.instance.openSpaceJump && Input.GetKeyDown(KeyCode.Space))
            this.hasClick = true;
        if (this.hasClick)
        {
            Vector3 velocity = this.playerTransform.up.normalized * this.jumpUpSpeed;
            base.rigidbody.velocity = velocity;
            if (!PlayerStateMgr.Instance().IsInvincibleInMain())
            {
                this.jumpIndex = (int)(UnityEngine.Random.value * 100f % 4f + 1f);
                this.PlayJump(this.jumpIndex);
            }
            _this.ChangeShadowWhenJump();
            if (!PlayerStateMgr.Instance().IsInvincible())
            {
                GameSoundMgr.instance.PlayPlayerJump();
                base.Invoke("PlayLandSound", 1f);
            }
            this.isJumping = true;
            this.lastJumpTime = Time.time;
            this.jumpingReachedApex = false;
            this.landOnMap.Clear();
            this.curJumpCount++;
            this.hasClick = false;
        }
    }

    public virtual bool IsUp()
    {
        bool result = true;
        float num = Vector3.Dot(base.rigidbody.velocity, this.playerTransform.up);
        if (num < -0.9f)
            result = false;
        return result;
    }

    public virtual void PlayAni(string tag)
    {
        if ((bool)base.animation)
        {
            this.lastAnimName = tag;
            base.animation.CrossFade(tag, 0.2f);
        }
    }

    public virtual void PlayAniQueue(string tag, QueueMode mode)
    {
        if ((bool)base.animation)
            base.animation.PlayQueued(tag, mode);
    }

    public virtual void PlayJump(int jumpIndex)
    {
        string text = this.ANI_JUMPX.Replace("x", jumpIndex.ToString());
        this.animation[text].wrapMode = WrapMode.ClampForever;
        this.PlayAni(text);
    }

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
        if (this.wingState)
        {
            this.ChangeWingState(false);
            this.PlayAni(this.ANI_UNDEAD_END);
            this.PlayAniQueue(this.ANI_RUN, QueueMode.CompleteOthers);
        }
        this.ChangeSpeedLineState(false);
    }

    public virtual void ChangeWingState(bool visible)
    {
        GameObject gameObject = base.gameObject.transform.Find("wing_L").gameObject;
        GameObject gameObject2 = base.gameObject.transform.Find("wing_R").gameObject;
        gameObject.SetActiveRecursively(visible);
        gameObject2.SetActiveRecursively(visible);
        this.wingState = visible;
    }

    public virtual void ChangeSpeedLineState(bool state)
    {
        bool flag = true;
        this.speedLine.SetActiveRecursively(state);
        if (state == flag && this.speedLine.animation != null)
        {
            this.speedLine.animation["all"].wrapMode = WrapMode.Loop;
            this.speedLine.animation.Play("all");
        }
    }

    public virtual void RecSmallCoin()
    {
        PlayerController _this = this;
        this.lastSmallCoinTime = Time.time;
        _this.ChangeSmallCoinEffect(true);
    }

    public virtual void Reset()
    {
        PlayerController _this = this;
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
        CameraController component = GetComponent<CameraController>();
        component.Reset();
        this.PlayAni(this.ANI_RUN_WAIT);
        this.ChangeWingState(false);
        this.ChangeMagnetState(false);
        this.ChangeSpeedLineState(false);
        _this.ChangeSparkState(false);
        _this.ChangeSmallCoinEffect(false);
        this.shadow.SetActiveRecursively(true);
        this.magnetEffect.SetActiveRecursively(false);
        this.isLastRunStraightState = true;
        this.runDist = 0f;
        this.hasClick = false;
        _this.UpdatePlayerCollider();
    }

    public virtual void CloseSparkState()
    {
        PlayerController _this = this;
        _this.ChangeSparkState(false);
    }

    public virtual void ChangeMagnetState(bool state)
    {
        if (this._isDead)
            return;
        this.magnetEffect.SetActiveRecursively(state);
    }

    private void ChangeSparkState(bool state)
    {
        if (state && (PlayerStateMgr.Instance().IsPassable() || PlayerStateMgr.Instance().IsInvincible()))
            return;
        this.leftSparkEmitter.emit = (this.rightSparkEmitter.emit = state);
    }

    private void ChangeSmallCoinEffect(bool state)
    {
        if (this.recSmallCoinEffect.active != state)
            this.recSmallCoinEffect.SetActiveRecursively(state);
    }

    private void ChangeShadowWhenJump()
    {
        PlayerController _this = this;
        Hashtable vars = new Hash
            {
                {"x", 0.5f},
                {"y", 0.5f},
                {"z", 0.5f},
                {"time", 0.5f},
                {"oncomplete", "ShadowIncrease"},
                {"oncompletetarget", this.gameObject}
            };
        _this.ShadowDecrease(vars);
    }

    private void ShadowDecrease(Hashtable vars)
    {
        iTween.ScaleTo(this.shadow, vars);
    }

    private void ShadowIncrease()
    {
        iTween.ScaleTo(this.shadow, new Vector3(1f, 1.5f, 1f), 1f);
    }

    private bool IsCoinEffectActive()
    {
        return this.recSmallCoinEffect.active;
    }

    private void OpenSparkForSeconds(float seconds)
    {
        PlayerController _this = this;
        _this.ChangeSparkState(true);
        this.Invoke("CloseSparkState", seconds);
    }

    private void PlayLandSound()
    {
        if (GameMgr.instance.gameState != GameState.Running || this._isDead || PlayerStateMgr.Instance().IsInvincible())
            return;
        GameSoundMgr.instance.PlayPlayerLand();
    }

    private void UpdatePlayerCollider()
    {
        float num = PlayerStateMgr.BOOST_SPEED + this.maxMoveSpeed;
        float num2 = Mathf.Max(1f, this.verMoveSpeed / num * 3.5f);
        Vector3 size = this.playerCollider.size;
        size.z = num2;
        this.playerCollider.size = size;
        Vector3 center = this.playerCollider.center;
        center.z = num2 / 2f;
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
