/*
 * Front end for game audio: a static instance wraps a SoundPlayer on this GameObject and offers
 * one call per game event, each playing a clip at the current music or sound volume. Awake reads
 * the saved on/off flags from PlayerDataMgr and starts a repeating idle check, and Start then
 * plays menu music if music is on. Toggles flip a flag, push the new volume to SoundPlayer and
 * save both flags. Looping state sounds start only if not already playing, while coin and
 * barrier-destroy sounds are sequenced or throttled by time.
 */
using UnityEngine;

[System.Serializable]
public class GameSoundMgr : MonoBehaviour {
	[System.NonSerialized]
	public static GameSoundMgr instance;

    /// <summary>
    /// Minimum gap in seconds between barrier-destroy sounds in PlayInvinBarrier; calls within 0.2
    /// s of the last played sound stay silent.
    /// </summary>
    private float IN_PERIOD = 0.2f;

    private float lastInvisBarrierTime;
    private float lastInvinBarrierTime;
    private float lastEatSmallCoinTime;
    /// <summary>
    /// Number of the next coin clip, from 1 to 8; see PlayEatCoins.
    /// </summary>
    private int lastCoinIndex = 1;

    /// <summary>
    /// These are the volumes actually passed to SoundPlayer, and each is 0 while its channel is
    /// disabled.
    /// </summary>
    private float musicVolumn = 0.6f;
    private float soundVolumn = 1;

    //静音重现保留值
    private float remberMusicVolume = 0.6f;
    private float remberSoundVolume = 1;
    /// <summary>
    /// On/off flags, written back to PlayerDataMgr on every toggle.
    /// </summary>
    private bool musicEnable = true;
    private bool soundEnable = true;

    public AudioClip menuDown;
    public AudioClip btn;
    public AudioClip buyAndUpgrade;
    public AudioClip bgMusicMenu;
    public AudioClip bgMusicRun;
    public AudioClip countDown;
    public AudioClip eatBigCoin;
    public AudioClip highScore;
    public AudioClip eatGoods;
    public AudioClip playerJump;
    public AudioClip playerLand;
    public AudioClip stateInvin;
    public AudioClip stateInvis;
    public AudioClip stateMagnet;
    public AudioClip stateThrough;
    public AudioClip barrierDestroy;
    public AudioClip eatCoin1;
    public AudioClip eatCoin2;
    public AudioClip eatCoin3;
    public AudioClip eatCoin4;
    public AudioClip eatCoin5;
    public AudioClip eatCoin6;
    public AudioClip eatCoin7;
    public AudioClip eatCoin8;
    public AudioClip barrierDie;
    public AudioClip gridDie;
    public AudioClip sideRun;
    public AudioClip taskFinish;

    private SoundPlayer soundPlayer;


    public virtual void Awake() {
		instance = this;
        soundPlayer = new SoundPlayer(this.gameObject);
        
        // InvokeRepeating calls the method by name, starting immediately, for the life of this
        // component.
        InvokeRepeating("CheckIdleAudio", 0, 3);

        // x holds the sound flag and y the music flag; any positive value counts as enabled.
        Vector2 sound_music = PlayerDataMgr.Instance().GetSoundMusic();
        soundEnable = sound_music.x > 0;
        musicEnable = sound_music.y > 0;
        // A disabled channel starts at 0, and enabling it later restores the remembered 0.6 for
        // music or 1 for sound.
        musicVolumn = musicEnable ? remberMusicVolume : 0;
        soundVolumn = soundEnable ? remberSoundVolume : 0;
	}

    public virtual void Start()
    {
        if (musicEnable) PlayBgMusic(false);
    }

    /// <summary>
    /// Mutes both channels (true selects music, false sound) without changing the flags or the
    /// stored volumes, so ResumeAll can restore them.
    /// </summary>
    public virtual void StopAll() {
        soundPlayer.ChangeVolume(true, 0);
        soundPlayer.ChangeVolume(false, 0);
    }
    
    /// <summary>
    /// Recomputes both volumes from the flags, so a channel the player turned off stays silent
    /// after resuming.
    /// </summary>
    public virtual void ResumeAll() {
        musicVolumn = musicEnable ? remberMusicVolume : 0;
        soundPlayer.ChangeVolume(true, musicVolumn);
        soundVolumn = soundEnable ? remberSoundVolume : 0;
        soundPlayer.ChangeVolume(false, soundVolumn);
    }

    public virtual void ToggleMusic()
    {
        musicEnable = !musicEnable;
        musicVolumn = musicEnable ? remberMusicVolume : 0;
        soundPlayer.ChangeVolume(true, musicVolumn);
        // Turning music on stops the run track and starts the menu track, whatever is on screen.
        if (musicEnable) PlayBgMusic(false);
        // Both flags are saved together, sound first and music second.
        PlayerDataMgr.Instance().ChangeSoundMusic(soundEnable, musicEnable);
    }

    public virtual void ToggleSound()
    {
        soundEnable = !soundEnable;
        soundVolumn = soundEnable ? remberSoundVolume : 0;
        soundPlayer.ChangeVolume(false, soundVolumn);
        PlayerDataMgr.Instance().ChangeSoundMusic(soundEnable, musicEnable);
    }

    public virtual bool GetMusicEnable()
    {
        return musicEnable;
    }

    public virtual bool GetSoundEnable()
    {
        return soundEnable;
    }
    /// <summary>
    /// Stops the other looping track and starts the requested one only if it isn't already playing,
    /// so repeated calls don't restart it.
    /// </summary>
    public virtual void PlayBgMusic(bool isRunMusic) {
        if (isRunMusic)
        {
            soundPlayer.Stop(bgMusicMenu);
            if (!soundPlayer.IsPlaying(bgMusicRun)) soundPlayer.PlayBackgroundMusic(bgMusicRun, true, musicVolumn);
        }
        else
        {
            soundPlayer.Stop(bgMusicRun);
            if (!soundPlayer.IsPlaying(bgMusicMenu)) soundPlayer.PlayBackgroundMusic(bgMusicMenu, true, musicVolumn);
        }
    }

    public virtual void PlayEatBigCoin() {
        soundPlayer.Play(eatBigCoin, false, soundVolumn);
    }

    public virtual void PlayPlayerJump() {
        soundPlayer.Play(playerJump, false, soundVolumn);
    }

    public virtual void PlayPlayerLand() {
        soundPlayer.Play(playerLand, false, soundVolumn);
    }

    public virtual void PlayEatGoods() {
        soundPlayer.Play(eatGoods, false, soundVolumn);
    }

    public virtual void PlayCountDown()
    {
        soundPlayer.Play(countDown, false, soundVolumn);
    }

    public virtual void StopCountDown()
    {
        soundPlayer.Stop(countDown);
    }

    public virtual void PauseCountDown()
    {
        soundPlayer.Pause(countDown);
    }

    public virtual void ResumeCountDown()
    {
        soundPlayer.Resume(countDown);
    }

    public virtual void PlayHighestScore() {
        soundPlayer.Play(highScore, false, soundVolumn);
    }

	public virtual void PlayEatCoins(){
        AudioClip ac = null;
        // A gap of more than 2 s since the last coin restarts the sequence at clip 1.
        if (Time.time - lastEatSmallCoinTime > 2) {
            lastCoinIndex = 1;
        }
        switch (lastCoinIndex)
        {
            case 1: ac = eatCoin1; break;
            case 2: ac = eatCoin2; break;
            case 3: ac = eatCoin3; break;
            case 4: ac = eatCoin4; break;
            case 5: ac = eatCoin5; break;
            case 6: ac = eatCoin6; break;
            case 7: ac = eatCoin7; break;
            case 8: ac = eatCoin8; break;
        }
        soundPlayer.Play(ac, false, soundVolumn);
        // Advances cyclically: 3 % 8 + 1 = 4 and 8 % 8 + 1 = 1, so quick successive coins play
        // clips 1 through 8 and then wrap.
        lastCoinIndex = (lastCoinIndex % 8) + 1;
        lastEatSmallCoinTime = Time.time;
	}

    /// <summary>
    /// Stops only the three looping state sounds; background music and one-shot clips keep playing.
    /// </summary>
    public virtual void StopRunSound()
    {
        StopStateInvin();
        StopStateInvis();
        StopStateMagnet();
    }

    public virtual void PlayBarrierDie()
    {
        soundPlayer.Play(barrierDie, false, soundVolumn);
    }

    public virtual void PlayGridDie()
    {
        soundPlayer.Play(gridDie, false, soundVolumn);
    }

    public virtual void PlayButtonSound() {
        soundPlayer.Play(btn, false, soundVolumn);
    }

    public virtual void PlayTaskFinish() {
        soundPlayer.Play(taskFinish, false, soundVolumn);
    }

    public virtual void PlayBuyAndUpgrade() {
        soundPlayer.Play(buyAndUpgrade, false, soundVolumn);
    }

    public virtual void PlaySideRun() {
        soundPlayer.Play(sideRun, false, soundVolumn);
    }

    public virtual void StopSideRun() {
        if (soundPlayer.IsPlaying(sideRun))     soundPlayer.Stop(sideRun);
    }

	/// <summary>
	/// The IsPlaying guard stops repeated calls during a state from stacking copies of the loop.
	/// </summary>
	public virtual void PlayStateInvin(){
        if (!soundPlayer.IsPlaying(stateInvin))
            soundPlayer.Play(stateInvin, true, soundVolumn);
	}

    public virtual void PlayStateInvis() {
        if (!soundPlayer.IsPlaying(stateInvis))
            soundPlayer.Play(stateInvis, true, soundVolumn);
    }

    public virtual void PlayStateMagnet() {
        if (!soundPlayer.IsPlaying(stateMagnet))
            soundPlayer.Play(stateMagnet, true, soundVolumn);
    }

	public virtual void StopStateInvin() {
        soundPlayer.Stop(stateInvin);
	}

	public virtual void StopStateInvis(){
        soundPlayer.Stop(stateInvis);
	}

	public virtual void StopStateMagnet(){
        soundPlayer.Stop(stateMagnet);
	}

	public virtual void PlayInvisBarrier(){

	}

	public virtual void PlayInvinBarrier() {
        // Example: destroys at t = 1.00, 1.15 and 1.25 play sounds at 1.00 and 1.25 only, because
        // 0.15 is not over 0.2.
        if (Time.time - lastInvinBarrierTime > IN_PERIOD) {
            soundPlayer.Play(barrierDestroy, false, soundVolumn);
            lastInvinBarrierTime = Time.time;
        }
	}

    // 3s 检测一次
    public virtual void CheckIdleAudio() {
        // What counts as idle is decided inside SoundPlayer.
        soundPlayer.CheckIdleAudio();
    }

    /// <summary>
    /// Only the coin sequence is reset; volumes and flags are kept.
    /// </summary>
    public virtual void Reset() {
        lastCoinIndex = 1;
    }
}
