/*
 * Two directions: forward is zero and so the default, back is one.
 */
using UnityEngine;

public enum RotateDir
{
	forward,
	back
}
