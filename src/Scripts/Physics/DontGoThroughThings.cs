/*
 * Catches pickups that a fast-moving rigidbody could skip between physics steps. Each FixedUpdate
 * measures how far the body moved in the y-z plane since the last step. When that distance passes
 * a threshold, it raycasts along the path against the coin layer. Each active object hit goes to
 * the first handler whose component it carries, and that component's DoTrigger runs as if the body
 * had touched it. The previous position is refreshed every step, so each sweep covers only the
 * latest movement.
 */
using UnityEngine;

[System.Serializable]
public class DontGoThroughThings : MonoBehaviour 
{
    public float sqrMinOffset;

    private Vector3 previousPosition;
    private Rigidbody myRigidbody;
    
    private float rate;
    
    public virtual void Awake()
    {
        myRigidbody = rigidbody;
        previousPosition = myRigidbody.position;
        // Awake overwrites any serialized value; a squared limit of 0.25 means sweeps start once
        // the body moves more than 0.5 units in one step.
        this.sqrMinOffset = 0.25f;
        // Scales y and z outward: a point at distance RADIUS from the x axis ends up at RADIUS +
        // 1, one unit farther out.
        this.rate = (TerrainController.RADIUS + 1) / TerrainController.RADIUS;
    }
    
	public virtual void FixedUpdate()
	{
        Vector3 offsetPos = myRigidbody.position - previousPosition;
        // Movement along x is dropped, so both the length test and the ray direction use only y-z
        // travel.
        offsetPos.x = 0;
		
		float offset = offsetPos.sqrMagnitude;
		
		if(offset > sqrMinOffset)
		{
			float magnitude = Mathf.Sqrt(offset);
			
            Vector3 enterPos = new Vector3(previousPosition.x, previousPosition.y * rate, previousPosition.z * rate);
            
            // Masking the layer index with 31 keeps the shift within an int's 32 bits.
            int layerMask = 1 << (DataConstant.LAYER_COIN & 31);
			RaycastHit[] hits = Physics.RaycastAll(enterPos, offsetPos, magnitude,layerMask);
            
			if(hits.Length > 0)
			{
				foreach(RaycastHit hit in hits)
				{
					Transform t = hit.transform;
					if(t.active == false)
					{
                        continue;
                    }
					
					// Short-circuit evaluation stops at the first handler that finds its
					// component, so at most one DoTrigger runs per hit, tried in this order.
					if(DoSmallCoin(t) || DoAttractive(t) || DoBigCoin(t) || DoInvincible(t) || DoPassable(t))
					{
					}
                }
			}
		}
		
		previousPosition = myRigidbody.position;
	}
    
    private bool DoAttractive(Transform transform)
    {
        if(transform.GetComponent(typeof(AttractiveKiss)) as AttractiveKiss != null)
        {
            AttractiveKiss kiss = transform.GetComponent(typeof(AttractiveKiss)) as AttractiveKiss;
            kiss.DoTrigger();
            return true;
        }
        
        return false;
    }
    
    private bool DoBigCoin(Transform transform)
    {
        if(transform.GetComponent(typeof(BigCoinKiss)) as BigCoinKiss != null)
        {
            BigCoinKiss kiss = transform.GetComponent(typeof(BigCoinKiss)) as BigCoinKiss;
            kiss.DoTrigger();
            return true;
        }
        
        return false;
    }
    
    private bool DoInvincible(Transform transform)
    {
        if(transform.GetComponent(typeof(InvincibleKiss)) as InvincibleKiss != null)
        {
            InvincibleKiss kiss = transform.GetComponent(typeof(InvincibleKiss)) as InvincibleKiss;
            kiss.DoTrigger();
            return true;
        }
        
        return false;
    }
    
    private bool DoPassable (Transform transform)
    {
        if(transform.GetComponent(typeof(PassableKiss)) as PassableKiss != null)
        {
            PassableKiss kiss = transform.GetComponent(typeof(PassableKiss)) as PassableKiss;
            kiss.DoTrigger();
            return true;
        }
        
        return false;
    }
    
    private bool DoBarrier (Transform transform)
    {
        if(transform.GetComponent(typeof(BarrierKiss)) as BarrierKiss != null)
        {
            BarrierKiss barrier = transform.GetComponent(typeof(BarrierKiss)) as BarrierKiss;
            barrier.DoTrigger();
            return true;
        }
        
        return false;
    }

    private bool DoSmallCoin(Transform transform)
    {
        if (transform.GetComponent(typeof(ReceiveCoin)) as ReceiveCoin != null)
        {
            ReceiveCoin barrier = transform.GetComponent(typeof(ReceiveCoin)) as ReceiveCoin;
            barrier.DoTrigger();
            return true;
        }

        return false;
    }
}
