/*
 * Flips through three vertically stacked frames of one texture. The texture is scaled to a third
 * of its height, and every 0.05 s the offset steps through 0, 1/3 and 2/3 in turn.
 */
using UnityEngine;

[System.Serializable]
public class WingUVEffect : MonoBehaviour 
{
	public int index;
	public float offset;
	public MeshRenderer targetRenderer;
	
  	public virtual void Start () 
    {
        targetRenderer = (transform.GetComponentInChildren<MeshRenderer>() as MeshRenderer);
        offset = 1.0f/3;

        targetRenderer.material.mainTextureScale = new Vector3(1, offset);
        InvokeRepeating("UpdateAnimation", 0, 0.05f);
	}

	public virtual void Update () 
    {
	}
	
	public virtual void UpdateAnimation()
	{
		if(index == 0)
        {
			targetRenderer.material.mainTextureOffset = new Vector2 (0, 0);	  
		}
        else if(index == 1)
        {
			targetRenderer.material.mainTextureOffset = new Vector2 (0, offset);	  
		}
        else
        {
		  targetRenderer.material.mainTextureOffset = new Vector2 (0, 2 * offset);	  
        }
        
        index++;
        // Wraps index back to 0 after 2, so a full cycle of three frames takes 0.15 s.
        index %= 3;
		
	}
}
