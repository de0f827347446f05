/*
 * Five states; Cover is zero, so an unset GameState reads as Cover.
 */
using UnityEngine;

public enum GameState
{
	Cover,
	Start,
	Running,
	Paused,
	Dead
}
