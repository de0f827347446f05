using UnityEngine;

[System.Serializable]
public class PlayerAnimator : MonoBehaviour 
{
    [System.NonSerialized]
    private static PlayerAnimator instance = null;

    public virtual void Awake()
    {
        // Only the most recently awakened instance is kept in this private field.
        instance = this;
    }

    // Use this for initialization
	public virtual void Start(){	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}

    
}
