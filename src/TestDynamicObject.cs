/*
 * At start, creates an empty GameObject named "dy object" and parents it beside the main camera.
 */
using UnityEngine;

//动态创建的对象不会自动设为和 eidtor中所见层级相同
[System.Serializable]
public class TestDynamicObject : MonoBehaviour {
	
    public void Start () {
		Debug.Log("create object");
		GameObject dyObject=new GameObject();
		dyObject.name="dy object";
		dyObject.SetActiveRecursively(true);
		// If the main camera has no parent, this assigns null and the object stays at the scene
		// root.
		dyObject.transform.parent=Camera.main.transform.parent;
	}
	
	public void Update () {
	}
}
