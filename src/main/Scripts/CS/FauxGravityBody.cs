/*
 * Swaps built-in gravity for a pull toward the world origin that grows with distance, e.g. a body
 * at (3,0,4) is pushed with force 50.
 */
using System;
using UnityEngine;

[Serializable]
public class FauxGravityBody : MonoBehaviour
{
	public void Start ()
	{
		rigidbody.useGravity = false;
		rigidbody.WakeUp ();
	}

	public void Update ()
	{
	}

	public void FixedUpdate ()
	{
		Vector3 towards = new Vector3 (0, 0, 0) - transform.position;
		rigidbody.AddForce (10 * towards);
	}

	public void Main ()
	{
	}

}
