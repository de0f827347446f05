/*
 * Holds inspector-assigned prefab references, published through a static Instance that Awake sets.
 */
using UnityEngine;

public class PrefabMgr : MonoBehaviour
{
	public static PrefabMgr Instance;
	
	public GameObject trackUnit;
	public GameObject barrier;
	public GameObject @base;
	public GameObject header;
	
	
	
	public void Awake()
	{
		Instance = this;
	}
}
