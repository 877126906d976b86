/*
 * Play statistics of the current level for analytics: how many moves of each kind were made, and
 * how long the player took over each move.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
	public enum ScreenType
	{
		GameScreen
	}

	public enum SwapType
	{
		BaseSwap,
		DragSwap,
		ThreeAndForceSwap,
		BoosterSwap,
		TimeBombSwap
	}

	public static class LevelStatUtil
	{
		private static readonly Dictionary<SwapType, int> counts = new Dictionary<SwapType, int>();
		private static readonly List<float> moveSeconds = new List<float>();
		private static bool isStopped;
		private static float lastMoveTime;

		public static void Reset()
		{
			counts.Clear();
			moveSeconds.Clear();
			isStopped = false;
			lastMoveTime = Time.time;
		}

		/// <summary>Moves after StopCount, such as those of the end bonus, are not counted.</summary>
		public static void AddCount(SwapType swapType)
		{
			if (isStopped) { return; }
			counts[swapType] = GetCountValue(swapType) + 1;
			moveSeconds.Add(Time.time - lastMoveTime);
			lastMoveTime = Time.time;
		}

		public static void StopCount()
		{
			isStopped = true;
		}

		public static int GetCountValue(SwapType swapType)
		{
			int count;
			counts.TryGetValue(swapType, out count);
			return count;
		}

		/// <summary>The median of the seconds taken per move; 0 before the first move.</summary>
		public static float GetMoveMediantValue()
		{
			if (moveSeconds.Count == 0) { return 0f; }
			List<float> sorted = moveSeconds.OrderBy(c => c).ToList();
			int middle = sorted.Count / 2;
			return sorted.Count % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2f;
		}
	}
}
