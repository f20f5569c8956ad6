/*
 * Bike input schemes; GameManager switches the bike to touch on Android.
 */
using UnityEngine;

public enum ControlMode
{
	simple = 1,
	touch = 2,
}
