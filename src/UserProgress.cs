/*
 * The player's progress per level, in the format the game used before PlayerProgress: the levels
 * reached, each with its high score, stars and play count.
 */
using System.Collections.Generic;
using CYROTO;

public class UserProgress
{
	public List<UserLevel> UserLevelList = new List<UserLevel>();

	/// <summary>A player without progress starts with the first level open.</summary>
	public void GenerateFromPlayerProgress(PlayerProgress progress)
	{
		UserLevelList.Clear();
		foreach (LevelProgress level in progress.levels)
		{
			UserLevelList.Add(new UserLevel() { LevelId = level.levelId, HighScore = level.highScore, Star = level.star, PlayCount = level.playCount });
		}
		if (UserLevelList.Count == 0)
		{
			UserLevelList.Add(new UserLevel() { LevelId = 1 });
		}
	}

	public PlayerProgress ConvertToPlayerProgress()
	{
		PlayerProgress progress = new PlayerProgress();
		foreach (UserLevel level in UserLevelList)
		{
			progress.levels.Add(new LevelProgress() { levelId = level.LevelId, highScore = level.HighScore, star = level.Star, playCount = level.PlayCount });
		}
		return progress;
	}
}

public class UserLevel
{
	public int LevelId;
	public int HighScore;
	public int Star;
	public int PlayCount;
}
