/*
 * Three movement states: none, moving forward, and moving back.
 */
using UnityEngine;

public enum MoveType
{
	MoveNull,
	Move,
	MoveBack
}
