/*
 * Drives the main camera from the object this component sits on, placing it above and behind that
 * object in each LateUpdate according to GameMgr's game state. In Start it eases the camera in. In
 * Running it places the camera directly, adding extra distance from PlayerStateMgr and an optional
 * shake. In Dead it eases the camera slowly farther out. Shake animates a helper object with
 * iTween starting from the origin, and the helper's position is added as an offset while the shake
 * period lasts.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour {
	[System.NonSerialized]
    public static CameraController instance = null;
	
    private Transform cameraTransform	= null;
    private Transform playerTransform	= null;
	
    private PlayerController playerController = null;
    
    public  float distance		= 3.0f;
    public  float height		= 3.0f;
    public  float angle			= 25;
    public  float heightDamping	 = 2.0f;
    public  float rotationDamping= 3.0f;
	
	private float mouseX; 
	private float mouseY;
	
    //俯视镜头设置
    float introCameraHeight		= 10;
    float introCameraSpinRate	= 1.5f;
    float introCameraDistance	= 14;

	float lastShakeTime		= 0;
	float shakePeriod		= 0.2f;
	GameObject shakeItem	= null;

    public virtual void Awake() 
    {
		cameraTransform = Camera.main.transform;
		playerTransform = transform;
		
		if( !cameraTransform )
        {
			Debug.LogError ( "Please assign a camera." );
			enabled = false;
		}
        
        playerController = (PlayerController)GetComponent(typeof(PlayerController));
        if(!playerController)Debug.LogError("player controller not exist !");

        instance = this;
	}

	public virtual void Start () 
	{
		shakeItem = new GameObject("shakeItem");
    }
	
    //不推荐在Update调用，在update里面改变transform的position只会影响到下次渲染，因为Update和渲染不是同步的，在Update里面改变transform.position，属性无法立即生效，只有在渲染的时候才显示。所以不推荐在Update中改变camera等的位置，应该是在LateUpdate中改。
    public virtual void LateUpdate () 
    {
        Vector3 wantedPosition = new Vector3();
        
        if(GameMgr.instance.gameState == GameState.Start)
        {
            wantedPosition = playerTransform.position;
            wantedPosition += playerTransform.up.normalized * height;
            wantedPosition += playerTransform.forward.normalized * -1 * distance;
            
            // With t equal to deltaTime, at 60 frames per second the camera covers about 1.7% of
            // the remaining gap each frame.
            cameraTransform.position = Vector3.Lerp( cameraTransform.position, wantedPosition, Time.deltaTime * 1);
            // The blend always starts from world up, so the result depends only on this frame's
            // target and deltaTime rather than easing over frames.
            cameraTransform.up = Vector3.Lerp(new Vector3(0,1,0), new Vector3(0, wantedPosition.y, wantedPosition.z), Time.deltaTime * 1);
            
            cameraTransform.Rotate(angle,0,0);
        }
        else if(GameMgr.instance.gameState == GameState.Running)
        {
            wantedPosition = playerTransform.position;
            wantedPosition += playerTransform.up.normalized * height;
            wantedPosition += playerTransform.forward.normalized * -1 * (distance + PlayerStateMgr.Instance().GetInvincibleCameraDistAdd());
            
            // ResetShakeObject zeroed the helper before the shake began, so its position is a pure
            // offset.
            cameraTransform.position = IsShake() ? (shakeItem.transform.position + wantedPosition) : wantedPosition;
			// Up points radially away from the x axis through the target, and Rotate then tilts
			// the camera by angle about its local x axis.
			cameraTransform.up = new Vector3(0, wantedPosition.y, wantedPosition.z);
            
            cameraTransform.Rotate(angle,0,0);
        }
        else if(GameMgr.instance.gameState == GameState.Dead)
        {
            // The camera holds still until the player is more than RADIUS - 5 from the origin;
            // with a RADIUS of 50, that means beyond 45 units.
            if(!(Vector3.Distance(Vector3.zero, playerTransform.position) > TerrainController.RADIUS - 5))
            {
                return;
            }
            
            wantedPosition = playerTransform.position;
            wantedPosition += playerTransform.up.normalized * (height + 2);
            wantedPosition += playerTransform.forward.normalized * -1 * (distance + 2);
            
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, wantedPosition, Time.deltaTime*0.2f);
            cameraTransform.up = new Vector3(0, wantedPosition.y, wantedPosition.z);
            
            cameraTransform.Rotate(angle + 10,0,0);
        }
    }
    
    public virtual void Shake()
    {
		// Calls within shakePeriod of the last accepted shake are ignored: after a shake at 1.0 s,
		// calls up to 1.2 s do nothing.
		if(Time.time - lastShakeTime <= shakePeriod)
			return;
		
		lastShakeTime = Time.time;
		ResetShakeObject();
        iTween.ShakePosition(shakeItem.gameObject, new Vector3(0.15f, 0.15f, 0.15f), shakePeriod);
    }
	
	public virtual void Reset()
	{
		float earthRadius = TerrainController.RADIUS;
		cameraTransform.position = new Vector3(0, earthRadius + 10, 0);
	}
	
	public virtual Vector3 GetShakeOffset()
	{
		return IsShake() ? shakeItem.transform.position : Vector3.zero;
	}
	
	private void ResetShakeObject()
	{
		shakeItem.transform.position = Vector3.zero;
		shakeItem.transform.rotation = Quaternion.identity;
	}
	
	private bool IsShake()
	{
		return Time.time - lastShakeTime < shakePeriod;
	}
}
