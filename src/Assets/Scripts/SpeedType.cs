/*
 * ConstantTime is value zero, so an unset SpeedType field holds it.
 */
using UnityEngine;

public enum SpeedType
{
	ConstantTime,
	ConstantSpeed
}
