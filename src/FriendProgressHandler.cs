/*
 * Where the signed-in player's friends are on the level map: for each level, the friends who have
 * reached it.
 */
using System.Collections.Generic;
using System.Linq;

public class FriendProgressHandler
{
	private static FriendProgressHandler instance;

	public FriendProgressController Controller { get; private set; }

	public static FriendProgressHandler GetInstance()
	{
		if (instance == null)
		{
			instance = new FriendProgressHandler() { Controller = new FriendProgressController() };
		}
		return instance;
	}

	public void Initialize()
	{
		Controller.FriendProgressList = PPLSDK.FriendStore.Friends
			.GroupBy(f => f.LevelId)
			.Select(g => new FriendProgress() { LevelId = g.Key, FriendSocialIds = g.Select(f => f.SocialId).ToList() })
			.ToList();
	}
}

public class FriendProgressController
{
	public List<FriendProgress> FriendProgressList = new List<FriendProgress>();

	/// <summary>The friends on the levels from fromLevelId to toLevelId, one entry per level.</summary>
	public List<FriendProgress> GetFriendProgress(int fromLevelId, int toLevelId)
	{
		return FriendProgressList.Where(p => p.LevelId >= fromLevelId && p.LevelId <= toLevelId).ToList();
	}
}

public class FriendProgress
{
	public int LevelId;
	public List<string> FriendSocialIds;
}
