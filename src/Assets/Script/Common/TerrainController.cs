/*
 * Builds and recycles a running track laid out on a circle of radius RADIUS in the y/z plane,
 * grouping consecutive track units into UnitGroups whose style follows the STYLE sequence. On the
 * first running frame Update builds INIT_UNIT_SIZE groups and takes the front one as the player's
 * group; each time the player leaves it, that group is queued for release, one new group is
 * appended and the next is taken. GenUnitGroup places units by advancing the shared nextAngle,
 * links to the previous group through lastUnitGroup and lastUnitVO, and decorates the group with
 * headers, stones, coins, fill grids and planes. Coins, passed groups and old track units are
 * handled by GenCoinByPeriod, DestroyUnitGroup and DestroyUnit, which the owner must call
 * repeatedly. guideInfo is only created in Reset, so Reset must run before groups are built for a
 * new player.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TerrainController
{
	//every 5 grid are a period , change the style
	private Array STYLE = new Array(
		"101","204","104","0","202","103","0","111","0","201","102","0","203");
		
	private string STYLE_GRID = "0";
	private float GRID_PEROID_COUNT =5;

	private string lastStyle = string.Empty;//the style which change the color
	/// <summary>
	/// Update recomputes this every frame as 30 + runDist*20/18000, capped at 50; for example,
	/// runDist 9000 gives 40.
	/// </summary>
	private float coinRate  = 30;//%  
	private float COINS_RATE = 30;//%  
	/// <summary>
	/// Percent chance per group of trying to place a stone, subject to the cooldown in
	/// tempLastStoneLastTime.
	/// </summary>
	private float STONE_RATE = 80;//% 
	/// <summary>
	/// Quotiety passed to the parser for the filler units of every group.
	/// </summary>
	private string UNIT_QUOTIETY_EMPETY = "0";//%
	private float TIME_SHOW_UPDATE_PERIOD = 0.2f;
	[System.NonSerialized]
	public static float RADIUS = 150;
	[System.NonSerialized]
	public static float JUMP_RADIUS = 152.5f;
	private int curStyleIndex = 0;
	/// <summary>
	/// Number of groups built in the current style; GenUnitGroup moves to the next STYLE entry once
	/// this exceeds the style's count.
	/// </summary>
	private float lastStyleCount = 0;
	private int INIT_UNIT_SIZE = 6;
	/// <summary>
	/// Number of passed groups that DestroyUnitGroup leaves queued.
	/// </summary>
	private int DESTROY_UNIT_BUFF_SIZE = 1;
	private Transform transform;
	private bool initialized = false;
	private GameObject player;
	/// <summary>
	/// Angle for the next unit's position; GenUnit lowers it by one angular step per unit, and
	/// Reset puts it back to 90.
	/// </summary>
	public float nextAngle = 90;
	private UnitVO lastUnitVO = null;
	private float curRadius = RADIUS;
	/// <summary>
	/// Spacing between consecutive units along the track, used both for the angular step and for
	/// turning speed times time into a number of units.
	/// </summary>
	private float VER_DIST = 5.99f;
	private float HOR_DIST = 5.4f;
	private BarrierParser parser;
	private UnitGroup lastUnitGroup = null;
	private UnitGroup playerUnitGroup;
	private SphereCollider deadShpereCollider;
	private PlayerController playController;
	/// <summary>
	/// Queue of groups ahead of the player, oldest first; the player's own group has already been
	/// shifted out of it.
	/// </summary>
	private Array unitGroupList = new Array();
	/// <summary>
	/// Groups the player has left; only their props are released from here, because their track
	/// units go through destroyTrackUnitList.
	/// </summary>
	private Array destroyUnitGroupList = new Array();
	private float TIME_DESTROY_PERIOD = 0.5f;
	/// <summary>
	/// This is assigned only in Reset, so the wait in DestroyUnitGroup applies to the first
	/// TIME_DESTROY_PERIOD after a reset.
	/// </summary>
	private float lastDestroyTime = 0;

	private Array destroyTrackUnitList = new Array();
	/// <summary>
	/// CoinItems queued by GenCoins and spawned later in batches by GenCoinByPeriod, which spreads
	/// the coin spawning over several calls.
	/// </summary>
	private Array genCoinList = new Array();
	
	private float lastShowDistUpdateTime = 0f;
	private int genCount = 0;
	/// <summary>
	/// Time of the last stone placed by the random roll; a new one needs more than
	/// tempLastStoneLastTime to have passed since then.
	/// </summary>
	private float tempLastStoneTime = 0f;
	/// <summary>
	/// Cooldown before the next stone; GenStone sets it from the effect of the chosen power-up, and
	/// Reset sets it to 15.
	/// </summary>
	private float tempLastStoneLastTime = 0f;
	/// <summary>
	/// When not -1 in test mode, GenStone uses this as the stone type in place of GetStoneIndex.
	/// </summary>
	private int tempStyle = -1;
	private GuideInfo guideInfo;
	/// <summary>
	/// Set when a magnet is placed during IsBirdPeriod; it forces coins on the next group that gets
	/// coins and is cleared at that point.
	/// </summary>
	private bool isPreMagnet = false;
	private int FILL_GRID_COUNT = 1;
	/// <summary>
	/// Lazy cache of the "SpawnerCache" object; spawned props are reparented under it after they
	/// are positioned.
	/// </summary>
	private Transform spawnerCacheTransform;


	/// <summary>
	/// Stores the scene references and takes the parser singleton; no track is built until the
	/// first running Update.
	/// </summary>
	public TerrainController (Transform transform,GameObject player,SphereCollider deadSphereCollider)
	{
		this.transform = transform;
		this.player = player;
		this.deadShpereCollider = deadSphereCollider;
		// The dead collider sits just inside the track surface.
		deadShpereCollider.radius = RADIUS - 0.5f;
		parser = BarrierParser.Instance ();
		// Test mode forces stone type 2, which GenStone maps to the invincibility pot.
		if(GameMgr.instance.isTest)tempStyle = 2;		
	}

	public virtual void Start ()
	{
		playController = PlayerController.instance;
		lastShowDistUpdateTime = Time.time;
	}
	
	public virtual void Update ()
	{
		// The track is only built and advanced in the Start and Running states.
		if (GameMgr.instance.GetGameState () != GameState.Start && GameMgr.instance.GetGameState () != GameState.Running)
			return;

		// Lazy first build: six groups are made, then the first is shifted out as the player's
		// group, which leaves five groups ahead.
		if (!initialized) {
			Initialize ();
			playerUnitGroup = unitGroupList.Shift () as UnitGroup;
			changeBg (playerUnitGroup.styleId);
			initialized = true;
		}
		float playerPosZ = player.transform.position.z;
		float playerPosY = player.transform.position.y;
		// One group is added and one is shifted per pass, so the number of groups ahead stays
		// constant after initialization.
		if (!playerUnitGroup.IsInGroup (playerPosZ, playerPosY)) {
			var isChangeBg = false;
			destroyUnitGroupList.Add (playerUnitGroup);
			// Track units are queued separately so that DestroyUnit can release them a few at a
			// time.
			foreach (UnitItem item in playerUnitGroup.unitItemList) {
				destroyTrackUnitList.Add (item.unitUI);
			}
			GenUnitGroup ();
			var tempUnitGroup = unitGroupList.Shift () as UnitGroup;
			// The background only changes when the style id differs from the group just left and
			// that style's changeBg equals Style.CHANGE_BG.
			isChangeBg = (tempUnitGroup.styleId.Equals (playerUnitGroup.styleId)) ? false : true;
			playerUnitGroup = tempUnitGroup;
			var tempStyle = StyleParser.Instance ().GetStyle (playerUnitGroup.styleId);
			if (tempStyle.changeBg.Equals (Style.CHANGE_BG) && isChangeBg) {
				changeBg (tempStyle.id);
			}
			GameMgr.instance.PassBarrier ();						
		}
		coinRate = Mathf.Min (30 + PlayerController.instance.runDist * 20 / 18000, 50);
	}
	
	public virtual void DestroyUnitGroup ()
	{
		// Returns early during the first TIME_DESTROY_PERIOD after lastDestroyTime.
		if (Time.time - lastDestroyTime <= TIME_DESTROY_PERIOD)
			return;
		
		// Runs length minus DESTROY_UNIT_BUFF_SIZE times from the front; for example, with 3
		// queued, the 2 oldest are released and the most recently passed group stays.
		for (int i = destroyUnitGroupList.length - DESTROY_UNIT_BUFF_SIZE; i>0; i--) {
			if (destroyUnitGroupList.length > 0) {
				Destroy (destroyUnitGroupList.Shift () as UnitGroup);
			}			
		}		
	}
	
	public virtual void DestroyUnit ()
	{
		if (destroyTrackUnitList.length > 0) {
			// Releases max(pending - 30, 1) units: 40 pending gives 10, 5 pending gives 1, so any
			// backlog above 30 is cleared at once and the rest trickle out one per call.
			var count = Mathf.Max (destroyTrackUnitList.length - 30, 1);
			for (var i = 0; i<count; i++) {
				var tempObj = destroyTrackUnitList.Shift () as GameObject;
				UnitCacheMgr.Instance ().Destroy (tempObj);
			}
		}
	}
	
	public virtual void GenCoinByPeriod ()
	{
		if (genCoinList.length > 0) {
			// Spawns max(pending - 30, 5) coins, stopping early if the queue empties; 12 pending
			// gives 5 and 50 pending gives 20.
			var count = Mathf.Max (genCoinList.length - 30, 5);
			for (var i = 0; i<count; i++) {
				if (genCoinList.length <= 0)
					return;
				var tempObj = genCoinList.Shift () as CoinItem;
				var coinUI = GenCoin (tempObj.unitUI, tempObj.pos, tempObj.style);
				// The coin is recorded on its group so that Destroy(UnitGroup) releases it.
				tempObj.unitGroup.coinUIList.Add (coinUI);
			}
		}
	}
	
	/// <summary>
	/// Only groups still in unitGroupList are affected, which leaves out the player's current
	/// group; new grid groups get planes in GenUnitGroup while invincibility lasts.
	/// </summary>
	public virtual void HandleInvincible (bool isStart)
	{
		if (isStart) {
			foreach (UnitGroup unitGroup in unitGroupList) {
				GenGroupPlane(unitGroup);
			}
		} else {
			foreach (UnitGroup unitGroup in unitGroupList) {
				foreach (GameObject planeUI in unitGroup.planeUIList) {
					Spawner.Instance().Destroy(planeUI);
				}
			}			
		}	
	}	
		
	private void Initialize ()
	{
		for (int i = 1; i<=INIT_UNIT_SIZE; i++)
			GenUnitGroup ();
		// Called once after the initial batch, so that all the units just taken from the cache
		// become active together.
		UnitCacheMgr.Instance ().ActiveAllUnit ();
	}
	
	private void GenUnitGroup ()
	{
		// The style is read before the index may advance below, so the call that resets the count
		// still builds one group in the old style, and the next style then starts with
		// lastStyleCount at 1.
		string style = STYLE[curStyleIndex] as string;
		int count = 0;
		if (style.Equals (STYLE_GRID))
			count = (int)GRID_PEROID_COUNT;
		else {
			Style tempStyle = StyleParser.Instance ().GetStyle (style);
			count = int.Parse (tempStyle.count);
		}
		
		// Example: a grid entry has count 5; groups are built while lastStyleCount goes from 0 to
		// 5, and the call at 6 resets it and moves curStyleIndex on.
		if (lastStyleCount > count) {
			lastStyleCount = 0;
			curStyleIndex++;
			curStyleIndex %= STYLE.length;
		}
		
		string startHeader = string.Empty;
		string endHeader = string.Empty;
		// Headers mark style boundaries: entering grid or entering an entity style (id below 110)
		// puts an end header on the previous group's last unit, and leaving grid or an entity
		// style puts a start header on this group's first unit. On the first call lastStyle is
		// empty, which yields an empty end header, so no header is made.
		if (lastStyle != style) {
			if (style.Equals (STYLE_GRID)) {
				endHeader = lastStyle;
			} else if (lastStyle.Equals (STYLE_GRID)) {
				startHeader = style;
			} else if (IsEntityStyle (lastStyle) && !IsEntityStyle (style)) {
				startHeader = style; 
			} else if (!IsEntityStyle (lastStyle) && IsEntityStyle (style)) {
				endHeader = lastStyle;
			}
			lastStyle = style;
		}
		
		var isGrid = style.Equals (STYLE_GRID);
		// Grid groups use UnitCacheMgr.GRID_STYLE for prefab and style lookups in place of
		// STYLE_GRID.
		style = (isGrid == true) ? UnitCacheMgr.GRID_STYLE : style;
		Style lastStyleVO = StyleParser.Instance ().GetStyle (style);		
		var unitType = (isGrid == true) ? UnitVO.TYPE_GRID : UnitVO.TYPE_ENTITY;
		var unitQuotiety =  GameMgr.instance.GetBarrierQuotiety (isGrid);
		var timeQuotiety = GameMgr.instance.GetTimeQuotiety ();
		// For entity styles, the parser is asked for a closed-tunnel unit on the group built when
		// lastStyleCount equals the style's count.
		var isClosedTunnel = (!isGrid) ? lastStyleCount == int.Parse (lastStyleVO.count) : false;
		var unitVO = parser.GetUnit (unitType, unitQuotiety.ToString (), isClosedTunnel);
		// For a new player, guide states 1 to 4 force left, right, jump and combined units in
		// turn; the state rises with every group, so later groups keep the parser's normal unit.
		if (PlayerDataMgr.Instance ().IsNewPlayer ()) {
			if (guideInfo.state == 1)
				unitVO = parser.GetUnitByShunType (DataConstant.SHUN_TYPE_LEFT);
			else if (guideInfo.state == 2)
				unitVO = parser.GetUnitByShunType (DataConstant.SHUN_TYPE_RIGHT);
			else if (guideInfo.state == 3)
				unitVO = parser.GetUnitByShunType (DataConstant.SHUN_TYPE_JUMP);
			else if (guideInfo.state == 4)
				unitVO = parser.GetUnitByShunType (DataConstant.SHUN_TYPE_ALL);
		
			guideInfo.state ++;
		}
		
		// If the previous or the new unit is a jump, the gap time is raised to at least the
		// player's air time on grid, or half the air time plus MIN_RESPONSE_TIME on entity tracks.
		if (IsJump (lastUnitVO) && IsJump (unitVO)) {
			if (!isGrid) {
				timeQuotiety = Mathf.Max (timeQuotiety, playController.GetTimeInAir () / 2 + GameMgr.instance.MIN_RESPONSE_TIME);
			} else {
				timeQuotiety = Mathf.Max (timeQuotiety, playController.GetTimeInAir ());
			}
		} else if (IsJump (lastUnitVO) || IsJump (unitVO)) {
			if (!isGrid) {
				timeQuotiety = Mathf.Max (timeQuotiety, playController.GetTimeInAir () / 2 + GameMgr.instance.MIN_RESPONSE_TIME);
			} else {
				timeQuotiety = Mathf.Max (timeQuotiety, playController.GetTimeInAir ());
			}
		}
		
		var currSpeed = playController.maxMoveSpeed + GameMgr.instance.GetSpeedByBarrierCount(UnitGroup.count);
		// Filler count is the distance covered in timeQuotiety divided by VER_DIST, at least 1.
		// For example, speed 30 and time 1 give 30/5.99 ≈ 5.01, so ceil minus 1 gives 5 for entity
		// groups and rounding gives 5 for grid groups.
		var entityCount = (!isGrid) ? Mathf.Max (Mathf.Ceil (currSpeed * timeQuotiety / VER_DIST) - 1, 1) : Mathf.Max (Mathf.Round (currSpeed * timeQuotiety / VER_DIST), 1);
		var unitItemList = new Array ();
		Vector2 posLst = new Vector2();
		GameObject entityUI = null;
		GameObject headerUI = null;
		UnitVO emptyUnitVO = parser.GetUnit (unitType, UNIT_QUOTIETY_EMPETY, false);
		for (var i = 1; i<=entityCount; i++) {
			// Filler units come first and use the zero-quotiety unit, and the chosen unitVO units
			// follow them.
			var unitItem = GenUnit (emptyUnitVO, style);
			entityUI = unitItem.unitUI;
			if (i == 1) {
				// The first unit's z and y become the group's start position.
				posLst = new Vector2 (entityUI.transform.position.z, entityUI.transform.position.y); 
				if (!startHeader.Equals (string.Empty))
					headerUI = GenHeader (entityUI, startHeader, true);
				
				if (!endHeader.Equals (string.Empty) && lastUnitGroup != null) {
					// The end header goes on the last unit of the previous group, not on this one.
					var lastItem = lastUnitGroup.unitItemList [lastUnitGroup.unitItemList.length - 1] as UnitItem;
					var lastEntityUI = lastItem.unitUI;
					var tempHeaderUI = GenHeader (lastEntityUI, endHeader, false);
					lastUnitGroup.header = tempHeaderUI;
				}
			}
			unitItemList.Add (unitItem);
		}
		

		// Entity groups end with a single unitVO unit, while grid groups repeat it by the
		// ceil-minus-1 distance formula.
		var emptyQuotiety = (!isGrid) ? 1 : Mathf.Max (Mathf.Ceil (currSpeed * timeQuotiety / VER_DIST) - 1, 1);
		Vector2 posMax = new Vector2 ();
		for (var j = 1; j<=emptyQuotiety; j++) {
			var itemEmpty = GenUnit (unitVO, style);
			var emptyUI = itemEmpty.unitUI;
			unitItemList.Add (itemEmpty);
			// After the loop this holds the last unit's position, used as the group's end.
			posMax = new Vector2 (emptyUI.transform.position.z, emptyUI.transform.position.y);
		}

		UnitGroup unitGroup = new UnitGroup (unitItemList, posLst, posMax, unitVO, emptyUnitVO, style);
		unitGroup.header = headerUI;
		var isGenStone = false;
		// A stone needs the STONE_RATE roll, no boost, and a gap since the last stone longer than
		// the current cooldown.
		if (Random.value * 100 < STONE_RATE && !PlayerStateMgr.instance.GetIsBoost () && Time.time - tempLastStoneTime > tempLastStoneLastTime) {
			tempLastStoneTime = Time.time;
			GenStone (unitGroup);
			isGenStone = true;
	
		}
		
		if (GameMgr.instance.isTest) {
			GenStone (unitGroup);
		}
		
		if (lastUnitGroup != null) {
			// Coins need a previous group, and either the coinRate roll or a pending magnet bonus;
			// a group that got a random stone gets none, and isPreMagnet stays set until coins are
			// actually generated.
			if (Random.value < coinRate / 100 || isPreMagnet) {
				if (!isGenStone) {
					if (isPreMagnet)
						isPreMagnet = false;
					GenCoins (lastUnitGroup, unitGroup, style);
				}
			}
		}
		if (isGrid)
			GenTrackGrid (lastUnitGroup, unitGroup);
		lastUnitGroup = unitGroup;
		lastUnitVO = unitVO;
		if (isGrid && PlayerStateMgr.Instance().IsInvincible())
				GenGroupPlane(unitGroup);

		// Counted after the group is built, so the checks above see the number of groups built
		// before this one.
		lastStyleCount += 1;
		unitGroupList.Add (unitGroup);
	}
	
	/// <summary>
	/// Takes a cached unit, puts it at tangentR along the direction of nextAngle with x fixed at 0,
	/// points its up axis along its position vector, and steps nextAngle back one spacing.
	/// </summary>
	private UnitItem GenUnit (UnitVO unitVO, string style)
	{
		var entityPrefab = UnitCacheMgr.Instance ().GetUnit (unitVO.id, style);
		var angleBetween = MathUtil.GetCosinAngle (curRadius, VER_DIST);
		var tangentR = MathUtil.GetTangentCircleRadius (curRadius, VER_DIST);
		var posR = tangentR;
		Vector2 pos2D = MathUtil.GetVectorFromAngle (nextAngle) * posR;
		
		entityPrefab.transform.parent = transform;
		entityPrefab.transform.position = new Vector3 (0, pos2D.y, pos2D.x);
		entityPrefab.transform.up = entityPrefab.transform.position;
		nextAngle -= angleBetween;
		// genCount counts every unit placed, and GenCoin uses genCount*VER_DIST as the distance
		// for the coin multiplier.
		genCount ++;		
		return new UnitItem (entityPrefab, unitVO);

	}
	
	private GameObject GenHeader (GameObject unitUI, string styleId, bool isStart)
	{
		var container = unitUI.transform.Find ("bgUI/entityBgContainer").gameObject;
		Style style = StyleParser.Instance ().GetStyle (styleId);
		var headerUI = Spawner.Instance ().SpawnByPrefab (ResMgr.instance.GetTrackHeader (style));
		headerUI.name = "header";
		headerUI.transform.parent = container.transform;
		headerUI.transform.localPosition = Vector3.zero;
		headerUI.transform.localRotation = Quaternion.identity;				
		// Start headers sit at local z -3 and end headers at +3 under the unit's
		// entityBgContainer.
		var tempz = (!isStart) ? 3 : -3;		
		var headerPos = headerUI.transform.localPosition;
		headerPos.z = tempz;
		headerUI.transform.localPosition = headerPos;
		return headerUI;
		
	}
	
	private void GenCoins (UnitGroup lastGroup, UnitGroup group, string styleId)
	{
		// New players get no coins.
		if (PlayerDataMgr.Instance ().IsNewPlayer ())
			return;

		Style style = StyleParser.Instance ().GetStyle (styleId);
		var emptyUnitVO = group.emptyUnitVO;
		var unitVO = group.unitVO;
		// IdToPos picks one lane at random, so every coin in this group shares that lane, three
		// coins per eligible unit.
		var tempSearchVO = (unitVO.type.Equals (UnitVO.TYPE_GRID)) ? emptyUnitVO : unitVO;
		Array posLst = IdToPos (tempSearchVO.id);
		// The group's last unit is left out.
		var count = group.unitItemList.length - 1;
		for (var i = 0; i<count; i++) {
			var unitItem = group.unitItemList [i] as UnitItem;
			if (unitItem.unitVO.type.Equals (UnitVO.TYPE_GRID) && unitItem.unitVO.gridMap.Count > 0 && unitItem.unitVO == tempSearchVO
				|| unitItem.unitVO.type.Equals (UnitVO.TYPE_ENTITY)) {
				if(unitVO.type.Equals(UnitVO.TYPE_GRID) && !emptyUnitVO.id.Contains(tempSearchVO.id)){
					continue;
				}
				var unitUI = unitItem.unitUI;
				for (var j = 0; j<posLst.length; j++) {
					var coin = new CoinItem (group, unitUI, (Vector3)posLst [j], style);
					genCoinList.Add (coin);
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the coin prefab chosen by the distance multiplier and positions it in the unit's
	/// coinContainer space. It is then reparented to SpawnerCache; assigning Transform.parent keeps
	/// the world position, so the coin stays in place but no longer belongs to the unit.
	/// </summary>
	private GameObject GenCoin (GameObject unitUI, Vector3 pos, Style style)
	{
		
		GameObject trackGridUI = ResMgr.instance.GetTrackGrid (style);
		Vector3 trackGridBoxSize = (trackGridUI.transform.Find ("trackGridBox").GetComponent (typeof(BoxCollider)) as BoxCollider).size;
		var container = unitUI.transform.Find ("coinUI/coinContainer").gameObject;
		
		
		
		var count = PlayerDataMgr.Instance ().GetCoinMulti (genCount * VER_DIST);
		var coinUI = Spawner.Instance ().SpawnByPrefab (ResMgr.instance.GetCoin (count));
		
		coinUI.transform.parent = container.transform;

		// Lane centres: lane 1 at 0.5, lane 2 at 1.5 and lane 3 at 2.5 box widths; the y offset
		// also uses the box's x size.
		var tempX = (pos.x - 1) * trackGridBoxSize.x + trackGridBoxSize.x / 2;
		var coinPos = coinUI.transform.localPosition;
		coinPos.x = tempX;
		coinUI.transform.localPosition = coinPos;
		var tempY = (pos.y - 1) * trackGridBoxSize.x + trackGridBoxSize.x / 2;
		coinPos = coinUI.transform.localPosition;
		coinPos.y = tempY;
		coinUI.transform.localPosition = coinPos;
		// Depth slots 1 to 3 fall at 1/6, 1/2 and 5/6 of the grid box depth.
		var tempZ = (pos.z - 1) * trackGridBoxSize.z / 3 + trackGridBoxSize.z / 6;
		coinPos = coinUI.transform.localPosition;
		coinPos.z = tempZ;
		coinUI.transform.localPosition = coinPos;
		
		coinUI.transform.localRotation = Quaternion.identity;
		
		coinUI.transform.parent = container.transform;
		if(spawnerCacheTransform == null)spawnerCacheTransform = GameObject.Find("SpawnerCache").transform;
		coinUI.transform.parent = spawnerCacheTransform;
		return coinUI;
	}
	
	private void GenStone (UnitGroup group)
	{
		
		if (PlayerDataMgr.Instance ().IsNewPlayer ())
			return;

		// Random.value*100 % 2 lies in [0,2), so num is 2 or 3 and picks the second- or third-last
		// unit; stones only go on entity units.
		int num = (int)(Random.value * 100 % 2 + 2);
		UnitItem unitItem = group.unitItemList [group.unitItemList.length - num] as UnitItem;
		if (!unitItem.unitVO.type.Equals (UnitVO.TYPE_ENTITY))
			return;

		Style style = StyleParser.Instance ().GetStyle (group.styleId);
		GameObject trackGridUI = ResMgr.instance.GetTrackGrid (style);
		Vector3 trackGridBoxSize = (trackGridUI.transform.Find ("trackGridBox").GetComponent (typeof(BoxCollider)) as BoxCollider).size;
		Array posLst = IdToPos (unitItem.unitVO.id);
		// Only the first position, depth slot 1 of the random lane, is used.
		Vector3 pos = (Vector3)posLst [0];
		GameObject stoneUI = null;
		int stoneCatch = GetStoneIndex();
		if (GameMgr.instance.isTest && tempStyle != -1) {
			stoneCatch = tempStyle;
		}
		// Type 0 is a magnet, 1 a big coin, 2 an invincibility pot, and anything else an
		// invisibility pot; a big coin leaves the cooldown unchanged.
		if (stoneCatch == 0) {
			stoneUI = ResMgr.instance.GetMagnet ();
			
			tempLastStoneLastTime = Rule.GetUpgradeEffect (DataConstant.UPGRADE_MAGNET, 
				PlayerDataMgr.Instance ().GetUpgradeLevel (DataConstant.UPGRADE_MAGNET));
			if (PlayerDataMgr.Instance().IsBirdPeriod())isPreMagnet = true;
		} else if (stoneCatch == 1) {
			stoneUI = ResMgr.instance.GetBigCoin ();
		} else if (stoneCatch == 2) {
			stoneUI = ResMgr.instance.GetInvinPot ();
			
			tempLastStoneLastTime = Rule.GetUpgradeEffect (DataConstant.UPGRADE_INVIN, 
				PlayerDataMgr.Instance ().GetUpgradeLevel (DataConstant.UPGRADE_INVIN));
				
			PlayerController tempPlayController = PlayerController.instance;
			// The invincibility cooldown is scaled by the speed ratio; for example, maxMoveSpeed
			// 20, invincible add 20 and barrier speed 0 give 40/20 = 2, doubling the upgrade
			// effect.
			var speedScale = (tempPlayController.maxMoveSpeed + PlayerStateMgr.Instance().GetConstInvincibleSpeedAdd()) / (tempPlayController.maxMoveSpeed + GameMgr.instance.GetBarrierSpeed());
			tempLastStoneLastTime *= speedScale;
		} else {
			stoneUI = ResMgr.instance.GetInvisPot ();
			
			tempLastStoneLastTime = Rule.GetUpgradeEffect (DataConstant.UPGRADE_INVIS, 
				PlayerDataMgr.Instance ().GetUpgradeLevel (DataConstant.UPGRADE_INVIS));
		}
		
		var container = unitItem.unitUI.transform.Find ("coinUI/coinContainer").gameObject;
		var prefab = Spawner.Instance ().SpawnByPrefab (stoneUI);
		
		prefab.transform.parent = container.transform;
		

		var tempX = (pos.x - 1) * trackGridBoxSize.x + trackGridBoxSize.x / 2;
		var prefabPos = prefab.transform.localPosition;
		prefabPos.x = tempX;
		prefab.transform.localPosition = prefabPos;
		var tempY = (pos.y - 1) * trackGridBoxSize.x + trackGridBoxSize.x / 2;
		prefabPos = prefab.transform.localPosition;
		prefabPos.y = tempY;
		prefab.transform.localPosition = prefabPos;
		var tempZ = (pos.z - 1) * trackGridBoxSize.z / 3 + trackGridBoxSize.z / 6;
		prefabPos = prefab.transform.localPosition;
		prefabPos.z = tempZ;
		prefab.transform.localPosition = prefabPos;
		
		prefab.transform.localRotation = Quaternion.identity;

		if(spawnerCacheTransform == null)spawnerCacheTransform = GameObject.Find("SpawnerCache").transform;
		prefab.transform.parent = spawnerCacheTransform;
		group.stoneUIList.Add(prefab);
	}
	
	/// <summary>
	/// Puts a track plane at the origin of the unit's planeContainer and records it on the group
	/// for release.
	/// </summary>
	private void GenPlane(GameObject unitUI,UnitGroup unitGroup){
	    var container = unitUI.transform.Find("bgUI/planeContainer");
	    var prefab = Spawner.Instance().SpawnByPrefab(ResMgr.instance.GetTrackPlane());
	    prefab.transform.parent = container;
	    prefab.transform.localPosition = Vector3.zero;
	    prefab.transform.localRotation = Quaternion.identity;
	    unitGroup.planeUIList.Add(prefab);	
	}
	
	private void GenGroupPlane(UnitGroup unitGroup){
		foreach (UnitItem unitItem in unitGroup.unitItemList) {
			if(unitItem.unitVO.type == UnitVO.TYPE_GRID){
				GenPlane(unitItem.unitUI,unitGroup);
			}
		}
	}	
	
	/// <summary>
	/// Fill grids are only added when the new group's unit has a non-empty gridMap; the chain
	/// starts from the previous group's last unit if its unit also has one.
	/// </summary>
	private void GenTrackGrid (UnitGroup lastGroup, UnitGroup group)
	{
		if (lastGroup == null)
			return;
		var lastUnitVO = lastGroup.unitVO;
		var unitVO = group.unitVO;
		if (unitVO.gridMap == null || unitVO.gridMap.Count == 0)
			return;
		
		UnitItem lastUnitItem = null;
		if (lastUnitVO.gridMap != null && lastUnitVO.gridMap.Count != 0) {
			lastUnitItem = lastGroup.unitItemList [lastGroup.unitItemList.length - 1] as UnitItem;
		}

		foreach (UnitItem unitItem in group.unitItemList) {
			if(lastUnitItem != null){
				FillGrid(lastUnitItem, unitItem,group);
			}
			lastUnitItem = unitItem;
		}
	}
	/// <summary>
	/// Each lane letter present in this unit's id but absent from the previous unit's id gets
	/// FILL_GRID_COUNT pieces, placed at the lane centre and stepped back by half a box depth each;
	/// with count 1 there is one piece at -depth/2.
	/// </summary>
	private void FillGrid(UnitItem lastUnitItem,UnitItem unitItem,UnitGroup unitGroup){
		Array tempList = new Array();
        if(unitItem.unitVO.id.Contains(UnitVO.L) && !lastUnitItem.unitVO.id.Contains(UnitVO.L)){
			tempList.Add(UnitVO.L);
        }
        if(unitItem.unitVO.id.Contains(UnitVO.R) && !lastUnitItem.unitVO.id.Contains(UnitVO.R)){
			tempList.Add(UnitVO.R);
        }
        if(unitItem.unitVO.id.Contains(UnitVO.M) && !lastUnitItem.unitVO.id.Contains(UnitVO.M)){
			tempList.Add(UnitVO.M);
        }
				foreach (string key in tempList) {
					var container = unitItem.unitUI.transform.Find("bgUI/gridContainer");
					var container_index_z = 1;
					if(key.Equals(UnitVO.L))container_index_z = 1;
					else if(key.Equals(UnitVO.M))container_index_z = 2;
					else if(key.Equals(UnitVO.R))container_index_z = 3;
					if(container != null){
						GameObject gridPrefab = ResMgr.instance.GetGridUnit();
						for(int j = 1; j<=FILL_GRID_COUNT;j++){
							GameObject prefab = Spawner.Instance().SpawnByPrefab(gridPrefab);
							Vector3 grirBoxSize = (gridPrefab.transform.Find("gridUnitBox").GetComponent(typeof(BoxCollider))as BoxCollider).size;
							prefab.transform.parent = container.transform;
							var tempX = (container_index_z-1) * grirBoxSize.x + grirBoxSize.x / 2;
							var prefabPos = prefab.transform.localPosition;
							prefabPos.x = tempX;
							prefab.transform.localPosition = prefabPos;
							var tempY = 0;
							prefabPos = prefab.transform.localPosition;
							prefabPos.y = tempY;
							prefab.transform.localPosition = prefabPos;
							var tempZ = -grirBoxSize.z / 2 *j;
							prefabPos = prefab.transform.localPosition;
							prefabPos.z = tempZ;
							prefab.transform.localPosition = prefabPos;
							
							prefab.transform.localRotation = Quaternion.identity;
					    if(spawnerCacheTransform == null)spawnerCacheTransform = GameObject.Find("SpawnerCache").transform;
					    prefab.transform.parent = spawnerCacheTransform;
					    unitGroup.fillGridUIList.Add(prefab);
						}
					}			
				}
	}
	
	/// <summary>
	/// Releases only the props attached to the group; its track units are released through
	/// destroyTrackUnitList.
	/// </summary>
	private void Destroy (UnitGroup unitGroup)
	{
		if(unitGroup.header != null){
			Spawner.Instance().Destroy(unitGroup.header);
		}
		foreach (GameObject coinUO in unitGroup.coinUIList) {
			Spawner.Instance ().Destroy (coinUO);
		}
		foreach (GameObject stoneUO in unitGroup.stoneUIList) {
			Spawner.Instance ().Destroy (stoneUO);
		}
		foreach (GameObject planeUI in unitGroup.planeUIList) {
			Spawner.Instance().Destroy(planeUI);
		}
		foreach (GameObject fillGridUI in unitGroup.fillGridUIList) {
			Spawner.Instance().Destroy(fillGridUI);
		}
	}
	
	/// <summary>
	/// Returns the controller to its pre-run state so that the next running Update rebuilds the
	/// track, restarts the stone cooldown at 15 seconds from now, and creates the GuideInfo that
	/// GenUnitGroup reads.
	/// </summary>
	public virtual void Reset ()
	{
		initialized = false;
		lastStyleCount = 0;
		curStyleIndex = 0;
		nextAngle = 90;
		lastUnitGroup = null;
		curRadius = RADIUS;
		foreach (UnitGroup unitGroup in unitGroupList) {
			Destroy (unitGroup);
		}
		unitGroupList.Clear ();
		foreach (UnitGroup unitGroup in destroyUnitGroupList) {
			Destroy (unitGroup);
		}
		destroyUnitGroupList.Clear ();
		foreach (GameObject unitUI in destroyTrackUnitList) {
			UnitCacheMgr.Instance ().Destroy (unitUI);
		}
		destroyTrackUnitList.Clear ();
		playerUnitGroup = lastUnitGroup = null;
		lastDestroyTime = lastShowDistUpdateTime = Time.time;
		UnitGroup.count = 0;
		tempLastStoneTime = Time.time;
		tempLastStoneLastTime = 15;
		genCount = 0;
		guideInfo = new GuideInfo ();
		isPreMagnet = false;
		genCoinList.Clear ();
	}
	
	private bool IsJump (UnitVO unitVO)
	{
		// A unit counts as a jump when its id contains "j" and no "|".
		return (unitVO == null) ? false : unitVO.id.Contains ("j") && !unitVO.id.Contains ("|");
	}
	
	private void changeBg (string styleIdParam)
	{
		// Finds the first occurrence of the id, then scans forward, wrapping through the doubled
		// list, to the first style whose bg is not "0", and loads that background texture from
		// "Bg/".
		Array styleList = STYLE.Concat (STYLE);
		var count = styleList.length;
		Style tempStyle = null;
		for (var i = 0; i<count; i++) {
			string id = styleList [i] as string;
			var isFind = false;
			if (id.Equals (styleIdParam)) {
				for(var j=i;j<count;j++){
					string tempId = styleList[j] as string;
					Style tempStyle2 = StyleParser.Instance().GetStyle(tempId);
					if(tempStyle2.bg != "0"){
						tempStyle = tempStyle2;
						isFind = true;
						break;
					}
				}
			}
			if (isFind) {
				break;
			}
		}
		if(tempStyle == null)Debug.LogError("can't find style");
		GameObject bgTile = GameObject.Find ("BackgroundCamera/BackgroundPlane");
		bgTile.renderer.material.mainTexture = Resources.Load ("Bg/"+tempStyle.bg) as Texture;
		CameraBackgroundController.instance.Reset();
	}
	
	/// <summary>
	/// Takes the part after "|" if present, strips "g", "j" and "_b", picks one remaining character
	/// at random as the lane (L→1, M→2, R→3), and returns depth slots 1 to 3 in that lane.
	/// </summary>
	private Array IdToPos (string id)
	{
		if (id.Contains ("|")) {
			var idList = id.Split ("|"[0]);
			id = idList [1];
		}
		id = id.Replace ("g", string.Empty).Replace ("j", string.Empty).Replace ("_b", string.Empty);
		Array lst = new Array ();
		int index = (int)((Random.value * 100) % id.Length);
		string gridIndex = id[index] + string.Empty;
		if (!gridIndex.Equals (UnitVO.L) && !gridIndex.Equals (UnitVO.R) && !gridIndex.Equals (UnitVO.M))
			Debug.LogError ("id error !" + id);
		var gridIndex1 = 0;
		if (gridIndex.Equals (UnitVO.L))
			gridIndex1 = 1;
		else if (gridIndex.Equals (UnitVO.R))
			gridIndex1 = 3;
		else if (gridIndex.Equals (UnitVO.M))
			gridIndex1 = 2;
		
		lst.Add (new Vector3 (gridIndex1, 1, 1));
		lst.Add (new Vector3 (gridIndex1, 1, 2));
		lst.Add (new Vector3 (gridIndex1, 1, 3));
		
		
		return lst;
	}

	
	private bool IsEntityStyle (string style)
	{
		// Numeric style ids below 110 are entity styles, so STYLE_GRID ("0") also counts as one;
		// non-numeric ids make int.Parse throw.
		if(style == null || style.Equals(string.Empty))return false;
		
		int num = int.Parse(style);
		return  num < 110;	
     			   
	}
	
	private bool IsCloseTunnel (string style)
	{
		if(style == null || style.Equals(string.Empty))return false;
		
		int num = int.Parse(style);
		return  num > 200;	
							   
	}
	
	private void CheckUnitGroupList ()
	{

		// Checks that no UnitItem and no unit GameObject appears more than once across the queued
		// groups, comparing every pair and logging an error on a duplicate.
		Array items = new Array ();
		foreach (UnitGroup unitGroup in unitGroupList) {
			foreach (UnitItem unitItem in unitGroup.unitItemList) {
				items.Add (unitItem);
			}
		}

		int count = items.length;
		for (int i = 0; i<count; i++) {

			var item1 = items [i] as UnitItem;
			var itemCount = 0;
			var uiCount = 0;
			for (int j=0; j<count; j++) {
				var item2 = items [j] as UnitItem;
				if (item1 == item2)
					itemCount ++;

				if (item1.unitUI == item2.unitUI)
					uiCount ++;
			}
			if (itemCount > 1 || uiCount > 1) {
				Debug.LogError ("count error ,size: " + unitGroupList.length + ",itemCount:" + itemCount + ",uiCount:" + uiCount);
			}
		}
				
	}
	
	private int GetStoneIndex(){
	    // The magnet threshold is min(25 + runDist*40/10000, 60); for example, runDist 5000 gives
	    // 45, so a roll of 45 or below yields a magnet and any higher roll yields type 1 to 3 at
	    // random.
	    var temp = (int)(Random.value * 100);
	    var ratio = Mathf.Min(25 + PlayerController.instance.runDist * 40/10000,60);
	    return temp > ratio ? (int)(Random.value * 100 % 3 + 1) : 0;	
	}
	
	public virtual void Main ()
	{
	}
}
