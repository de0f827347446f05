/*
 * Runs the terrain for a scene: Awake builds a TerrainController around the player and the child
 * sphere collider, and Start readies the unit cache and starts the controller. Update advances the
 * controller and barrier manager every frame. While the game is running, it also periodically
 * destroys units, activates cached units and generates coins. A repeating invoke destroys unit
 * groups every half second, and Reset restarts the track timing.
 */
using UnityEngine;

[System.Serializable]
public class SphereTerrain : MonoBehaviour {
	
	[System.NonSerialized]
	public static SphereTerrain instance;
	
	public GameObject player;
	public TerrainController terrainController;
	
	private float ACTIVE_PERIOD = 0.5f; 
	private float DESTROY_UNIT_GROUP_PERIOD = 0.5f;
	
	private float UPDATE_TRACK_PERIOD = 0.2f;
	private float lastUpdateTrackTime;
	
	private float updateTrackPeriod;
	    
    public virtual void Awake()
    {
		SphereCollider collider = (SphereCollider)gameObject.GetComponentInChildren(typeof(SphereCollider));
		if (collider == null) Debug.LogError("can't find sphere collider");
        terrainController = new TerrainController(transform, player, collider);
        instance = this;
        
    }

    public virtual void Start()
    {
        UnitCacheMgr.Instance();
        terrainController.Start();
        // The method is invoked by name, so renaming DestroyUnitGroup silently stops this timer.
        InvokeRepeating("DestroyUnitGroup",0, DESTROY_UNIT_GROUP_PERIOD);
    }
	
	public virtual void Update () {	
		terrainController.Update();
		BarrierMgr.Instance().Update();
		
		if(GameMgr.instance.GetGameState() != GameState.Running){
			return;
		}
		// The step waits until more than updateTrackPeriod has passed since the last track step.
		if(Time.time - lastUpdateTrackTime > updateTrackPeriod){
			terrainController.DestroyUnit();
			UnitCacheMgr.Instance().ActiveUnit();
			terrainController.GenCoinByPeriod();		
			lastUpdateTrackTime = Time.time;
		}
		
		float maxSpeed = Mathf.Max(PlayerController.instance.verMoveSpeed,PlayerController.instance.maxMoveSpeed);
       // Faster play gives a shorter period: a top speed of 11.8 gives 5.9 / 11.8 = 0.5 seconds
       // between steps.
       updateTrackPeriod =  5.9f / maxSpeed;
	}
	
	public virtual void Reset () {
		terrainController.Reset();
		lastUpdateTrackTime = Time.time;
		// A zero period makes the first running Update after a reset perform the track step as
		// soon as time advances.
		updateTrackPeriod = 0;
	}
	
	public virtual void OnGUI () {
		if (!GameMgr.instance.oepnDebugGUI)
			return;
		GUI.Label(new Rect(200f, 20f,100, 20), "distance: "+ Mathf.Round(PlayerController.instance.runDist) + "m");
	}
	
	private void ActiveUnit () {
		 UnitCacheMgr.Instance().ActiveAllUnit();
	}
	
	private void DestroyUnitGroup () {
		terrainController.DestroyUnitGroup();
	}
}
