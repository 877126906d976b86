/*
 * One level: its board, what must be done to win it (objective) and what limits the player
 * (constraint, with objConfig moves or seconds). Counted objectives name the cube types and
 * numbers to reach; scoreTarget holds the scores for one, two and three stars.
 */
using System.Collections.Generic;
using GameScenes.Utils.Board;

public class JNCLevelData
{
	public enum OBJECTIVE
	{
		ReachScore,
		Jelly,
		DropToBottom,
		DestroyCube,
		DefeatBoss
	}

	public enum CONSTRAINT
	{
		MoveCount,
		TimeAttack
	}

	public int id;
	public string boardName;
	public float objConfig;
	public OBJECTIVE objective;
	public CONSTRAINT constraint;
	public List<CubeType> targetType = new List<CubeType>();
	public List<int> targetNumber = new List<int>();
	public List<int> scoreTarget = new List<int>();
	public string backgroundName;
}
