/*
 * X, Y and Z each pick one axis; X is zero, the default.
 */
using UnityEngine;

public enum RotateAxis
{
	X,
	Y,
	Z
}
