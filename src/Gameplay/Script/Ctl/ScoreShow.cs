/*
 * Declares a component that has only an empty Main.
 */
using UnityEngine;

[System.Serializable]
public class ScoreShow : MonoBehaviour {

	public virtual void Main (){

	}
}
