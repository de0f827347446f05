/*
 * Plays a timed splash animation with music, then loads the game scene. Awake builds every image
 * rect from its GUITexture pixel inset, scaled by screen width over 480 and centred horizontally,
 * and adds an AudioSource for the clip. Update advances a step counter about every 0.032 seconds
 * and derives the line slide, the fades, the shine pulse and the scene load from it. OnGUI draws
 * the layers from that counter and the alpha fields. Pausing freezes the counter and stops the
 * audio at its recorded time.
 */
using UnityEngine;

public class LogoShower : MonoBehaviour
{

	public GUITexture mBg;
	public GUITexture mLorraTia;
	public GUITexture mLorraTiaD1;
	public GUITexture mLorraTiaD2;
	public GUITexture mLorraTiaD3;
	public GUITexture mLorraTiaD4;
	public GUITexture mLorraTiaD5;
	public GUITexture mLorraTiaDShine;
	public GUITexture mLorraTiaShine;
	public GUITexture mGame;
	public GUITexture mGameShine;
	public GUITexture mLine;
	
	
	private Rect mBgRect;
	private Rect mLineRect;
	private Rect mDRect;
	private Rect mDShineRect;
	private Rect mLorraTiaRect;
	private Rect mLorraTiaShineRect;
	private Rect mGameRect;
	private Rect mGameShineRect;
	
	/// <summary>
	/// Screen width over 480, so a 720-wide screen gives 1.5 and every inset is enlarged by that
	/// factor.
	/// </summary>
	private float mScale;
	private float mLineStartX;
	private float mLineEndX;
	/// <summary>
	/// One eighth of the travel, so the eight moves at steps 2 through 9 land exactly on mLineEndX.
	/// </summary>
	private float mLineXEachFrameChange;
	private float mLineAlpha = 1f;
	private float mLorratiaAlpha = 0f;
	private float mGameAlpha = 0f;
	private float mLorraTiaShineAlpha = 0f;
	
	/// <summary>
	/// Zero marks "not started", and the first Update replaces it with the current time.
	/// </summary>
	private float mStartTime = 0;
	/// <summary>
	/// Animation step counter, which drives every timed effect in Update and the frame choice in
	/// OnGUI.
	/// </summary>
	private int count;

	/*
	 * 启动欢迎界面音乐
	 */
	public AudioClip mLogoMusic;
	private bool mIsLoadingNextScene = false;
	//logo audio resource
	private AudioSource mLogoAudioSource;
	private bool mIsLogoAudioPlaying = false;
	private bool mIsLogoAudioFinished = false;
	//暂停启动动画&音乐
	private bool mIsPaused = false;
	private float mLogoAudioCurrentTime;
	public void Awake ()
	{
		// Save writes the flag to storage right away rather than waiting for a later save.
		PlayerPrefs.SetInt("ExitUnityActivity", 1);
		PlayerPrefs.Save();
		
		mScale = Screen.width*1.0f/480;
		mBgRect = new Rect(0,0,Screen.width, Screen.height);
		
		// The line starts fully off-screen to the left, vertically centred on 35% of the screen
		// height.
		mLineRect = new Rect(0 - mLine.pixelInset.width*mScale, Screen.height * 0.35f - mLine.pixelInset.height * mScale / 2 ,mLine.pixelInset.width*mScale, mLine.pixelInset.height*mScale);
		
		mLineStartX = 0 - mLine.pixelInset.width*mScale;
		// Example: a 480-wide screen, scale 1 and a 200-wide line give start -200, end 140, and
		// 42.5 per step.
		mLineEndX = (Screen.width - mLine.pixelInset.width * mScale) / 2;
		mLineXEachFrameChange = (mLineEndX - mLineStartX)/ 8;
		
		mDRect = new Rect((Screen.width - mLorraTiaD1.pixelInset.width * mScale) / 2, Screen.height * 0.2f, mLorraTiaD1.pixelInset.width*mScale, mLorraTiaD1.pixelInset.height*mScale);
		// The shine rect is shifted up by half its extra height, so it stays vertically centred
		// over the base image. A shine 20 pixels taller sits 10 pixels higher.
		mDShineRect = new Rect((Screen.width - mLorraTiaDShine.pixelInset.width * mScale) / 2, Screen.height * 0.2f - (mLorraTiaDShine.pixelInset.height * mScale - mLorraTiaD1.pixelInset.height * mScale) / 2, mLorraTiaDShine.pixelInset.width*mScale, mLorraTiaDShine.pixelInset.height*mScale);
		mLorraTiaRect = new Rect((Screen.width - mLorraTia.pixelInset.width * mScale) / 2, Screen.height * 0.58f, mLorraTia.pixelInset.width*mScale, mLorraTia.pixelInset.height*mScale);
		mLorraTiaShineRect = new Rect((Screen.width - mLorraTiaShine.pixelInset.width * mScale) / 2, Screen.height * 0.58f - (mLorraTiaShine.pixelInset.height * mScale - mLorraTia.pixelInset.height * mScale) / 2, mLorraTiaShine.pixelInset.width*mScale, mLorraTiaShine.pixelInset.height*mScale);
		mGameRect = new Rect((Screen.width - mGame.pixelInset.width * mScale) / 2, Screen.height * 0.68f, mGame.pixelInset.width*mScale, mGame.pixelInset.height*mScale);
		mGameShineRect = new Rect((Screen.width - mGameShine.pixelInset.width * mScale) / 2, Screen.height * 0.68f - (mGameShine.pixelInset.height * mScale - mGame.pixelInset.height * mScale) / 2, mGameShine.pixelInset.width*mScale, mGameShine.pixelInset.height*mScale);
		
		mLogoAudioSource = (AudioSource)gameObject.AddComponent (typeof (AudioSource));
		mLogoAudioSource.clip = mLogoMusic;
		mLogoAudioSource.loop = false;
		mLogoAudioSource.volume = 1f;
		mIsLogoAudioPlaying = false;
		mIsLogoAudioFinished = false;
		
		Debug.Log ("logoshower start ");
	}

    public void OnApplicationPause()
    {
        // Only the macOS editor is excluded here. The Windows editor still runs the pause logic.
        if (Application.platform == RuntimePlatform.OSXEditor) {
            return;
        }
        
        Debug.Log(@"LogoShower, OnApplicationPause() enter");
        // Only state 0 pauses here. Nothing in this class calls ResumeLogoAnim, so resuming
        // depends on an outside caller.
        int onpauseState = PlayerPrefs.GetInt("onpause_or_onresume", 0);
        if (onpauseState == 0) {
            Debug.Log(@"OnApplicationPause() PAUSE");
            PauseLogoAnim();
        }
    }

	public void PauseLogoAnim() {
		Debug.Log ("PauseLogoAnim() enter");
		mIsPaused = true;
		PauseLogoAudio();
	}
	
	public void ResumeLogoAnim() {
		Debug.Log("ResumeLogoAnim() enter");
		mIsPaused = false;
		ResumeLogoAudio();
	}
	
	public void PauseLogoAudio() {
		// Stop resets playback, so the current time is saved first for ResumeLogoAudio to restore.
		if (mIsLogoAudioPlaying) {
			Debug.Log("pause logo audio");
			mLogoAudioCurrentTime = mLogoAudioSource.time;
			Debug.Log("mLogoAudioCurrentTime:" + mLogoAudioCurrentTime );
			mLogoAudioSource.Stop();
		}
	}
	
	public void ResumeLogoAudio() {
		// Resumes only audio that has started and that the scene switch has not marked finished.
		if (mIsLogoAudioPlaying && !mIsLogoAudioFinished) {
			Debug.Log("resume logo audio");
			mLogoAudioSource.time = mLogoAudioCurrentTime;
			mLogoAudioSource.Play();
		}
	}
	
	
	public void Update ()
	{
		// This runs before the pause check, so a start time is recorded even if the app starts
		// paused.
		if (mStartTime == 0) {
			mStartTime = Time.time;
			count = 0;
		}
		
		if (mIsPaused) {
			return;
		}
		
		// Each qualifying frame adds exactly one step, so a long pause or slow frame still
		// advances just one step. At 60 fps a step fires about every second frame, and step 125
		// comes after at least 4 seconds.
		if (Time.time - mStartTime >= 0.032f) {
			mStartTime = Time.time;
			count++;
			
			if (count == 1) {
				Debug.Log("play audio");
				mLogoAudioSource.Play();
				mIsLogoAudioPlaying = true;
			}
			
			// The line alpha drops by 0.2 per step, from 0.8 at step 9 to about 0 at step 13.
			if(count >= 9 && count <= 14) {
				mLineAlpha = 1 - (count - 8)*0.2f;
			}
			
			if(count >= 2 && count <= 9) {
				mLineRect.x = mLineRect.x + mLineXEachFrameChange;
			}
			
			// Rises by 1/29 per step from step 29 until it passes 1, taking about 30 steps.
			if(count >= 29 && mLorratiaAlpha <= 1) {
				mLorratiaAlpha += 1.0f / 29;
			}
			
			if(count >= 46 && mGameAlpha <= 1) {
				mGameAlpha += 1.0f / 17;
			}
			
			// The shine rises by 1/17 per step over steps 62 to 78, then falls by 1/9 per step
			// from step 79 until it drops below 0.
			if(count >= 62 && count <= 78) {
				if(mLorraTiaShineAlpha <= 1.0f) {
					mLorraTiaShineAlpha += 1.0f / 17;
				}
			} else if (count >= 78) {
				if (mLorraTiaShineAlpha >= 0) {
					mLorraTiaShineAlpha -= 1.0f / 9;
				}
			}
			// The count passes 125 only once, and the flag also blocks a second load.
			if(count == 125 && !mIsLoadingNextScene) {
				
				mIsLogoAudioPlaying = false;
				mIsLogoAudioFinished = true;
				
				// The editors and Android load the Android scene, and every other platform loads
				// the iOS scene.
				if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android) {
					Debug.Log("load android version");
					Application.LoadLevel("Pulley");
				} else {
					Debug.Log("load ios version");
					Application.LoadLevel("Pulley_ios");
				}
				mIsLoadingNextScene = true;
			}
		}
	}

	public void OnGUI ()
	{
		// Draw order sets stacking: background, line, frame sequence, the two faded layers, then
		// the shine layers on top.
		GUI.DrawTexture(mBgRect, mBg.texture);
		GUI.color = new Color(1,1,1,mLineAlpha);
		GUI.DrawTexture(mLineRect, mLine.texture);
		GUI.color = new Color(1,1,1,1);
		
		// Frames D1 to D4 show one per step at steps 12 to 15, and D5 stays from step 16 on.
		// Nothing is drawn here before step 12.
		if(count == 12) {
			GUI.DrawTexture(mDRect, mLorraTiaD1.texture);
		} else if(count == 13) {
			GUI.DrawTexture(mDRect, mLorraTiaD2.texture);
		} else if(count == 14) {
			GUI.DrawTexture(mDRect, mLorraTiaD3.texture);
		}else if(count == 15) {
			GUI.DrawTexture(mDRect, mLorraTiaD4.texture);
		} else if(count >= 16){
			GUI.DrawTexture(mDRect, mLorraTiaD5.texture);
		}
		
		GUI.color = new Color(1,1,1,mLorratiaAlpha);
		GUI.DrawTexture(mLorraTiaRect, mLorraTia.texture);
		GUI.color = new Color(1,1,1,1);
		GUI.color = new Color(1,1,1,mGameAlpha);
		GUI.DrawTexture(mGameRect, mGame.texture);
		GUI.color = new Color(1,1,1,1);
		// All three shine layers share one alpha, so they pulse together.
		GUI.color = new Color(1,1,1,mLorraTiaShineAlpha);
		GUI.DrawTexture(mDShineRect, mLorraTiaDShine.texture);
		GUI.DrawTexture(mLorraTiaShineRect, mLorraTiaShine.texture);
		GUI.DrawTexture(mGameShineRect, mGameShine.texture);
		GUI.color = new Color(1,1,1,1);
		
}

}
