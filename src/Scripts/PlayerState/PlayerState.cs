/*
 * Four states; Passable is zero and so the default.
 */
using UnityEngine;

public enum PlayerState
{
	Passable,
	Attractive,
	Invincible,
	Darkmode
}
