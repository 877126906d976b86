/*
 * The board of a level, read from the app file Boards/<name>.txt. Cubes stand on a grid of
 * CELL_SIZE cells whose top-left corner is this object's position. The player drags a cube onto a
 * neighbouring cell: onto an empty cell it moves there, onto a cube of its own colour the two
 * combine and clear every cube of that colour joined to it, and a tile bomb explodes where it
 * lands. A cleared cube scores SCORE_PER_CUBE, counts for the level's targets and wears one layer
 * off the mud or tar under it. Each move counts against the move limit and the time bombs'
 * countdowns. Cubes then fall one cell per frame until the board settles; a fruit that reaches the
 * bottom row is collected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameScenes;
using GameScenes.Utils.Board;
using Analytics;

public class BoardManager : MonoBehaviour
{
	public const float CELL_SIZE = 100f;
	private const int SCORE_PER_CUBE = 10;
	private const int SCORE_PER_MOVE_LEFT = 50;
	private const float START_BOMB_INTERVAL = 0.2f;

	public List<int> GameTarget = new List<int>();
	/// <summary>Moves or seconds left.</summary>
	public float GameConstraint;
	public int Score;
	public int MoveUsed { get; private set; }
	public int JellyCount { get; private set; }
	public int JellyMaxCount { get; private set; }
	public bool EnableCubeCombine = true;
	/// <summary>Set once a drag has made its move; the drag then does nothing until released.</summary>
	public bool EnableForceReleaseInput;

	private BoardData board;
	private Match3Flow.GameState gameState;
	private bool isCubeFalling;
	private bool isTimeBombExploded;
	private int selectedColumn = -1;
	private int selectedRow;
	private List<Vector2> movementRange;
	private bool isPlayingIdle;
	/// <summary>The moves the boss waits before it strikes.</summary>
	private int bossConstraint;

	private JNCLevelData levelData
	{
		get { return GameSceneManager.inst.CurrentLevelData; }
	}

	public void LoadBoardData(string boardName)
	{
		string[][] rows = FileManager.LoadAppFile("Boards/" + boardName + ".txt")
			.Split('\n')
			.Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			.Where(cells => cells.Length > 0)
			.ToArray();
		board = new BoardData(rows[0].Length, rows.Length);
		for (int row = 0; row < board.Height; row++)
		{
			for (int column = 0; column < board.Width; column++)
			{
				string symbol = rows[row][column];
				if (symbol[0] != BoardSymbolUtil.EMPTY)
				{
					string countdown = new string(symbol.Skip(1).TakeWhile(char.IsDigit).ToArray());
					board.Cubes[column, row] = new Cube() { Type = BoardSymbolUtil.GetCubeType(symbol[0]), Countdown = countdown.Length > 0 ? int.Parse(countdown) : 0 };
				}
				board.Tiles[column, row] = symbol.IndexOf(BoardSymbolUtil.TAR) > 0 ? 2 : symbol.IndexOf(BoardSymbolUtil.MUD) > 0 ? 1 : 0;
				JellyCount += board.Tiles[column, row];
			}
		}
		JellyMaxCount = JellyCount;
		gameState = Match3Flow.GameState.WaitForUserInput;
		updateTimeBombCountDown();
		LevelStatUtil.Reset();
	}

	public void ClearAllBoardData()
	{
		board = null;
		selectedColumn = -1;
		MoveUsed = 0;
		JellyCount = 0;
		JellyMaxCount = 0;
		isCubeFalling = false;
		isTimeBombExploded = false;
	}

	/// <summary>
	/// The first hit selects the cube under the pointer and returns whether there was one; once the
	/// drag reaches a neighbouring cell the move is made.
	/// </summary>
	public bool HitTest(Vector2 inputPosition, Ray ray)
	{
		if (EnableForceReleaseInput) { return true; }
		int column, row;
		bool onBoard = cellAt(ray.origin, out column, out row);
		if (selectedColumn < 0)
		{
			if (!onBoard || board.Cubes[column, row] == null) { return false; }
			selectedColumn = column;
			selectedRow = row;
			gameState = Match3Flow.GameState.ProcessInput;
			return true;
		}
		if (onBoard && Math.Abs(column - selectedColumn) + Math.Abs(row - selectedRow) == 1)
		{
			makeMove(selectedColumn, selectedRow, column, row);
			EnableForceReleaseInput = true;
		}
		return true;
	}

	public void ReleaseDragMouse()
	{
		selectedColumn = -1;
		if (gameState == Match3Flow.GameState.ProcessInput)
		{
			gameState = Match3Flow.GameState.WaitForUserInput;
		}
	}

	/// <summary>Shows the cells a selected cube can move to; null hides them.</summary>
	public void RenderMovementRange(List<Vector2> range)
	{
		movementRange = range;
	}

	private bool cellAt(Vector3 point, out int column, out int row)
	{
		column = (int)Math.Floor((point.x - transform.position.x) / CELL_SIZE);
		row = (int)Math.Floor((transform.position.y - point.y) / CELL_SIZE);
		return board != null && column >= 0 && row >= 0 && column < board.Width && row < board.Height;
	}

	private void makeMove(int fromColumn, int fromRow, int toColumn, int toRow)
	{
		Cube cube = board.Cubes[fromColumn, fromRow];
		Cube target = board.Cubes[toColumn, toRow];
		SwapType swapType;
		if (cube.IsTileBomb)
		{
			board.Cubes[fromColumn, fromRow] = null;
			explode(cube.Type, toColumn, toRow, target);
			swapType = SwapType.BoosterSwap;
		}
		else if (target == null)
		{
			board.Cubes[toColumn, toRow] = cube;
			board.Cubes[fromColumn, fromRow] = null;
			swapType = cube.Type == CubeType.TimeBomb ? SwapType.TimeBombSwap : SwapType.BaseSwap;
		}
		else if (EnableCubeCombine && cube.IsColor && target.Type == cube.Type)
		{
			board.Cubes[fromColumn, fromRow] = null;
			collect(cube.Type);
			foreach (int[] cell in connectedCells(toColumn, toRow))
			{
				clearCell(cell[0], cell[1]);
			}
			AudioManager.inst.PlayCubeCombineSound();
			swapType = SwapType.DragSwap;
		}
		else
		{
			return;
		}

		MoveUsed++;
		if (levelData.constraint == JNCLevelData.CONSTRAINT.MoveCount)
		{
			GameConstraint--;
		}
		foreach (Cube bomb in timeBombs())
		{
			bomb.Countdown--;
			isTimeBombExploded |= bomb.Countdown <= 0;
		}
		updateTimeBombCountDown();
		LevelStatUtil.AddCount(swapType);
		gameState = Match3Flow.GameState.ResolveBoard;
	}

	/// <summary>The cells joined to the given one through cubes of its colour, itself included.</summary>
	private List<int[]> connectedCells(int column, int row)
	{
		CubeType type = board.Cubes[column, row].Type;
		List<int[]> cells = new List<int[]>() { new[] { column, row } };
		bool[,] seen = new bool[board.Width, board.Height];
		seen[column, row] = true;
		for (int i = 0; i < cells.Count; i++)
		{
			foreach (int[] next in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
			{
				int c = cells[i][0] + next[0], r = cells[i][1] + next[1];
				if (c < 0 || r < 0 || c >= board.Width || r >= board.Height || seen[c, r]) { continue; }
				seen[c, r] = true;
				if (board.Cubes[c, r] != null && board.Cubes[c, r].Type == type)
				{
					cells.Add(new[] { c, r });
				}
			}
		}
		return cells;
	}

	/// <summary>
	/// A horizontal bomb clears its row, a vertical one its column, a surround bomb the cells around
	/// it, and a super bomb every cube of the colour it lands on. Fruits withstand explosions.
	/// </summary>
	private void explode(CubeType bombType, int column, int row, Cube target)
	{
		for (int c = 0; c < board.Width; c++)
		{
			for (int r = 0; r < board.Height; r++)
			{
				bool hit;
				switch (bombType)
				{
					case CubeType.HorizontalTilebomb: hit = r == row; break;
					case CubeType.VerticalTilebomb: hit = c == column; break;
					case CubeType.SurroundTileBomb: hit = Math.Abs(c - column) <= 1 && Math.Abs(r - row) <= 1; break;
					default: hit = (c == column && r == row) || (target != null && target.IsColor && board.Cubes[c, r] != null && board.Cubes[c, r].Type == target.Type); break;
				}
				if (hit && (board.Cubes[c, r] == null || board.Cubes[c, r].Type != CubeType.Fruit))
				{
					clearCell(c, r);
				}
			}
		}
	}

	private void clearCell(int column, int row)
	{
		Cube cube = board.Cubes[column, row];
		if (cube != null)
		{
			board.Cubes[column, row] = null;
			collect(cube.Type);
		}
		if (board.Tiles[column, row] > 0)
		{
			board.Tiles[column, row]--;
			JellyCount--;
		}
	}

	private void collect(CubeType type)
	{
		Score += SCORE_PER_CUBE;
		for (int i = 0; i < GameTarget.Count && i < levelData.targetType.Count; i++)
		{
			if (levelData.targetType[i] == type) { GameTarget[i]++; }
		}
	}

	private IEnumerable<Cube> timeBombs()
	{
		return board.Cubes.Cast<Cube>().Where(c => c != null && c.Type == CubeType.TimeBomb);
	}

	private void updateTimeBombCountDown()
	{
		CubeManager.inst.TimeBombCountDown = timeBombs().Select(c => c.Countdown).DefaultIfEmpty(0).Min();
	}

	/// <summary>
	/// One frame of the board: time runs down on time-attack levels, cubes fall one cell, and once
	/// none falls the fruits on the bottom row are collected. True when the board has settled.
	/// </summary>
	public bool UpdateData()
	{
		if (board == null) { return false; }
		if (levelData.constraint == JNCLevelData.CONSTRAINT.TimeAttack)
		{
			GameConstraint = Math.Max(0f, GameConstraint - Time.deltaTime);
		}
		isCubeFalling = false;
		for (int row = board.Height - 2; row >= 0; row--)
		{
			for (int column = 0; column < board.Width; column++)
			{
				if (board.Cubes[column, row] != null && board.Cubes[column, row + 1] == null)
				{
					board.Cubes[column, row + 1] = board.Cubes[column, row];
					board.Cubes[column, row] = null;
					isCubeFalling = true;
				}
			}
		}
		for (int column = 0; column < board.Width && !isCubeFalling; column++)
		{
			Cube cube = board.Cubes[column, board.Height - 1];
			if (cube != null && cube.Type == CubeType.Fruit)
			{
				board.Cubes[column, board.Height - 1] = null;
				collect(CubeType.Fruit);
				isCubeFalling = true;
			}
		}
		if (!isCubeFalling && gameState == Match3Flow.GameState.ResolveBoard)
		{
			gameState = Match3Flow.GameState.WaitForUserInput;
		}
		return !isCubeFalling;
	}

	public float GetPercentageOfCompletion()
	{
		float done, total;
		switch (levelData.objective)
		{
			case JNCLevelData.OBJECTIVE.ReachScore:
				done = Score;
				total = levelData.scoreTarget[0];
				break;
			case JNCLevelData.OBJECTIVE.Jelly:
				done = JellyMaxCount - JellyCount;
				total = JellyMaxCount;
				break;
			default:
				done = GameTarget.Select((count, i) => Math.Min(count, levelData.targetNumber[i])).Sum();
				total = levelData.targetNumber.Sum();
				break;
		}
		return total > 0 ? Mathf.Clamp(100f * done / total, 0f, 100f) : 100f;
	}

	/// <summary>True once every target of the level is reached.</summary>
	public bool ObjectiveCleared()
	{
		return GameTarget.Select((count, i) => count >= levelData.targetNumber[i]).All(reached => reached);
	}

	public bool HasUnprocessedTileBombs()
	{
		return board.Cubes.Cast<Cube>().Any(c => c != null && c.IsTileBomb);
	}

	/// <summary>Explodes one tile bomb left on the board per call; true when none is left.</summary>
	public bool ProcessBonusSequence()
	{
		for (int column = 0; column < board.Width; column++)
		{
			for (int row = 0; row < board.Height; row++)
			{
				Cube cube = board.Cubes[column, row];
				if (cube != null && cube.IsTileBomb)
				{
					board.Cubes[column, row] = null;
					explode(cube.Type, column, row, null);
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>Turns one move left into score per call; true while moves remain.</summary>
	public bool ProcessMoveCompensation()
	{
		GameConstraint--;
		Score += SCORE_PER_MOVE_LEFT;
		return GameConstraint > 0;
	}

	public void SetupNewConstraintForBoss(int constraint)
	{
		bossConstraint = constraint;
	}

	/// <summary>Turns random colour cubes into the given bombs, one every START_BOMB_INTERVAL.</summary>
	public IEnumerator CreateBombForStartBooster(List<CubeType> bombTypes)
	{
		foreach (CubeType bombType in bombTypes)
		{
			List<int[]> colorCells = new List<int[]>();
			for (int column = 0; column < board.Width; column++)
			{
				for (int row = 0; row < board.Height; row++)
				{
					if (board.Cubes[column, row] != null && board.Cubes[column, row].IsColor) { colorCells.Add(new[] { column, row }); }
				}
			}
			if (colorCells.Count == 0) { yield break; }
			int[] cell = colorCells[UnityEngine.Random.Range(0, colorCells.Count)];
			board.Cubes[cell[0], cell[1]] = new Cube() { Type = bombType };
			yield return new WaitForSeconds(START_BOMB_INTERVAL);
		}
	}

	public void AddTimeBombValues(int value)
	{
		foreach (Cube bomb in timeBombs())
		{
			bomb.Countdown += value;
		}
		updateTimeBombCountDown();
	}

	/// <summary>In-game boosters are picked in the GUI, which offers none on this board.</summary>
	public bool IsBoosterTriggered()
	{
		return false;
	}

	public bool CheckNoTimeLimitationBooster()
	{
		return false;
	}

	public bool IsBoardReady()
	{
		return board != null;
	}

	public bool IsWaitingForCubeFall()
	{
		return isCubeFalling;
	}

	public bool IsTimeBombExploding()
	{
		return isTimeBombExploded;
	}

	public BoardData GetCurrentBoardData()
	{
		return board;
	}

	public Match3Flow.GameState GetCurrentGameState()
	{
		return gameState;
	}

	public void SetparentGlobalPositionToBoardData()
	{
		board.GlobalPosition = transform.position;
	}

	public void StartPlayRandomActiveIdleSubState()
	{
		isPlayingIdle = true;
	}

	public void StopRandomActiveIdleSubState()
	{
		isPlayingIdle = false;
	}

	public void DestroyPool()
	{
		board = null;
		CubeManager.inst.TimeBombCountDown = 0;
	}
}
