/*
 * Forwards warnings to Unity's Debug.LogWarning for scripts that log through Utils.
 */
using UnityEngine;

public static class Utils
{
	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
