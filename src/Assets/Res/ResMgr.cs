/*
 * Builds template game objects for track pieces, barriers, coins, pickups and effects, loading
 * each model through Resources and wrapping it in a named root. Awake publishes the component
 * through the static instance. Start builds the pickups, effects and the five coin tiers, then
 * passes each coin with a count to Spawner. Style-keyed pieces are built once per style id and
 * remembered in StyleRes lists; the other objects are built lazily once and kept in a field.
 * Objects passed to _AddToCache have their animation playback stopped, are deactivated and are
 * parked under the ResMgrCache scene object; the effect objects and the shadow skip that step.
 */
using System;
using UnityEngine;

[Serializable]
public class ResMgr : MonoBehaviour {

	[NonSerializedAttribute()]
	public static ResMgr instance;

	public virtual void Awake () {
		instance = this;
	}

	/// <summary>
	/// Minimum depth of each pickup trigger box. A model whose bounds are 0.6 deep still gets a
	/// 1.8-deep trigger, while one 2.4 deep keeps 2.4.
	/// </summary>
	private float STONE_Z;
	/// <summary>
	/// Local height of the tray effect under each pickup root, 0.25 below it.
	/// </summary>
	private float TRAY_Y;
	/// <summary>
	/// Prefixes joined with a resource name for Resources.Load. A path that matches no asset yields
	/// null, and the Instantiate that follows then throws.
	/// </summary>
	private string BASE_PATH;
	private string EFFECT_PATH;
	private string STONE_BASE_PATH;
	private string EFFECT_BASE_PATH;
	/// <summary>
	/// Per-style caches of StyleRes entries, searched linearly by style id. Each id has at most one
	/// entry, because a miss adds exactly one.
	/// </summary>
	private UnityScript.Lang.Array trackSurfaceList;
	private UnityScript.Lang.Array trackEdgeList;
	private UnityScript.Lang.Array trackGridList;
	private UnityScript.Lang.Array barrierList;
	private UnityScript.Lang.Array trackHeaderList;
	/// <summary>
	/// Single templates, null until first requested or until Start builds them. Each getter tests
	/// its field for null to decide whether to build, and a destroyed Unity object also compares
	/// equal to null, so it would be rebuilt.
	/// </summary>
	private GameObject exploder;
	private GameObject coin1x;
	private GameObject coin2x;
	private GameObject coin3x;
	private GameObject coin4x;
	private GameObject coin5x;
	private GameObject trackPlane;
	private GameObject gridUnit;
	private GameObject magnet;
	private GameObject bigCoin;
	private GameObject invisPot;
	private GameObject invinPot;
	private GameObject spark;
	private GameObject speedLine;
	private GameObject shadow;
	private GameObject magnetEffect;
	private GameObject paoboEffect;
	private GameObject receiveBigCoinEffect;
	private GameObject receiveSmallCoinEffect;
	private GameObject receiveInvinEffect;
	private GameObject receiveInvisEffect;
	private GameObject receiveMagnetEffect;
	
	/// <summary>
	/// The lists start empty, so every style is built on its first request.
	/// </summary>
	public ResMgr () {
		this.STONE_Z = 1.8f;
		this.TRAY_Y = -0.25f;
		this.BASE_PATH = "Model/fbx/";
		this.EFFECT_PATH = "Effect/Exploder";
		this.STONE_BASE_PATH = "Stone/";
		this.EFFECT_BASE_PATH = "Effect/";
		this.trackSurfaceList = new UnityScript.Lang.Array();
		this.trackEdgeList = new UnityScript.Lang.Array();
		this.trackGridList = new UnityScript.Lang.Array();
		this.barrierList = new UnityScript.Lang.Array();
		this.trackHeaderList = new UnityScript.Lang.Array();
	}
	/// <summary>
	/// The coins must be built before the InitSize calls, because each call receives the coinNx
	/// field that _InitCoin fills; passed earlier, that field would be null.
	/// </summary>
	public virtual void Start () {
		GetBaopoEffect();
		GetMagnetEffect();
		GetReceiveBigCoinEffect();
		GetInvinPot();
		GetInvisPot();
		this._InitCoin(1);
		this._InitCoin(2);
		this._InitCoin(3);
		this._InitCoin(4);
		this._InitCoin(5);
		Spawner.Instance().InitSize(this.coin1x, 40);
		Spawner.Instance().InitSize(this.coin2x, 40);
		Spawner.Instance().InitSize(this.coin3x, 40);
		Spawner.Instance().InitSize(this.coin4x, 30);
		Spawner.Instance().InitSize(this.coin5x, 20);

		GetReceiveBigCoinEffect();
		GetReceiveSmallCoinEffect();
		GetReceiveInvinEffect();
		GetReceiveInvisEffect();
		GetReceiveMagnetEffect();
	}
	
	/// <summary>
	/// Wraps the style's surface model in an empty root and adds a separate solid box child that
	/// carries Land on the track-surface layer. The fixed box is 5.4 wide, 0.2 tall and 6 deep and
	/// is centered at y -0.1, so its top face lies at y 0 whatever the model's size.
	/// </summary>
	private GameObject _InitTrackSurface (Style style) {
		var trackSurface = new GameObject("trackSurface");
		var surface = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + style.surface));
		surface.transform.rotation = Quaternion.AngleAxis(-90, Vector3.right);
		surface.transform.parent = trackSurface.transform;
		var content_size = surface.renderer.bounds.size;
		var box = new GameObject("trackSurfaceBox");
		// trigger is false, so this box acts as a solid floor rather than an overlap zone.
		this._AddTriggerBoxCollider(box, new Vector3(0, -0.1f, 0), new Vector3(5.4f, 0.2f, 6), false);
		box.transform.parent = trackSurface.transform;
		box.AddComponent(typeof(Land));
		box.layer = DataConstant.LAYER_TRACK_SURFACE;
		this._AddToCache(trackSurface);
		return trackSurface;
	}
	
	/// <summary>
	/// Edges get no collider; the model is only parented and parked.
	/// </summary>
	private GameObject _InitTrackEdge (Style style) {
		var trackEdge = new GameObject("trackEdge");
		var edge = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + style.edge));
		edge.transform.parent = trackEdge.transform;
		this._AddToCache(trackEdge);
		return trackEdge;
	}
	
	/// <summary>
	/// Same layout as the surface, except that the solid box is sized from the grid model itself.
	/// </summary>
	private GameObject _InitTrackGrid (Style style) {
		var trackGrid = new GameObject("trackGrid");
		var grid = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + style.grid));
		// Rotated before the bounds are read. Renderer bounds are in world space, so the size
		// below reflects the rotated footprint.
		grid.transform.rotation = Quaternion.AngleAxis(-90, Vector3.right);
		grid.transform.localPosition = Vector3.zero;
		grid.transform.parent = trackGrid.transform;
		var content_size = grid.renderer.bounds.size;
		// Bounds x and z give the rotated model's footprint; y is its thickness.
		var width = content_size.x;
		var height = content_size.z;
		var c_height = content_size.y;
		
		var box = new GameObject("trackGridBox");
		var fault_tolerant = 0.01f;

		// Each side is shrunk by 0.01 so the box stays just inside the model's edges. A 2.0 by 2.0
		// model gives a 1.99 by 0.2 by 1.99 box whose top face is at y 0.
		this._AddTriggerBoxCollider(box, new Vector3(0, -0.1f, 0), new Vector3(width - fault_tolerant, 0.2f, height - fault_tolerant), false);
		box.transform.parent = trackGrid.transform;
		box.AddComponent(typeof(Land));
		box.layer = DataConstant.LAYER_TRACK_GRID;
		this._AddToCache(trackGrid);
		return trackGrid;
	}
	
	/// <summary>
	/// Builds a barrier root holding the model as barrierContent and a child trigger named
	/// barrierkiss, which carries BarrierKiss on the barrier layer.
	/// </summary>
	private GameObject _InitBarrier (Style style) {
		var barrier = new GameObject("barrier");
		var barrier_content = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + style.barrier));
		barrier_content.name = "barrierContent";
		barrier_content.transform.rotation = Quaternion.AngleAxis(-90, Vector3.right);
		barrier_content.transform.parent = barrier.transform;
		var width = barrier_content.renderer.bounds.size.x;
		var size = barrier_content.renderer.bounds.size;

		var kiss = new GameObject("barrierkiss");
		kiss.layer = DataConstant.LAYER_BARRIER;
		// Centered 0.8 up with a height of 0.8, the trigger spans y 0.4 to 1.2. It is 0.1 narrower
		// than the model and 2 deep, so a 3.0-wide model gives a 2.9-wide trigger.
		this._AddTriggerBoxCollider(kiss, new Vector3(0, 0.8f, 0), new Vector3(width - 0.1f, 0.8f, 2), true);
		kiss.AddComponent(typeof(BarrierKiss));
		kiss.transform.parent = barrier.transform;

		this._AddToCache(barrier);
		return barrier;
	}
	
	private GameObject _InitTrackHeader (Style style) {
		var trackHeader = new GameObject("trackHeader");
		var header_content = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + style.header));
		header_content.transform.rotation = Quaternion.AngleAxis(-90, Vector3.right);
		// The root was just created at the world origin, so this places the model at the root's
		// origin once it is parented.
		header_content.transform.position = new Vector3(0, 0, 0);
		header_content.transform.parent = trackHeader.transform;

		this._AddToCache(trackHeader);
		return trackHeader;
	}
	
	/// <summary>
	/// Builds the coin template for one multiplier from the coin_&lt;multi&gt; model. Unlike the
	/// other pieces, the trigger and ReceiveCoin sit on the root itself, which also carries the
	/// coin layer.
	/// </summary>
	private void _InitCoin (int multi) {
		var unitRoot = new GameObject("coin" + multi + "x");
		unitRoot.layer = DataConstant.LAYER_COIN;
		var unitContentPath = BASE_PATH + "coin_" + multi;
		var unitContent = (GameObject) GameObject.Instantiate(Resources.Load(unitContentPath));
		unitContent.name = "coinContent";
		unitContent.transform.rotation = Quaternion.AngleAxis(-90, Vector3.right);
		unitContent.transform.parent = unitRoot.transform;

		// Fixed 0.4 by 0.5 by 1.9 trigger, independent of the model's size.
		this._AddTriggerBoxCollider(unitRoot, new Vector3(0, 0, 0), new Vector3(0.4f, 0.5f, 1.9f), true);
		var kiss = (ReceiveCoin) unitRoot.AddComponent(typeof(ReceiveCoin));
		kiss.multi = multi;

		this._AddToCache(unitRoot);

		// Only 1 to 5 have fields. Any other value logs an error, but the object has already been
		// built and parked, so it stays in the cache with no field referring to it.
		switch (multi) {
		case 1:
			this.coin1x = unitRoot;
			break;
		case 2:
			this.coin2x = unitRoot;
			break;
		case 3:
			this.coin3x = unitRoot;
			break;
		case 4:
			this.coin4x = unitRoot;
			break;
		case 5:
			this.coin5x = unitRoot;
			break;
		default:
			Debug.LogError("init coin error:" + multi);
			break;
		}
	}
	
	/// <summary>
	/// Loads the exploder effect under a root named exploder and parks it. GetExploder calls this
	/// only while the field is null.
	/// </summary>
	private void _InitExploeder () {
		this.exploder = new GameObject("exploder");
		var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_PATH));
		content.name = "exploderContent";
		content.transform.parent = exploder.transform;
		this._AddToCache(exploder);
	}

	/// <summary>
	/// Returns the cached template for style.id, building and recording one on the first request.
	/// Every caller with the same id gets the same object, so a change made to it is seen by all of
	/// them.
	/// </summary>
	public virtual GameObject GetTrackSurface (Style style) {
		foreach(StyleRes styleRes in trackSurfaceList){
			if (styleRes.styleId.Equals(style.id))
				return styleRes.gameObject;
		}    
		var newStyleRes = new StyleRes(style.id, this._InitTrackSurface(style));
		trackSurfaceList.Add(newStyleRes);
		return newStyleRes.gameObject;
	}

	/// <summary>
	/// Same lookup-or-build pattern as GetTrackSurface, over the edge list.
	/// </summary>
	public virtual GameObject GetTrackEdge (Style style) {
		foreach(StyleRes styleRes in trackEdgeList){
			if (styleRes.styleId.Equals(style.id))
				return styleRes.gameObject;
		}    
		var newStyleRes = new StyleRes(style.id, this._InitTrackEdge(style));
		trackEdgeList.Add(newStyleRes);
		return newStyleRes.gameObject;
	}

	/// <summary>
	/// Same lookup-or-build pattern, over the grid list.
	/// </summary>
	public virtual GameObject GetTrackGrid (Style style) {
		foreach(StyleRes styleRes in trackGridList){
			if (styleRes.styleId.Equals(style.id))
				return styleRes.gameObject;
		}    
		var newStyleRes = new StyleRes(style.id, this._InitTrackGrid(style));
		trackGridList.Add(newStyleRes);
		return newStyleRes.gameObject;
	}

	/// <summary>
	/// Same lookup-or-build pattern, over the barrier list.
	/// </summary>
	public virtual GameObject GetBarrier (Style style) {
		foreach(StyleRes styleRes in barrierList){
			if (styleRes.styleId.Equals(style.id))
				return styleRes.gameObject;
		}    
		var newStyleRes = new StyleRes(style.id, this._InitBarrier(style));
		barrierList.Add(newStyleRes);
		return newStyleRes.gameObject;
	}

	/// <summary>
	/// Returns the coin built in Start for multipliers 1 to 5. It is null before Start has run; any
	/// other multiplier logs an error and returns null.
	/// </summary>
	public virtual GameObject GetCoin (int multi) {
		GameObject unit = null;
		switch (multi) {
		case 1:
			unit = this.coin1x;
			break;
		case 2:
			unit = this.coin2x;
			break;
		case 3:
			unit = this.coin3x;
			break;
		case 4:
			unit = this.coin4x;
			break;
		case 5:
			unit = this.coin5x;
			break;
		default:
			Debug.LogError("init coin error:" + multi);
			break;
		}
		return unit;
	}

	/// <summary>
	/// Same lookup-or-build pattern, over the header list.
	/// </summary>
	public virtual GameObject GetTrackHeader (Style style) {
		foreach(StyleRes styleRes in trackHeaderList){
			if (styleRes.styleId.Equals(style.id))
				return styleRes.gameObject;
		}    
		var newStyleRes = new StyleRes(style.id, this._InitTrackHeader(style));
		trackHeaderList.Add(newStyleRes);
		return newStyleRes.gameObject;
	}

	public virtual GameObject GetExploder () {
		if (this.exploder == null)
			this._InitExploeder();
		return this.exploder;
	}

	/// <summary>
	/// Builds a model-less root tagged TrackPlane. Its planeBox child has the same solid 5.4 by 0.2
	/// by 6 Land box as a track surface, but no layer is set on it, so it stays on the default
	/// layer. The TrackPlane tag must be defined in the project, or Unity rejects the assignment.
	/// </summary>
	public virtual GameObject GetTrackPlane () {
		if (this.trackPlane == null){
			this.trackPlane = new GameObject("trackPlane");
			this.trackPlane.tag = "TrackPlane";
			var box = new GameObject("planeBox");
			this._AddTriggerBoxCollider(box, new Vector3(0, -0.1f, 0), new Vector3(5.4f, 0.2f, 6), false);
			box.transform.parent = this.trackPlane.transform;
			box.AddComponent(typeof(Land));
			this._AddToCache(this.trackPlane);
		}
		return this.trackPlane;
	}
	/// <summary>
	/// Builds the magnet pickup from three parts: the citie model as content, a kiss child holding
	/// an AttractiveKiss trigger on the stone layer sized to the model, and a tray effect 0.25
	/// below the root. GetBigCoin, GetInvinPot and GetInvisPot follow the same pattern, each with
	/// its own model, kiss component and tray.
	/// </summary>
	public virtual GameObject GetMagnet () {
		if (this.magnet == null){
			this.magnet = new GameObject("magnet");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(STONE_BASE_PATH + "citie"));
			content.name = "content";
			content.transform.parent = this.magnet.transform;
			// Only the depth is raised to STONE_Z; the trigger's width and height follow the
			// model's bounds.
			var contentSize = content.renderer.bounds.size;
			contentSize.z = Mathf.Max(STONE_Z, contentSize.z);
			var kissContent = new GameObject("magnetKissContent");
			this._AddTriggerBoxCollider(kissContent, new Vector3(0, 0, 0), contentSize, true);
			kissContent.AddComponent(typeof(AttractiveKiss));
			kissContent.transform.parent = this.magnet.transform;
			kissContent.layer = DataConstant.LAYER_STONE;
			var tray = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "Citie_guang/citie_daoju"));
			tray.name = "tray";
			tray.transform.parent = this.magnet.transform;
			tray.transform.localPosition = new Vector3(0, TRAY_Y, 0);

			this._AddToCache(this.magnet);
		}
		return this.magnet;
	}
	public virtual GameObject GetBigCoin () {
		if (this.bigCoin == null){
			this.bigCoin = new GameObject("bigCoin");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(STONE_BASE_PATH + "dajinbi"));
			content.name = "content";
			content.transform.parent = this.bigCoin.transform;
			var contentSize = content.renderer.bounds.size;
			contentSize.z = Mathf.Max(STONE_Z, contentSize.z);
			var kissContent = new GameObject("bigCoinKissContent");
			this._AddTriggerBoxCollider(kissContent, new Vector3(0, 0, 0), contentSize, true);
			kissContent.AddComponent(typeof(BigCoinKiss));
			kissContent.transform.parent = this.bigCoin.transform;
			kissContent.layer = DataConstant.LAYER_STONE;
			var tray = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "COIN/COIN_big"));
			tray.name = "tray";
			tray.transform.parent = this.bigCoin.transform;
			tray.transform.localPosition = new Vector3(0, TRAY_Y, 0);
			
			this._AddToCache(this.bigCoin);
		}
		return this.bigCoin;
	}
	/// <summary>
	/// Same pattern as GetMagnet, with InvincibleKiss; Start calls it, so it is built eagerly.
	/// </summary>
	public virtual GameObject GetInvinPot () {
		if (this.invinPot == null){
			this.invinPot = new GameObject("invinPot");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(STONE_BASE_PATH + "wudi"));
			content.name = "content";
			content.transform.parent = this.invinPot.transform;
			var contentSize = content.renderer.bounds.size;
			contentSize.z = Mathf.Max(STONE_Z, contentSize.z);
			var kissContent = new GameObject("invinPottKissContent");
			this._AddTriggerBoxCollider(kissContent, new Vector3(0, 0, 0), contentSize, true);
			kissContent.AddComponent(typeof(InvincibleKiss));
			kissContent.transform.parent = this.invinPot.transform;
			kissContent.layer = DataConstant.LAYER_STONE;
			var tray = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "wudi/wudi_daoju"));
			tray.name = "tray";
			tray.transform.parent = this.invinPot.transform;
			tray.transform.localPosition = new Vector3(0, TRAY_Y, 0);
			this._AddToCache(this.invinPot);
		}
		return this.invinPot;
	}
	/// <summary>
	/// Same pattern as GetMagnet, with PassableKiss; Start also builds this one eagerly.
	/// </summary>
	public virtual GameObject GetInvisPot () {
		if (this.invisPot == null){
			this.invisPot = new GameObject("invisPot");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(STONE_BASE_PATH + "chuantou"));
			content.name = "content";
			content.transform.parent = this.invisPot.transform;
			var contentSize = content.renderer.bounds.size;
			contentSize.z = Mathf.Max(STONE_Z, contentSize.z);
			var kissContent = new GameObject("invisPottKissContent");
			this._AddTriggerBoxCollider(kissContent, new Vector3(0, 0, 0), contentSize, true);
			kissContent.AddComponent(typeof(PassableKiss));
			kissContent.transform.parent = this.invisPot.transform;
			kissContent.layer = DataConstant.LAYER_STONE;
			var tray = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "chuantou/chuantou_daoju"));
			tray.name = "tray";
			tray.transform.parent = this.invisPot.transform;
			tray.transform.localPosition = new Vector3(0, TRAY_Y, 0);
			
			this._AddToCache(this.invisPot);
		}
		return this.invisPot;
	}
	/// <summary>
	/// The spark prefab instance itself is the template, with no wrapper root; it is renamed and
	/// parked.
	/// </summary>
	public virtual GameObject GetSpark () {
		if (this.spark == null){
			this.spark = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "huohua"));
			this.spark.name = "spark";
			this._AddToCache(this.spark);
		}
		return this.spark;
	}
	/// <summary>
	/// Wraps the citie effect in a root also named magnet, the same name as the pickup root. It is
	/// not passed to _AddToCache, so it is neither deactivated nor moved under ResMgrCache.
	/// </summary>
	public virtual GameObject GetMagnetEffect () {
		if (this.magnetEffect == null){
			this.magnetEffect = new GameObject("magnet");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "Citie_guang/citie"));
			content.transform.parent = this.magnetEffect.transform;
			content.transform.localPosition = Vector3.zero;
			content.transform.localRotation = Quaternion.identity;
		}
		return this.magnetEffect;
	}
	/// <summary>
	/// Adds UVAnimation to the loaded content. It then raises the content by 1 and moves it 0.5
	/// forward inside the root, scales it by 1.5 in x and y, and tips it -90 degrees about X.
	/// </summary>
	public virtual GameObject GetBaopoEffect () {
		if (this.paoboEffect == null){
			this.paoboEffect = new GameObject("baopo");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "Baopo/baozha"));
			content.AddComponent(typeof(UVAnimation));
			
			content.transform.parent = this.paoboEffect.transform;
			content.transform.localPosition = new Vector3(0, 1, 0.5f);
			content.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			content.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.right);
		}
		return this.paoboEffect;
	}
	/// <summary>
	/// The instance itself is kept, without a wrapper root and without being parked.
	/// </summary>
	public virtual GameObject GetSpeedLine () {
		if (this.speedLine == null){
			this.speedLine = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "suduxian/suduxian"));
		}
		return this.speedLine;
	}
	/// <summary>
	/// The five receive effects each wrap one loaded effect in a named root, at a fixed local
	/// offset with identity rotation. None of them is parked. Each is built once, by the first call
	/// in Start, and later calls return the same object.
	/// </summary>
	public virtual GameObject GetReceiveBigCoinEffect () {
		if (this.receiveBigCoinEffect == null){
			this.receiveBigCoinEffect = new GameObject("receiveBigCoinEffect");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "Coin_chi/chi_big"));
			content.name = "content";
			content.transform.parent = this.receiveBigCoinEffect.transform;
			content.transform.localPosition = new Vector3(-1.2f, 0, -0.6f);
			content.transform.localRotation = Quaternion.identity;
		}
		return this.receiveBigCoinEffect;
	}
	public virtual GameObject GetReceiveSmallCoinEffect () {
		if (this.receiveSmallCoinEffect == null){
			this.receiveSmallCoinEffect = new GameObject("receiveSmallCoinEffect");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "Coin_chi/chi_small"));
			content.name = "content";
			content.transform.parent = this.receiveSmallCoinEffect.transform;
			content.transform.localPosition = Vector3.zero;
			content.transform.localRotation = Quaternion.identity;
		}
		return this.receiveSmallCoinEffect;
	}
	public virtual GameObject GetReceiveInvinEffect () {
		if (this.receiveInvinEffect == null){
			this.receiveInvinEffect = new GameObject("receiveInvinEffect");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "wudi/wudi_chi"));
			content.name = "content";
			content.transform.parent = this.receiveInvinEffect.transform;
			content.transform.localPosition = new Vector3(-1.56f, 0.45f, -0.72f);
			content.transform.localRotation = Quaternion.identity;
		}
		return this.receiveInvinEffect;
	}
	public virtual GameObject GetReceiveInvisEffect () {
		if (this.receiveInvisEffect == null){
			this.receiveInvisEffect = new GameObject("receiveInvisEffect");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "chuantou/chuantou_chi"));
			content.name = "content";
			content.transform.parent = this.receiveInvisEffect.transform;
			content.transform.localPosition = new Vector3(-1.4f, 0.45f, -0.72f);
			content.transform.localRotation = Quaternion.identity;
		}
		return this.receiveInvisEffect;
	}
	public virtual GameObject GetReceiveMagnetEffect () {
		if (this.receiveMagnetEffect == null){
			this.receiveMagnetEffect = new GameObject("receiveMagnetEffect");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(EFFECT_BASE_PATH + "Citie_guang/citie_chi"));
			content.name = "content";
			content.transform.parent = this.receiveMagnetEffect.transform;
			content.transform.localPosition = new Vector3(-1.4f, 0.45f, -0.72f);
			content.transform.localRotation = Quaternion.identity;
		}
		return this.receiveMagnetEffect;
	}
	/// <summary>
	/// Loads the yingzi model from the fbx folder and places it 0.31 up and 0.13 forward inside its
	/// root; it is not parked.
	/// </summary>
	public virtual GameObject GetShadow () {
		if (this.shadow == null){
			this.shadow = new GameObject("shadow");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + "yingzi"));
			content.name = "content";
			content.transform.parent = this.shadow.transform;
			content.transform.localPosition = new Vector3(0, 0.31f, 0.13f);
			content.transform.localRotation = Quaternion.identity;
		}
		return this.shadow;
	}
	/// <summary>
	/// Same build as _InitTrackGrid, but from the fixed barrier_11 model, and kept in one field
	/// rather than in a per-style list.
	/// </summary>
	public virtual GameObject GetGridUnit () {
		if (this.gridUnit == null){
			this.gridUnit = new GameObject("gridUnit");
			var content = (GameObject) GameObject.Instantiate(Resources.Load(BASE_PATH + "barrier_11"));
			content.transform.rotation = Quaternion.AngleAxis(-90, Vector3.right);
			content.transform.parent = this.gridUnit.transform;
			var content_size = content.renderer.bounds.size;
			var width = content_size.x;
			var height = content_size.z;
			var c_height = content_size.y;
			
			var box = new GameObject("gridUnitBox");
			var fault_tolerant = 0.01f;

			this._AddTriggerBoxCollider(box, new Vector3(0, -0.1f, 0), new Vector3(width - fault_tolerant, 0.2f, height - fault_tolerant), false);
			box.transform.parent = this.gridUnit.transform;
			box.AddComponent(typeof(Land));
			box.layer = DataConstant.LAYER_TRACK_GRID;
			this._AddToCache(this.gridUnit);

		}
		return this.gridUnit;
	}


	
	/// <summary>
	/// Adds a BoxCollider and a Rigidbody to target. The Rigidbody is kinematic with gravity off,
	/// so physics never moves the object, while trigger and contact events can still be raised for
	/// it.
	/// </summary>
	private void _AddTriggerBoxCollider (GameObject target, Vector3 center, Vector3 size, bool trigger) {
		target.AddComponent(typeof(BoxCollider));
		// Looked up after adding. GetComponent returns the first BoxCollider, which is the new one
		// only if target had none before.
		var collider = target.GetComponent(typeof(BoxCollider)) as BoxCollider;
		collider.center = center;
		collider.size = size;
		collider.isTrigger = trigger;
		
		target.AddComponent(typeof(Rigidbody));
		var rigidbody = target.GetComponent(typeof(Rigidbody)) as Rigidbody;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}

	/// <summary>
	/// Stops every Animation found on the object and its children and turns off playAutomatically,
	/// so they do not start again on their own when the object is activated later.
	/// </summary>
	private void _removeAnimation (GameObject gameObject) {
		// GetComponentsInChildren without arguments skips inactive objects, which is why
		// _AddToCache calls this before deactivating.
		var animations = gameObject.transform.GetComponentsInChildren<Animation>();
		var j = 0;
		var k = animations;
		var i = k.Length;
		for (;j < i;j++) {
			var ua = k[j];
			ua.Stop();
			ua.playAutomatically = false;
			
			ua.active = false;
		}
	}
	/// <summary>
	/// Parks a freshly built template: stops its animations, deactivates the whole hierarchy,
	/// reparents it under ResMgrCache and moves it to a random spot.
	/// </summary>
	private void _AddToCache (GameObject gameObject) {
		this._removeAnimation(gameObject);
		// GameObject.Find returns only active objects, so an active ResMgrCache must exist in the
		// scene; otherwise cache is null and the reparenting below throws.
		var cache = GameObject.Find("ResMgrCache");
		gameObject.SetActiveRecursively(false);
		gameObject.transform.parent = cache.transform;
		// Random.value lies between 0 and 1, so x and z are equal and fall between 0 and 1000; for
		// example, 0.25 gives (250, 0, 250).
		var pos = UnityEngine.Random.value * 1000;
		gameObject.transform.position = new Vector3(pos, 0, pos);
	}

}
