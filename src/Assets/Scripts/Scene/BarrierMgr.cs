/*
 * Queues game objects handed to Put and, from Update, passes them in one batch to
 * Spawner.Instance().Destroy through a lazily created shared instance, then empties the queue.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BarrierMgr {
	[System.NonSerialized]
	private static BarrierMgr barrierMgr;
	
	private float lastPutTime;
	private float lastDestroyTime;
	private float PERIOD = 0.3f;
	
	private Array list = new Array();
	
	public static BarrierMgr Instance () {
		if(barrierMgr==null){
			barrierMgr = new BarrierMgr();
		}
		return barrierMgr;
	}
	
	public virtual void Update (){
		// Both checks must pass, so Put calls arriving less than 0.3 s apart keep postponing the
		// batch.
		if(Time.time - lastDestroyTime <= PERIOD){
			return;
		}
		if(Time.time - lastPutTime <= PERIOD){
			return;
		}
		lastDestroyTime = Time.time;
		int length = list.length;
		for(int i=0;i<=length-1;i++){
			if(list[i]==null || !(list[i] is GameObject)){
				continue;
			}
			GameObject go = list[i] as GameObject;
		
             Spawner.Instance().Destroy (go);
		}
		list.length = 0;
	}
	
	public virtual void Put (GameObject gameObject){
		lastPutTime = Time.time;
		list.Add(gameObject);
	}
}
