/*
 * Names two axes, X and Y, for scripts to choose between.
 */
using UnityEngine;

public enum Direction
{
	DirX,
	DirY
}
