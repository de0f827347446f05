// The levels as the editor would have saved them: the objects with the names, tags, children and wired
// public fields that the scripts look up, with blank placeholder art and sounds. Engine scene files are
// not written; this builds the same objects in code.
using System;
using UnityEngine;

/// <summary>
/// Builds the two levels in code and registers each builder under a name. Each builder creates the
/// objects the scripts look up and assigns their public fields. Builders that take an object or
/// component fill in that instance's fields.
/// </summary>
public static class Levels
{
	/// <summary>
	/// The level names serve as keys for both EngineLoop.RegisterLevel and EngineLoop.LoadLevel;
	/// Program loads Logo by this constant.
	/// </summary>
	public const string Logo = "Logo";
	public const string Pulley = "Pulley";

	// The NGUI tree sits away from the track; a panel is on screen when its x lies across the screen's width.
	static readonly Vector3 UIRootPosition = new Vector3(5000, 0, 0);
	/// <summary>
	/// The off-screen x for sliding panels: -Hidden is used for entry from the left and +Hidden for
	/// entry from the right. The host's screen command counts a widget as shown when |x - rootX|
	/// &lt;= Screen.width / 2 + 20. So x = 600 is shown only on a screen at least 1160 wide.
	/// </summary>
	const float Hidden = 600;

	/// <summary>
	/// Must run before EngineLoop.LoadLevel is called with either name, as Program does: Register
	/// first, then LoadLevel(Logo).
	/// </summary>
	public static void Register()
	{
		EngineLoop.RegisterLevel(Logo, BuildLogo);
		EngineLoop.RegisterLevel(Pulley, BuildPulley);
	}

	/// <summary>
	/// The local position is set after parenting, so x and y are relative to the parent. With a
	/// null parent the object stays at the root and the values are world coordinates. z is always
	/// 0.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Calls the non-generic AddComponent(Type) and casts the result back to T.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	/// <summary>
	/// Creates a child object with a UILabel at (x, y) under the parent and sets its starting text.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		UILabel label = Add<UILabel>(Obj(name, parent, x, y));
		label.text = text;
		return label;
	}

	/// <summary>
	/// Creates a child object with a UISprite at (x, y) under the parent and names the atlas sprite
	/// it shows.
	/// </summary>
	static UISprite Sprite(string name, Transform parent, string sprite, float x = 0, float y = 0)
	{
		UISprite s = Add<UISprite>(Obj(name, parent, x, y));
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// Attaches a PanelMove that slides the object's x between start and end in 0.3 s using the
	/// shared TimeMng. The object is moved to the start x at once. For example, Ifo1 created at (0,
	/// 360) with start -600 ends up at (-600, 360) before the level runs.
	/// </summary>
	static PanelMove Panel(GameObject go, TimeMng time, float start, float end, bool disableAfterMoveback = false)
	{
		PanelMove move = Add<PanelMove>(go);
		move.mTimeMng = time;
		move.mStartPos = start;
		move.mEndPos = end;
		move.mTime = 0.3f;
		move.DisableAfterMoveback = disableAfterMoveback;
		// The y set by Obj is kept, so rows stay at their heights and only x changes.
		go.transform.localPosition = new Vector3(start, go.transform.localPosition.y, 0);
		return move;
	}

	// Fades in when played forward, out when played back.
	static void Fade(GameObject go)
	{
		// The tween runs from fully transparent to opaque white.
		TweenColor tween = Add<TweenColor>(go);
		tween.from = Color.clear;
		tween.to = Color.white;
		// The tween is left disabled so it does not play as soon as it is created; some other
		// script has to start it.
		tween.enabled = false;
	}

	/// <summary>
	/// Loads from the Resources "Sound/" folder. Resources.Load gives null when nothing matches the
	/// path, so a missing clip leaves the field empty.
	/// </summary>
	static AudioClip Clip(string name) { return (AudioClip)Resources.Load("Sound/" + name, typeof(AudioClip)); }
	static Texture2D Tex(string name) { return (Texture2D)Resources.Load("Logo/" + name, typeof(Texture2D)); }

	/// <summary>
	/// The logo level is one LogoShower object. Each image is a GUITexture child named after its
	/// texture and wired into a LogoShower field, and the logo music is wired the same way.
	/// </summary>
	static void BuildLogo()
	{
		GameObject go = new GameObject("LogoShower");
		LogoShower logo = Add<LogoShower>(go);
		// The inset is centred on the child's position: for "bg" with w = 480 and h = 800 it is
		// Rect(-240, -400, 480, 800).
		Func<string, float, float, GUITexture> gui = (name, w, h) =>
		{
			GUITexture t = Add<GUITexture>(Obj(name, go.transform));
			t.texture = Tex(name);
			t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
			return t;
		};
		logo.mBg = gui("bg", 480, 800);
		logo.mLorraTia = gui("lorratia", 300, 60);
		logo.mLorraTiaD1 = gui("lorratia_d1", 120, 120);
		logo.mLorraTiaD2 = gui("lorratia_d2", 120, 120);
		logo.mLorraTiaD3 = gui("lorratia_d3", 120, 120);
		logo.mLorraTiaD4 = gui("lorratia_d4", 120, 120);
		logo.mLorraTiaD5 = gui("lorratia_d5", 120, 120);
		logo.mLorraTiaDShine = gui("lorratia_d_shine", 160, 160);
		logo.mLorraTiaShine = gui("lorratia_shine", 340, 100);
		logo.mGame = gui("game", 200, 40);
		logo.mGameShine = gui("game_shine", 240, 80);
		logo.mLine = gui("line", 480, 8);
		logo.mLogoMusic = Clip("logo");
	}

	/// <summary>
	/// Order matters here. The girl is built before the sky and terrain, whose target and player
	/// fields point at her. GameMgr and TimeMng must exist before BuildUI, which wires them into
	/// the UI scripts.
	/// </summary>
	static void BuildPulley()
	{
		GameObject gameMgrObj = new GameObject("GameMgr");
		GameMgr gameMgr = Add<GameMgr>(gameMgrObj);
		// GameMgr receives a new default GUIStyle as its guiStyle.
		gameMgr.guiStyle = new GUIStyle();

		// Each name in the list below is looked up as a public field of GameSoundMgr and given the
		// clip of the same name. GetField returns null for a name that is not a public field, and
		// the SetValue call would then throw. The list and the field names have to match exactly.
		GameSoundMgr sound = Add<GameSoundMgr>(new GameObject("GameSoundMgr"));
		foreach (string clip in new[] { "menuDown", "btn", "buyAndUpgrade", "bgMusicMenu", "bgMusicRun", "countDown", "eatBigCoin",
			"highScore", "eatGoods", "playerJump", "playerLand", "stateInvin", "stateInvis", "stateMagnet", "stateThrough",
			"barrierDestroy", "eatCoin1", "eatCoin2", "eatCoin3", "eatCoin4", "eatCoin5", "eatCoin6", "eatCoin7", "eatCoin8",
			"barrierDie", "gridDie", "sideRun", "taskFinish" })
			typeof(GameSoundMgr).GetField(clip).SetValue(sound, Clip(clip));

		Add<ResMgr>(new GameObject("ResMgr"));
		Add<PlayerStateMgr>(new GameObject("PlayerStateMgr"));
		// These three objects carry only a Transform; they exist only under these names.
		new GameObject("ResMgrCache");
		new GameObject("UnitCache");
		new GameObject("SpawnerCache");
		// This single TimeMng is handed to every PanelMove and to GamePlayCtl, so all slides share
		// one clock.
		TimeMng time = Add<TimeMng>(new GameObject("TimeMng"));

		GameObject mainCamera = new GameObject("Main Camera");
		// The "MainCamera" tag is what makes Camera.main return this camera.
		mainCamera.tag = "MainCamera";
		Add<Camera>(mainCamera);
		// The camera starts 10 units above the TerrainController.RADIUS height.
		mainCamera.transform.position = new Vector3(0, TerrainController.RADIUS + 10, 0);

		GameObject bgCamera = new GameObject("BackgroundCamera");
		// Depth -1 draws this camera before cameras at the default depth 0, so the background lies
		// under the track.
		Add<Camera>(bgCamera).depth = -1;
		// The plane is a child of the background camera, so it moves with that camera.
		GameObject bgPlane = Obj("BackgroundPlane", bgCamera.transform, 0, 0);
		Add<MeshRenderer>(bgPlane);
		Add<CameraBackgroundController>(bgPlane);

		GameObject girl = BuildGirl();

		GameObject sky = new GameObject("Sky");
		Add<MeshRenderer>(sky);
		Add<SkyController>(sky).target = girl;

		GameObject terrain = new GameObject("SphereTerrain");
		Add<SphereTerrain>(terrain).player = girl;
		// A trigger sphere under the terrain object carries DeathKiss. It reports overlaps through
		// trigger messages rather than blocking movement.
		GameObject death = Obj("DeathSphere", terrain.transform);
		Add<SphereCollider>(death).isTrigger = true;
		Add<DeathKiss>(death);

		BuildUI(gameMgr, time);
	}

	/// <summary>
	/// Builds the player on the player layer with the "Player" tag. She has collider, controller,
	/// camera, animation and anti-tunnelling scripts, a Bip01 bone tree, body mesh renderers and
	/// wing renderers.
	/// </summary>
	static GameObject BuildGirl()
	{
		GameObject girl = new GameObject("girl");
		girl.layer = DataConstant.LAYER_PLAYER;
		girl.tag = "Player";
		Add<Animation>(girl);
		BoxCollider box = Add<BoxCollider>(girl);
		// The centre at y 0.8 with height 1.6 makes the box span y 0 to 1.6, from the feet up.
		// Likewise z spans 0 to 1.
		box.size = new Vector3(0.6f, 1.6f, 1f);
		box.center = new Vector3(0, 0.8f, 0.5f);
		Add<PlayerController>(girl);
		Add<CameraController>(girl);
		Add<PlayerAnimationCtl>(girl);
		Add<DontGoThroughThings>(girl);
		// The calls nest, so the outermost name is built last: Bip01 is created first at local y
		// 1, then Pelvis under it, then Spine under Pelvis.
		Transform spine = Obj("Bip01 Spine", Obj("Bip01 Pelvis", Obj("Bip01", girl.transform, 0, 1).transform).transform).transform;
		foreach (string side in new[] { "L", "R" })
		{
			// Thighs hang from the spine at x -0.15 for L and +0.15 for R. Each thigh gets a Calf,
			// then a Foot, then a Toe0 chain below it.
			Transform thigh = Obj("Bip01 " + side + " Thigh", spine, side == "L" ? -0.15f : 0.15f).transform;
			Obj("Bip01 " + side + " Toe0", Obj("Bip01 " + side + " Foot", Obj("Bip01 " + side + " Calf", thigh).transform).transform);
		}
		// Each part gets its own material named after the part. This lets the host's inspect
		// command tell the parts apart by material name.
		foreach (string part in new[] { "girl01_shoe", "girl01_face", "girl01_head", "girl01_leg", "gir01_sunglasses" })
			Add<SkinnedMeshRenderer>(Obj(part, girl.transform)).sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = part };
		// Each path is walked one name at a time. An existing child is reused and a missing one is
		// created. For example, "wing_L/Box05/Object22" reuses the wing_L made by "wing_L/Plane23"
		// and then creates Box05 and Object22. The renderer goes on the last object of the path.
		foreach (string wing in new[] { "wing_L/Plane23", "wing_L/Box05/Object22", "wing_R/Plane24", "wing_R/Box06/Object26" })
		{
			Transform parent = girl.transform;
			foreach (string name in wing.Split('/'))
				parent = parent.Find(name) ?? Obj(name, parent).transform;
			Add<MeshRenderer>(parent.gameObject).sharedMaterial = new Material(Shader.Find("wing_light")) { name = "wing" };
		}
		return girl;
	}

	/// <summary>
	/// All UI lives under a UIRoot placed away from the track. The scripts are attached first, then
	/// each screen group is built and wired into them. The invisibility lists are filled last, from
	/// fields those builders set.
	/// </summary>
	static void BuildUI(GameMgr gameMgr, TimeMng time)
	{
		GameObject uiRoot = new GameObject("UIRoot");
		uiRoot.transform.position = UIRootPosition;
		Transform root = uiRoot.transform;
		Camera uiCamera = Add<Camera>(Obj("UICamera", root));
		uiCamera.orthographic = true;
		// Screen.height is an int, so this is integer division. The orthographic size is half the
		// view height, so one unit equals one pixel: a screen 800 high gives a size of 400.
		uiCamera.orthographicSize = UnityEngine.Screen.height / 2;
		CalcNumWidth numWidth = Add<CalcNumWidth>(Obj("CalcNumWidth", root));
		numWidth.charNormalSize = 20;
		// Ten width entries: entry 1 is 8 and the others are 12.
		numWidth.charWidth = new[] { 12, 8, 12, 12, 12, 12, 12, 12, 12, 12 };

		GameObject uiCtlObj = Obj("GameUICtl", root);
		// The tag equals the name, as with the objects made by Tagged below.
		uiCtlObj.tag = "GameUICtl";
		GameUICtl ui = Add<GameUICtl>(uiCtlObj);
		ui.mGameMng = gameMgr;
		ui.mUICamera = uiCamera;
		InitInvisObj invis = Add<InitInvisObj>(Obj("InitInvis", root));
		ui.mInitInvis = invis;

		// Tagged sets each object's tag to its name. The tag strings are these names, not the
		// class names; for example, UIRankBoardCtl sits on "UIRankCtl" and UIFacebookCtl on
		// "UIFbCtl".
		UIStoreCtl store = Add<UIStoreCtl>(Tagged("UIStoreCtl", root));
		UIRankBoardCtl rank = Add<UIRankBoardCtl>(Tagged("UIRankCtl", root));
		UIOverBoardCtl over = Add<UIOverBoardCtl>(Tagged("UIOverBoardCtl", root));
		UIShopCtl shop = Add<UIShopCtl>(Tagged("UIShopCtl", root));
		UIFacebookCtl fb = Add<UIFacebookCtl>(Tagged("UIFbCtl", root));
		UIHelpCtl help = Add<UIHelpCtl>(Obj("UIHelpCtl", root));
		UIHighscoreCtl highscore = Add<UIHighscoreCtl>(Obj("UIHighscoreCtl", root));
		UITimeCount timeCount = Add<UITimeCount>(Obj("UITimeCount", root));
		CrystalAddShow crystal = Add<CrystalAddShow>(Obj("CrystalAddShow", root));
		kickBoxIfoShow kickBox = Add<kickBoxIfoShow>(Obj("kickBoxIfoShow", root));
		ui.mUIStoreCtl = store;
		ui.mRankBoardCtl = rank;
		ui.mOverBoardCtl = over;
		ui.mUIShopCtl = shop;
		ui.mHelpCtl = help;
		ui.mHighscoreCtl = highscore;
		ui.mUITimeCount = timeCount;
		ui.mCrystalAddShow = crystal;
		ui.mKickBoxIfoShow = kickBox;

		// cover
		GameObject cover = Obj("Cover", root);
		ui.UICover = cover;
		ui.CoverBg = Sprite("CoverBg", cover.transform, "cover_bg").gameObject;
		// The button lights sit under the root, not under the cover. Anything done to the cover
		// object alone leaves them in place.
		Transform lights = Obj("MainBtnLights", root).transform;
		// The four main buttons are stacked 100 apart, from y 150 down to -150.
		ui.PanelMainStartBtn = MainButton("MainStartBtn", cover.transform, lights, time, "Travel", 150);
		ui.PanelMainStoreBtn = MainButton("MainStoreBtn", cover.transform, lights, time, "Power Up", 50);
		ui.PanelMainRankBtn = MainButton("MainRankBtn", cover.transform, lights, time, "Stats", -50);
		ui.PanelMainMoreBtn = MainButton("MainMoreBtn", cover.transform, lights, time, "More", -150);
		// The "new" badge is a child of the More button, so it slides with that button.
		ui.UISpriteNewMore = Sprite("UISprite-newmore", ui.PanelMainMoreBtn.transform, "new_more").gameObject;
		// The parenthesised assignment on the next line stores the MusicBtnCtl in ui.MusicBtn and
		// then sets its SoundPng sprite. The sound button below is built the same way.
		GameObject mainMusic = Obj("MainMusicbtn", cover.transform);
		(ui.MusicBtn = Add<MusicBtnCtl>(mainMusic)).SoundPng = Sprite("SoundPng", mainMusic.transform, "pause_music_on");
		ui.MainMusicbtn = mainMusic.transform;
		GameObject mainSound = Obj("MainSoundbtn", cover.transform);
		(ui.SoundBtn = Add<SoundBtnCtl>(mainSound)).SoundPng = Sprite("SoundPng", mainSound.transform, "pause_sound_on");
		ui.MainSoundbtn = mainSound.transform;

		// in the round
		GameObject gameIfo = Obj("GameIfo", root);
		ui.UIGameIfo = gameIfo;
		// The two info bars at y 360 and 320 start at x -600 and slide in to x 0.
		GameObject ifo1 = Obj("Ifo1", gameIfo.transform, 0, 360);
		ui.UIGameIfo1 = Panel(ifo1, time, -Hidden, 0);
		ui.UIScoreNum = Label("UILabel-score", ifo1.transform, "0", -100);
		ui.UIDistanceNum = Label("UILabel-distance", ifo1.transform, "0m", 100);
		GameObject ifo2 = Obj("Ifo2", gameIfo.transform, 0, 320);
		ui.UIGameIfo2 = Panel(ifo2, time, -Hidden, 0);
		crystal.mCrystalObj = Label("UILabel-crystal", ifo2.transform, "0", -100).gameObject;
		crystal.mCalcNumWidth = numWidth;
		// This panel slides only between x -60 and -10 inside Ifo2. It does not go off screen; its
		// two children fade instead.
		GameObject endScore = Obj("EndScoreShow", ifo2.transform);
		Panel(endScore, time, -60, -10);
		Fade(Label("num", endScore.transform, "0").gameObject);
		Fade(Sprite("UISprite", endScore.transform, "crystal_plus").gameObject);
		crystal.mEndScoreShow = endScore;
		kickBox.mKickBoxObj = Label("UILabel-kickbox", ifo2.transform, "0", 100).gameObject;
		// Unlike EndScoreShow, the kick score has no PanelMove or fade; it sits fixed at (100,
		// -40).
		GameObject kickScore = Obj("KickScoreShow", ifo2.transform, 100, -40);
		Label("num", kickScore.transform, "0");
		kickBox.mEndScoreShow = kickScore;
		Add<ClickjumpBtnFunc>(Sprite("JumpBtn", gameIfo.transform, "btn_jump", 150, -330).gameObject);

		// The three tool icons are stacked 70 apart at local y 0, 70 and 140. Objects GameTool1 to
		// GameTool3 show sprites gameshop_Gicon_0 to gameshop_Gicon_2, so the index i is shared
		// while the names count from 1.
		GameObject tools = Obj("GameTools", gameIfo.transform, -150, -330);
		ui.UIGameTools = tools;
		ui.UIGameTool = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject tool = Sprite("GameTool" + (i + 1), tools.transform, "gameshop_Gicon_" + i, 0, i * 70).gameObject;
			Add<GoodsIngameBtnFunc>(tool).mGameUICtl = ui;
			ui.UIGameTool[i] = tool;
		}

		// Three task rows, ItemS1 to ItemS3, are placed under a UIGrid with cells 50 high. The
		// panel holding them slides in from the left.
		GameObject taskStart = Obj("TaskWhenGameStart", gameIfo.transform, 0, 150);
		ui.UITaskWhenGameStart = Panel(taskStart, time, -Hidden, 0);
		GameObject taskStartGrid = Obj("TaskGrid", taskStart.transform);
		Add<UIGrid>(taskStartGrid).cellHeight = 50;
		ui.UITaskWhenGameStartGrid = taskStartGrid;
		ui.UITaskWhenGameStartObjList = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject item = Obj("ItemS" + (i + 1), taskStartGrid.transform);
			Label("UILabel-desc", item.transform, "");
			Sprite("UISprite-iconnew", item.transform, "achivs_new", -180);
			ui.UITaskWhenGameStartObjList[i] = item;
		}
		GameObject taskComp = Obj("TaskCompShow", gameIfo.transform, 0, 200);
		ui.PanelTaskCompShow = Panel(taskComp, time, -Hidden, 0);
		Label("UILabel-desc", Obj("ItemCWhenGameStart0", taskComp.transform).transform, "");

		// HighscoreObj is the outer holder and PanelHighScore slides its inner "Panel" child.
		// Hiding the holder therefore hides the label whatever the slide position.
		GameObject highscoreObj = Obj("HighScore", gameIfo.transform, 0, 250);
		highscore.HighscoreObj = highscoreObj;
		GameObject highscorePanel = Obj("Panel", highscoreObj.transform);
		highscore.PanelHighScore = Panel(highscorePanel, time, -Hidden, 0);
		Label("UILabel-highscore", highscorePanel.transform, "New high score!");

		// pause
		GameObject pause = Obj("Pause", root);
		ui.UIPause = pause;
		Transform anchor = Obj("Anchor-pauseBd", pause.transform).transform;
		GameObject pauseBtn = Obj("BtnPause", anchor, 0, 360);
		// This panel runs the other way: the pause button starts on screen at x 200 and slides out
		// to x 600.
		ui.UIBgBtnPause = Panel(pauseBtn, time, 200, Hidden);
		ui.UIPauseBtnTweenColor = Add<TweenColor1>(Sprite("Button-Pause", pauseBtn.transform, "btn_pause").gameObject);
		GameObject pausePanel = Obj("Panel - Pause", anchor);
		// The final true sets DisableAfterMoveback on this panel, as for the store, shop, rank and
		// Facebook panels.
		ui.UIBgPause = Panel(pausePanel, time, -Hidden, 0, true);
		Label("UILabel-title", pausePanel.transform, "Paused", 0, 300);
		// The list holds the pressed-state shadows that Button returns, in the order Resume,
		// Restart, Main Menu, not the buttons themselves.
		ui.BtnShadowPauseList = new[]
		{
			Button("Button-Resume", pausePanel.transform, "Resume", 200),
			Button("Button-Restart", pausePanel.transform, "Restart", 120),
			Button("Button-Menu", pausePanel.transform, "Main Menu", 40),
		};
		GameObject pauseMusic = Obj("PauseMusicbtn", pausePanel.transform, -100, -300);
		(ui.PauseMusicBtn = Add<MusicBtnCtl>(pauseMusic)).SoundPng = Sprite("SoundPng", pauseMusic.transform, "pause_music_on");
		GameObject pauseSound = Obj("PauseSoundbtn", pausePanel.transform, 100, -300);
		(ui.PauseSoundBtn = Add<SoundBtnCtl>(pauseSound)).SoundPng = Sprite("SoundPng", pauseSound.transform, "pause_sound_on");
		GameObject taskShow = Obj("TaskShow", pausePanel.transform, 0, -60);
		Label("AchivsCompShow", taskShow.transform, "All objectives complete");
		GameObject pauseGrid = Obj("TaskGrid", taskShow.transform);
		ui.UIPauseTaskShowGrid = Add<UIGrid>(pauseGrid);
		ui.UIPauseTaskShowGrid.cellHeight = 60;
		// Three task rows, ItemP1 to ItemP3, each with a description, symbol, cup and progress
		// label. They are placed in a grid with 60-high cells.
		ui.UIPauseTaskShow = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject item = Obj("ItemP" + (i + 1), pauseGrid.transform);
			Label("UILabel-desc", item.transform, "");
			Sprite("UISprite-symbol", item.transform, "achivs_symbol_uncomp", -200);
			Sprite("UISprite-cup", item.transform, "achivs_cup_uncomp", -160);
			Label("UILabel-taskProcs", item.transform, "", 0, -20);
			ui.UIPauseTaskShow[i] = item;
		}
		// The countdown hangs from Pause, not from the pause panel, so it can be shown while that
		// panel is hidden.
		GameObject countObj = Obj("TimeCount", pause.transform);
		timeCount.timeCountObj = countObj;
		timeCount.tiemCountSprite = Sprite("UISprite-count", countObj.transform, "timecount_3");

		// help, shown in a new player's first round
		GameObject helpObj = Obj("Help", root);
		help.mHelpObj = helpObj;
		// The help holder contains an Anchor, then a Panel, then a tilt group of direction sprites
		// plus a touch sprite.
		Transform helpPanel = Obj("Panel", Obj("Anchor", helpObj.transform).transform).transform;
		Transform tilt = Obj("tilt", helpPanel).transform;
		Sprite("UISprite-leftdir", tilt, "help_left", -100);
		Sprite("UISprite-leftdir-icon", tilt, "help_left_icon", -150);
		Sprite("UISprite-title-icon", tilt, "help_tilt_title", 0, 100);
		Sprite("UISprite-rightdir-icon", tilt, "help_right_icon", 150);
		Sprite("UISprite-rightdir", tilt, "help_right", 100);
		Sprite("UISprite-phone", tilt, "help_phone");
		Sprite("touch", helpPanel, "help_touch", 0, -200);

		// These calls must come before the invisibility lists below. Those lists read ui.UIOver,
		// store.UIStore, rank.PanelRankObj, shop.PanelShop, fb.UIFacobook and the returned submit
		// object, all set by these builders.
		BuildOver(ui, over, store, rank, fb, time, root);
		BuildStore(ui, store, shop, over, numWidth, time, root);
		BuildShop(shop, store, numWidth, time, root);
		BuildRank(ui, rank, over, time, root);
		GameObject submit = BuildFacebook(ui, fb, over, rank, time, root);

		GameObject blackBg = Sprite("BlackBg", root, "black_bg").gameObject;
		ui.mBlackBg = blackBg;
		ui.mTouchCollide = Obj("TouchCollide", root);

		GameObject discountCamera = Obj("DiscountCamera", root);
		Add<Camera>(discountCamera);
		GameObject discountPic = Obj("DiscountPic", discountCamera.transform);
		Add<MeshRenderer>(discountPic);
		ui.discountCamera = discountCamera;
		ui.discountMet = discountPic;
		GameObject discountUI = Obj("DiscountUI", root);
		Label("UILabel-discount", discountUI.transform, "Sale!", 0, 300);
		Label("Button-CloseDiscount", discountUI.transform, "Close", 0, -300);
		Label("Button-GoShop", discountUI.transform, "Go to shop", 0, -200);
		ui.discountUI = discountUI;

		// Two lists go to InitInvisObj: one for the cover and one for the start of a round. The
		// submit object appears in both.
		invis.mInitCoverInvisObj = new[] { pause, ui.UIOver, gameIfo, store.UIStore, rank.PanelRankObj,
			shop.PanelShop.gameObject, fb.UIFacobook, submit, helpObj, blackBg, ui.mTouchCollide, discountCamera, discountUI };
		invis.mInitGameStartInvisObj = new[] { countObj, pausePanel, highscoreObj, tools, submit };

		// One object holds the round logic (GamePlayCtl) together with AndroidIosCtl. GamePlayCtl
		// is wired to the shared clock, the UI controller and the info and over-board scripts.
		GameObject comScript = new GameObject("ComScriptTarget");
		GamePlayCtl play = Add<GamePlayCtl>(comScript);
		play.mTimeMng = time;
		play.mGameUICtl = ui;
		play.mCrystalAddShow = crystal;
		play.mKickBoxIfoShow = kickBox;
		play.mOverBoard = over;
		Add<AndroidIosCtl>(comScript);
	}

	static GameObject Tagged(string name, Transform root)
	{
		GameObject go = Obj(name, root);
		go.tag = name;
		return go;
	}

	// A button: its label and the shadow that shows while it is pressed (BtnClickShow).
	static GameObject Button(string name, Transform parent, string text, float y)
	{
		// The shadow is returned rather than the button, because callers collect the shadows into
		// their lists.
		GameObject button = Obj(name, parent, 0, y);
		Label("UILabel", button.transform, text);
		GameObject shadow = Sprite("btn-shadow", button.transform, "btn_shadow").gameObject;
		Add<BtnClickShow>(button).click_shadow = shadow;
		return shadow;
	}

	// A main button on the cover; its light while pressed (MainBtnAnimctl) lies outside the cover.
	static PanelMove MainButton(string name, Transform cover, Transform lights, TimeMng time, string text, float y)
	{
		GameObject go = Obj(name, cover, 0, y);
		// Each main button starts on screen at x 120 and slides out to x 600.
		PanelMove move = Panel(go, time, 120, Hidden);
		Sprite("bg", go.transform, "main_btn");
		GameObject zi = Label("zi", go.transform, text).gameObject;
		MainBtnAnimctl anim = Add<MainBtnAnimctl>(go);
		// The light is placed at (120, y), the button's starting spot, so it lines up with the
		// button while the button is in place. It starts inactive.
		anim.mAnim = Sprite(name + "-anim", lights, "main_btn_light", 120, y).gameObject;
		anim.mAnim.SetActive(false);
		anim.zi = zi;
		return move;
	}

	/// <summary>
	/// The over board enters from the right, from x 600 to 0. Its labels are stacked 50 apart, from
	/// y 200 down to 50. The Share button is given the score label and the Facebook controller.
	/// Four pressed-state shadows are collected, from y -50 down to -200.
	/// </summary>
	static void BuildOver(GameUICtl ui, UIOverBoardCtl over, UIStoreCtl store, UIRankBoardCtl rank, UIFacebookCtl fb, TimeMng time, Transform root)
	{
		GameObject boardObj = Obj("OverBoard", root);
		ui.UIOver = boardObj;
		over.UIOverBoard = Panel(boardObj, time, Hidden, 0);
		Transform board = Obj("board", boardObj.transform).transform;
		ui.UIRScoreNum = Label("UILabel-score", board, "0", 0, 200);
		ui.UIRCrystalNum = Label("UILabel-crystal", board, "0", 0, 150);
		ui.UIRDistanceNum = Label("UILabel-distance", board, "0m", 0, 100);
		over.UILabelRmulti = Label("UILabel-multi", board, "1", 0, 50);
		Sprite("Button-Achivs-cup", Obj("AchivsShow", board, -150, 50).transform, "achivs_cup_uncomp");
		// The achievement banner starts at x 600, off screen, and inactive.
		GameObject gain = Obj("GainAchivs", boardObj.transform, Hidden, -190);
		Sprite("UILabel", gain.transform, "achivscomp_1");
		gain.SetActive(false);
		SubmitBtnFunc share = Add<SubmitBtnFunc>(Obj("Button-Share", board, 0, -250));
		share.scoreLabel = ui.UIRScoreNum;
		share.fbCtl = fb;
		Label("UILabel", share.transform, "Share");
		over.BtnShadowOverList = new[]
		{
			Button("Button-Restart", board, "Restart", -50),
			Button("Button-Menu", board, "Main Menu", -100),
			Button("Button-Store", board, "Power Up", -150),
			Button("Button-Rank", board, "Stats", -200),
		};
	}

	/// <summary>
	/// The store slides in from the right. It has two grids with 90-high cells, each given two
	/// rows: a first row and a second row wired as the Temp field.
	/// </summary>
	static void BuildStore(GameUICtl ui, UIStoreCtl store, UIShopCtl shop, UIOverBoardCtl over, CalcNumWidth numWidth, TimeMng time, Transform root)
	{
		GameObject storeObj = Obj("Store", root);
		store.mGameUICtl = ui;
		store.mUIOverBoardCtl = over;
		store.UIStore = storeObj;
		store.PanelStore = Panel(storeObj, time, Hidden, 0, true);
		Button("Button - Back", storeObj.transform, "Back", 350);
		store.mUICoin = Label("UILabel-coin", storeObj.transform, "0", 150, 350);
		GameObject upgradeGrid = Obj("UpgradeGrid", storeObj.transform, 0, 280);
		Add<UIGrid>(upgradeGrid).cellHeight = 90;
		store.mUpgradeGrid = upgradeGrid;
		GameObject goodsGrid = Obj("GoodsGrid", storeObj.transform, 0, -200);
		Add<UIGrid>(goodsGrid).cellHeight = 90;
		store.mGoodsGrid = goodsGrid;
		store.mUpgradeVO0 = UpgradeRow("ItemA1", upgradeGrid.transform, store, shop, numWidth);
		store.mUpgradeVOTemp = UpgradeRow("ItemA2", upgradeGrid.transform, store, shop, numWidth);
		store.mGoodsVO0 = GoodsRow("ItemB1", goodsGrid.transform, store, shop, numWidth);
		store.mGoodsVOTemp = GoodsRow("ItemB2", goodsGrid.transform, store, shop, numWidth);
	}

	/// <summary>
	/// Builds the parts shared by upgrade and goods rows. GoldIconPosFix sits on the gold icon and
	/// is given the price label and the shared CalcNumWidth.
	/// </summary>
	static GameObject StoreRow(string name, Transform grid, CalcNumWidth numWidth)
	{
		GameObject row = Obj(name, grid);
		Sprite("UIBtnPng-Shadow", row.transform, "btn_shadow");
		Sprite("UISprite-icon", row.transform, "", -200);
		Label("UILabel-desc", row.transform, "", -40, 20);
		GoldIconPosFix gold = Add<GoldIconPosFix>(Sprite("UISprite-goldicon", row.transform, "gold_icon", 150, -20).gameObject);
		gold.UIPrice = Label("UILabel-price", row.transform, "0", 180, -20);
		gold.mCalcNumWidth = numWidth;
		return row;
	}

	/// <summary>
	/// Upgrade rows add level labels, an upgrade label, a slider and an UpgradeBtnFunc wired to
	/// both the store and the shop.
	/// </summary>
	static GameObject UpgradeRow(string name, Transform grid, UIStoreCtl store, UIShopCtl shop, CalcNumWidth numWidth)
	{
		GameObject row = StoreRow(name, grid, numWidth);
		Label("UILabel-curLevel", row.transform, "0", -120, -20);
		Label("UILabel-totalLevel", row.transform, "0", -80, -20);
		Label("UILabel-upgrade", row.transform, "Upgrade", 200, 20);
		UpgradeBtnFunc func = Add<UpgradeBtnFunc>(row);
		func.mStoreCtl = store;
		func.mShopCtl = shop;
		func.mUISlide = Add<UISlider>(Obj("UISlider", row.transform, -100, -40));
		return row;
	}

	/// <summary>
	/// Goods rows add a count label and a GoodsBtnFunc wired to the store and the shop.
	/// </summary>
	static GameObject GoodsRow(string name, Transform grid, UIStoreCtl store, UIShopCtl shop, CalcNumWidth numWidth)
	{
		GameObject row = StoreRow(name, grid, numWidth);
		Label("UILabel-count", row.transform, "0", -120, -20);
		GoodsBtnFunc func = Add<GoodsBtnFunc>(row);
		func.mStoreCtl = store;
		func.mShopCtl = shop;
		return row;
	}

	/// <summary>
	/// The shop has five items, ItemD1 to ItemD5. Each item's ShopBtnFunc.index counts from 1, and
	/// the items sit 100 apart below the grid. Item 5, for example, is at local y -(5 - 1) * 100 =
	/// -400, which is 250 - 400 = -150 in the shop.
	/// </summary>
	static void BuildShop(UIShopCtl shop, UIStoreCtl store, CalcNumWidth numWidth, TimeMng time, Transform root)
	{
		GameObject shopObj = Obj("Shop", root);
		shop.PanelShop = Panel(shopObj, time, Hidden, 0, true);
		shop.mUIStoreCtl = store;
		GameObject discount = Sprite("discount", shopObj.transform, "shop_discount", 0, 350).gameObject;
		Label("UILabel-rate", discount.transform, "0%");
		GameObject grid = Obj("ShopGrid", shopObj.transform, 0, 250);
		shop.ShopGrid = grid;
		for (int i = 1; i <= 5; i++)
		{
			GameObject item = Obj("ItemD" + i, grid.transform, 0, -(i - 1) * 100);
			Add<ShopBtnFunc>(item).index = i;
			Label("UILabel-price", item.transform, "$0", 150);
			UILabel coins = Label("UILabel-desc-coinnum", item.transform, "0", -100);
			// shopcoinsIconPosFix sits on the "crystals" label and is given the coin-count label
			// and the shared CalcNumWidth.
			shopcoinsIconPosFix fix = Add<shopcoinsIconPosFix>(Label("UILabel-symbolCoins", item.transform, "crystals", -20).gameObject);
			fix.UIPrice = coins;
			fix.mCalcNumWidth = numWidth;
			Label("UILabel-desc-discount", item.transform, "0%", 60, 20);
		}
		shop.mInitInvisShadowList = new[] { Button("Button-ShopBack", shopObj.transform, "Back", -300) };
	}

	/// <summary>
	/// The rank screen slides in from the right. The PanelMove is not kept in a field; rank only
	/// holds the object. Its four stat labels are stacked 40 apart, from y 350 down to 230.
	/// </summary>
	static void BuildRank(GameUICtl ui, UIRankBoardCtl rank, UIOverBoardCtl over, TimeMng time, Transform root)
	{
		GameObject rankObj = Obj("Rank", root);
		Panel(rankObj, time, Hidden, 0, true);
		rank.PanelRankObj = rankObj;
		rank.mGameUICtl = ui;
		rank.mUIOverBoardCtl = over;
		rank.HighScore = Label("UILabel-highscore", rankObj.transform, "0", 0, 350);
		rank.LongestRun = Label("UILabel-longestrun", rankObj.transform, "0", 0, 310);
		rank.MostCoins = Label("UILabel-mostcoins", rankObj.transform, "0", 0, 270);
		rank.Multiple = Label("UILabel-multiple", rankObj.transform, "x 1", 0, 230);
		GameObject grid = Obj("AchivsGrid", rankObj.transform, 0, 180);
		Add<UIGrid>(grid).cellHeight = 45;
		rank.mAchivsGrid = grid;
		rank.mAchivsVO0 = AchivsRow("ItemC04", grid.transform, rank);
		rank.mAchivsVOTemp = AchivsRow("ItemC05", grid.transform, rank);
		Add<ViewfbBtnFunc>(Obj("Button-ViewFb", rankObj.transform, 150, -350));
		rank.BtnShadow = new[] { Button("Button-RankBack", rankObj.transform, "Back", -350) };
	}

	/// <summary>
	/// Each achievement row has a cup icon, a name, a description and an AchivsBtnComp that points
	/// back at the rank board.
	/// </summary>
	static GameObject AchivsRow(string name, Transform grid, UIRankBoardCtl rank)
	{
		GameObject row = Obj(name, grid);
		Sprite("UISprite-icon", row.transform, "achivs_cup_uncomp", -200);
		Label("UILabel-name", row.transform, "", -100);
		Label("UILabel-desc", row.transform, "", 60);
		Add<AchivsBtnComp>(row).mUiRankBoard = rank;
		return row;
	}

	/// <summary>
	/// Builds the Facebook screen and the Submit group. Submit is created under the root, not under
	/// the Facebook screen, and is returned for both invisibility lists.
	/// </summary>
	static GameObject BuildFacebook(GameUICtl ui, UIFacebookCtl fb, UIOverBoardCtl over, UIRankBoardCtl rank, TimeMng time, Transform root)
	{
		GameObject fbObj = Obj("Facebook", root);
		fb.UIFacobook = fbObj;
		fb.PanelFacobook = Panel(fbObj, time, Hidden, 0, true);
		fb.mGameUICtl = ui;
		fb.mUIOverBoardCtl = over;
		fb.mRankBoardCtl = rank;
		fb.mFbMEItem = FbRow("MEItem", fbObj.transform);
		// FbRow leaves rows at the origin, so the player's own row is moved to y 350 afterwards.
		fb.mFbMEItem.transform.localPosition = new Vector3(0, 350, 0);
		GameObject grid = Obj("FbGrid", fbObj.transform, 0, 300);
		Add<UIGrid>(grid).cellHeight = 30;
		fb.mFbGrid = grid;
		fb.mFbItem0 = FbRow("ItemFB000000001", grid.transform);
		fb.mFbItemTemp = FbRow("ItemFB000000002", grid.transform);
		fb.mShowMoreItem = Label("ShowMore", fbObj.transform, "Show more", 0, -330).gameObject;
		fb.mInvis = new[]
		{
			Button("Button-Invite", fbObj.transform, "Invite friends", -370),
			Button("Button-FbBack", fbObj.transform, "Back", -390),
		};

		GameObject submit = Obj("Submit", root);
		fb.submitObj = submit;
		GameObject loading = Obj("loading", submit.transform);
		Label("UILabel-desc", loading.transform, "Loading...");
		// The loading sprite spins about Z, the axis facing the UI camera.
		Add<ShowRotateRound>(Sprite("UISprite-loading", loading.transform, "loading", 0, 50).gameObject).mRotateAxis = RotateAxis.Z;
		GameObject fail = Obj("sharefail", submit.transform);
		Label("UILabel-desc", fail.transform, "Share failed");
		return submit;
	}

	/// <summary>
	/// Builds a leaderboard row of three empty labels at x -200, -50 and 150: index, name and
	/// score.
	/// </summary>
	static GameObject FbRow(string name, Transform parent)
	{
		GameObject row = Obj(name, parent);
		Label("UILabel-index", row.transform, "", -200);
		Label("UILabel-name", row.transform, "", -50);
		Label("UILabel-score", row.transform, "", 150);
		return row;
	}
}
