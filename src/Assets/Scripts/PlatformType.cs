/*
 * Tells the two mobile platforms, Android and iOS, apart.
 */
using UnityEngine;

public enum PlatformType
{
	Android,
	IOS
}
