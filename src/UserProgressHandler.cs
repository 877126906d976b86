/*
 * Holds the player's progress for the game and saves it through the backend's progress store. A
 * level is unlocked once it has an entry; a won level gets one star per score target reached, and
 * at least one.
 */
using System;
using System.Linq;
using CYROTO;

public class UserProgressHandler
{
	private static UserProgressHandler instance;

	public UserProgressController Controller { get; private set; }

	public static UserProgressHandler GetInstance()
	{
		if (instance == null)
		{
			instance = new UserProgressHandler() { Controller = new UserProgressController() };
		}
		return instance;
	}
}

public class UserProgressController
{
	private UserProgress model;

	public void SetUserDataModel(UserProgress progress)
	{
		model = progress;
	}

	private UserLevel getLevel(int levelId)
	{
		return model.UserLevelList.FirstOrDefault(l => l.LevelId == levelId);
	}

	public int GetLevelHighScore(int levelId)
	{
		UserLevel level = getLevel(levelId);
		return level == null ? 0 : level.HighScore;
	}

	/// <summary>Returns defaultValue for a level that is not unlocked.</summary>
	public int GetLevelStar(int levelId, int defaultValue = 0)
	{
		UserLevel level = getLevel(levelId);
		return level == null ? defaultValue : level.Star;
	}

	public int GetLevelPlayCount(int levelId)
	{
		UserLevel level = getLevel(levelId);
		return level == null ? 0 : level.PlayCount;
	}

	/// <summary>With refresh set, the progress is first read again from the store.</summary>
	public int GetLastUnlockedNodeId(bool refresh)
	{
		if (refresh)
		{
			model.GenerateFromPlayerProgress(CYROTO.CYROTO.PlayerProgressStore.GetPlayerProgress());
		}
		return model.UserLevelList.Max(l => l.LevelId);
	}

	/// <summary>Records a won level's score; the high score and stars only ever rise.</summary>
	public void SetLevelHighScore(int levelId, int score)
	{
		UserLevel level = getLevel(levelId);
		if (level == null)
		{
			level = new UserLevel() { LevelId = levelId };
			model.UserLevelList.Add(level);
		}
		int star = Math.Max(1, LevelDataManager.GetLevelData(levelId).scoreTarget.Count(target => score >= target));
		level.HighScore = Math.Max(level.HighScore, score);
		level.Star = Math.Max(level.Star, star);
		save();
	}

	/// <summary>Opens the level after levelId, if there is one.</summary>
	public void UnlockNextLevel(int levelId)
	{
		if (LevelDataManager.GetLevelData(levelId + 1) == null || getLevel(levelId + 1) != null)
		{
			return;
		}
		model.UserLevelList.Add(new UserLevel() { LevelId = levelId + 1 });
		save();
	}

	private void save()
	{
		CYROTO.CYROTO.PlayerProgressStore.SavePlayerProgress(model.ConvertToPlayerProgress());
	}
}
