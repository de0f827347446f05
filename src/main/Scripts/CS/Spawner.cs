/*
 * Pools GameObjects keyed either by a prefab or by a name string. Spawn reuses the key's first
 * idle entry and reactivates it, or else creates a new object and records it both in the per-key
 * list and in a flat list of every entry. Destroy does not free anything: it finds the entry in
 * the flat list, parks the object under a scene object called SpawnerCache far from the origin,
 * and marks it idle. One shared instance is created lazily.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// The constructor leaves the item idle, so Spawn marks a new item busy itself.
/// </summary>
[Serializable]
public class CacheItem
{
	public bool isIdle = true;
	public GameObject gameObject;

	public CacheItem (GameObject gameObject)
	{
		this.isIdle = true;
		this.gameObject = gameObject;
		this.isIdle = true;
	}
}

[Serializable]
public class Spawner
{
	[NonSerialized]
	private static int TYPE_PREFAB = 1;
	[NonSerialized]
	private static int TYPE_NAME = 2;
	private int PREFAB_INIT_SIZE = 10;
	[NonSerialized]
	private static Spawner instance;
	private Transform spawnerCache;
	/// <summary>
	/// Maps each key, either a prefab object or a name string, to the Array of CacheItems spawned
	/// for it.
	/// </summary>
	private Hashtable cacheMap = new Hashtable ();
	/// <summary>
	/// Holds every CacheItem under every key, searched by DestroyWithActive to find an object's
	/// entry.
	/// </summary>
	private Array cacheItemList = new object[0];

	/// <summary>
	/// Created on the first call, and the same object is returned after that.
	/// </summary>
	public static Spawner Instance ()
	{
		if (instance == null)
			instance = new Spawner ();
	
		return instance;
	}

	/// <summary>
	/// Spawning all objects before returning any forces new instances once idle entries run out, so
	/// an empty pool given size 10 ends with 10 idle copies.
	/// </summary>
	public virtual void InitSize (GameObject prefab, int size)
	{
		Array tempList = new object[0];
		for (int i = 1; i <= size; i++) {
			tempList.Add (SpawnByPrefab (prefab));
		}
	
		for (int j = 1; j <= size; j++) {
			Destroy ((GameObject)tempList [j - 1]);
		}
	}

	public virtual GameObject SpawnByPrefab (GameObject prefab)
	{
		return Spawn (prefab, TYPE_PREFAB);
	}

	public virtual GameObject SpawnByName (string name)
	{
		return Spawn (name, TYPE_NAME);
	}

	/// <summary>
	/// Every spawned object goes back to the pool, and the entries stay listed for reuse.
	/// </summary>
	public virtual void Reset ()
	{
		int size = cacheItemList.length;
		for (int i = size - 1; i >= 0; i--) {
			CacheItem item = (CacheItem)cacheItemList [i];
			Destroy (item.gameObject);
		}
	}

	private GameObject Spawn (object key, int type)
	{
		// A key seen for the first time gets an empty list, so the search below finds nothing and
		// a new object is made.
		Array cacheItems = cacheMap [key] as Array;
		if (cacheItems == null) {
			cacheItems = new object[0];
			cacheMap.Add (key, cacheItems);
		}
	
		IEnumerator enumerator = cacheItems.GetEnumerator ();
		while (enumerator.MoveNext()) {
			CacheItem item = (CacheItem)enumerator.Current;
			// Entries are checked in creation order, and the first idle one is handed out.
			if (item.isIdle) {
				item.isIdle = false;
				item.gameObject.SetActiveRecursively (true);
				return item.gameObject;
			}
		}
	
		GameObject obj = null;
		if (type == TYPE_PREFAB) {
			GameObject prefab = key as GameObject;
			obj = (GameObject)UnityEngine.Object.Instantiate (prefab);
			obj.SetActiveRecursively (true);
			// The suffix counts the key's entries before this one, e.g. a fourth copy of prefab
			// Ball is named Ball4, and likewise a name key "Bullet" with two entries makes
			// Bullet3.
			obj.name = prefab.name + (cacheItems.length + 1);
		} else if (type == TYPE_NAME) {
			obj = new GameObject (key + (cacheItems.length + 1).ToString ());
		}
	
		CacheItem cacheItem = new CacheItem (obj);
		cacheItem.isIdle = false;
		cacheItems.Add (cacheItem);
		cacheItemList.Add (cacheItem);			
		return obj;
	}

	public virtual void Destroy (GameObject gameObject)
	{
		DestroyWithActive (gameObject, false);
	}

	/// <summary>
	/// The avtive flag decides whether the parked object stays active.
	/// </summary>
	public virtual void DestroyWithActive (GameObject gameObject, bool avtive)
	{
		CacheItem cacheItem = null;
		IEnumerator enumerator = cacheItemList.GetEnumerator ();
		while (enumerator.MoveNext()) {
			CacheItem cache = (CacheItem)enumerator.Current;
			if (cache.gameObject == gameObject) {
				cacheItem = cache;
				break;
			}
		}
	
		// Objects this spawner did not create are only logged and left untouched.
		if (cacheItem == null) {
			Debug.LogError ("can't find prefab cache " + gameObject.name);
			return;
		}
	
		cacheItem.gameObject.SetActiveRecursively (avtive);
	
		// The parent is found by name once and then cached. A scene object named SpawnerCache must
		// exist, or the transform access fails.
		if (spawnerCache == null)
			spawnerCache = GameObject.Find ("SpawnerCache").transform;
	
		cacheItem.gameObject.transform.parent = spawnerCache;
		// The same random value is used on all three axes, e.g. a value of 0.25 parks the object
		// at (12500, 12500, 12500).
		float offset = 10000 + UnityEngine.Random.value * 10000;
		Vector3 position = cacheItem.gameObject.transform.position;
		position.x = offset;
		cacheItem.gameObject.transform.position = position;
		position = cacheItem.gameObject.transform.position;
		position.y = offset;
		cacheItem.gameObject.transform.position = position;
		position = cacheItem.gameObject.transform.position;
		position.z = offset;
		cacheItem.gameObject.transform.position = position;
		// The item is marked idle only after it has been parked, so Spawn can hand it out again.
		cacheItem.isIdle = true;
	}

}
