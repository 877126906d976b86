/*
 * Picks the goals to remind the player of: the unfinished ones, the closest to done first.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameScenes.Utils.Board
{
	public class GoalObjectiveData
	{
		public List<CubeType> ObjectiveType;
		public int CurrentNumber;
		public int TargetNumber;
		public int RemainTarget;
	}

	public static class GoalRemindingUtil
	{
		/// <summary>How many times the goals were reminded since the last reset.</summary>
		public static int ShowGoalRemindingTypeCount { get; private set; }

		public static void ResetShowGoalRemindingTypeCount()
		{
			ShowGoalRemindingTypeCount = 0;
		}

		/// <summary>The cubes whose clearing counts for a goal of the given type.</summary>
		public static List<CubeType> GetRelateCubeTypeForGoalReminding(CubeType objectiveType)
		{
			return new List<CubeType>() { objectiveType };
		}

		public static List<GoalObjectiveData> ShowGoalObjectiveForPauseMenu(List<GoalObjectiveData> objectives, BoardData board)
		{
			ShowGoalRemindingTypeCount++;
			return objectives.OrderBy(o => o.RemainTarget).ToList();
		}
	}
}
