/*
 * Runs the given action between two readings of the realtime clock since startup.
 */
using System;
using UnityEngine;

internal class FunctionChecker
{
	internal static void TimePerformanceCheck(Action testFunc)
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		testFunc();
		float realtimeSinceStartup2 = Time.realtimeSinceStartup;
	}
}
