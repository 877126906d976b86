/*
 * Plays levels through simulated drags and checks the outcome. The tests cover a win that saves
 * the high score and stars, unlocks the next level, posts to the feed, reports success and opens
 * the debrief popup. They also cover a repeat win that posts nothing, a loss on running out of
 * moves, a level won by its fruit target, drags that count as no move, cubes settling after a
 * move, and start boosters placed as tile bombs. Scene provides the input and the frame ticks, and
 * GameSceneManager exposes the static board, score and constraint state that the tests read.
 */
using System.Linq;
using GameScenes;
using GameScenes.Utils.Board;
using Xunit;

public class LevelPlayTests
{
	/// <summary>
	/// Each move is four numbers passed to Scene.Drag as a start cell and an end cell; after the
	/// moves, 600 frames are advanced so the end-of-level handling has run before the caller
	/// inspects the result.
	/// </summary>
	private static GameSceneManager play(int level, params int[][] moves)
	{
		GameSceneManager game = Scene.PlayLevel(level);
		foreach (int[] move in moves) { Scene.Drag(move[0], move[1], move[2], move[3]); }
		Scene.Tick(600);
		return game;
	}

	/// <summary>
	/// On level 1 these three moves are expected to score 60 and earn 2 stars.
	/// </summary>
	private static readonly int[][] winningMoves = { new[] { 0, 0, 1, 0 }, new[] { 2, 0, 3, 0 }, new[] { 0, 1, 1, 1 } };

	[Fact]
	public void ReachingTheScoreWinsAndSavesProgressFeedAndAnalytics()
	{
		TestGame.Start();
		TestGame.Login();

		GameSceneManager game = play(1, winningMoves);

		Assert.Equal(GameSceneState.Win, game.GameSceneCurrentState);
		var levels = CYROTO.CYROTO.PlayerProgressStore.GetPlayerProgress().levels;
		Assert.Equal(60, levels.Single(l => l.levelId == 1).highScore);
		Assert.Equal(2, levels.Single(l => l.levelId == 1).star);
		Assert.Contains(levels, l => l.levelId == 2);
		Assert.Contains(CYROTO.CYROTO.SocialHelper.Posts, p => p.Contains(":complete level ") && p.EndsWith("levelNo=1&starGained=2"));
		// Winning level 1 is also expected to post a Random_Line_Tilebombs booster unlock.
		Assert.Contains(CYROTO.CYROTO.SocialHelper.Posts, p => p.EndsWith("booster=Random_Line_Tilebombs"));
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event game.level.success") && c.Contains("score=60"));
		Assert.Equal(PopupType.DebriefPopup, PopupInSceneManager.inst.GetLatestPopupName());
	}

	[Fact]
	public void WinningAnAlreadyClearedLevelPostsNothing()
	{
		TestGame.Start();
		TestGame.Login();
		play(1, winningMoves);
		// The tap dismisses the first win, and the first win's posts are cleared so that any post
		// found afterwards could only come from the second win.
		Scene.Tap(UnityEngine.Vector3.zero);
		CYROTO.CYROTO.SocialHelper.Posts.Clear();

		GameSceneManager game = play(1, winningMoves);

		Assert.Equal(GameSceneState.Win, game.GameSceneCurrentState);
		Assert.Empty(CYROTO.CYROTO.SocialHelper.Posts);
	}

	[Fact]
	public void RunningOutOfMovesBelowTheScoreLoses()
	{
		TestGame.Start();

		// The third move is expected to leave the score below the target, giving a loss with a
		// high score of 0 and 50 percent completion reported.
		GameSceneManager game = play(1, new[] { 0, 0, 1, 0 }, new[] { 2, 0, 1, 0 }, new[] { 1, 0, 0, 0 });

		Assert.Equal(GameSceneState.Lose, game.GameSceneCurrentState);
		Assert.Equal(0, UserProgressHandler.GetInstance().Controller.GetLevelHighScore(1));
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event game.level.failed") && c.Contains("percent_complete=50"));
		Assert.Equal(PopupType.FailConfirmPopup, PopupInSceneManager.inst.GetLatestPopupName());
	}

	[Fact]
	public void FruitReachingTheBottomWinsBeforeMovesRunOut()
	{
		TestGame.Start();

		GameSceneManager game = play(2, new[] { 0, 1, 1, 1 }, new[] { 0, 2, 1, 2 });

		Assert.Equal(GameSceneState.Win, game.GameSceneCurrentState);
		// Level 2 is won early with target {1}, and GameConstraint is expected to read 2
		// afterwards.
		Assert.Equal(new[] { 1 }, GameSceneManager.GameTarget);
		Assert.Equal(2f, GameSceneManager.GameConstraint);
	}

	[Fact]
	public void DraggingOntoAnotherColourOrAFarCellIsNoMove()
	{
		TestGame.Start();
		Scene.PlayLevel(1);

		// A drag onto another colour and a drag to a cell two steps away must both leave the score
		// at 0, level 1's constraint at 3 and the red cube in place.
		Scene.Drag(0, 0, 0, 1);
		Scene.Drag(0, 0, 2, 0);

		Assert.Equal(0, GameSceneManager.Score);
		Assert.Equal(3f, GameSceneManager.GameConstraint);
		Assert.Equal(CubeType.Red, GameSceneManager.CurrentBoardManager.GetCurrentBoardData().Cubes[0, 0].Type);
	}

	[Fact]
	public void MovedCubesFallIntoEmptyCells()
	{
		TestGame.Start();
		Scene.PlayLevel(1);

		// After this one drag, cells [0,0] and [1,0] are expected to be empty, red cubes are
		// expected at [0,1] and [1,1], and the score is expected to be 20.
		Scene.Drag(0, 1, 1, 1);

		Cube[,] cubes = GameSceneManager.CurrentBoardManager.GetCurrentBoardData().Cubes;
		Assert.Null(cubes[0, 0]);
		Assert.Equal(CubeType.Red, cubes[0, 1].Type);
		Assert.Null(cubes[1, 0]);
		Assert.Equal(CubeType.Red, cubes[1, 1].Type);
		Assert.Equal(20, GameSceneManager.Score);
	}

	[Fact]
	public void ChosenStartBoostersBecomeBombsAfterTheTutorial()
	{
		TestGame.Start();
		// TestGame.Start does not reset the booster selection, so it is cleared in finally even if
		// the level fails to start, keeping it out of later tests.
		BoosterManager.inst.SelectedStartGameBoosters.Add(BoosterTypeDef.Random_Line_Tilebombs);
		try
		{
			Scene.PlayLevel(1);
		}
		finally
		{
			BoosterManager.inst.SelectedStartGameBoosters.Clear();
		}

		var cubes = GameSceneManager.CurrentBoardManager.GetCurrentBoardData().Cubes.Cast<Cube>().Where(c => c != null).Select(c => c.Type).ToList();
		// A single Random_Line_Tilebombs choice is expected to place both a horizontal and a
		// vertical tile bomb that are still waiting to be processed.
		Assert.Contains(CubeType.HorizontalTilebomb, cubes);
		Assert.Contains(CubeType.VerticalTilebomb, cubes);
		Assert.True(GameSceneManager.CurrentBoardManager.HasUnprocessedTileBombs());
	}
}
