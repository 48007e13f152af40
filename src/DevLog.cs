/*
 * Logging helpers that pass messages, warnings and errors to Unity's console in development builds
 * and drop them in release builds.
 */
using UnityEngine;

public class DevLog
{
	public static void Log(string message)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(message);
		}
	}

	public static void LogWarning(string message)
	{
		if (Debug.isDebugBuild)
		{
			Debug.LogWarning(message);
		}
	}

	public static void LogError(string message)
	{
		if (Debug.isDebugBuild)
		{
			Debug.LogError(message);
		}
	}
}
