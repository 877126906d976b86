/*
 * The cells of a board: the cube standing on each, if any, and the layers of mud (1) or tar (2)
 * under it. Column 0 is on the left, row 0 at the top.
 */
using UnityEngine;

namespace GameScenes.Utils.Board
{
	public enum CubeType
	{
		Red,
		Green,
		Blue,
		Yellow,
		Purple,
		Fruit,
		TimeBomb,
		HorizontalTilebomb,
		VerticalTilebomb,
		SurroundTileBomb,
		SuperTileBomb,
		TargetTile1,
		TargetTile2
	}

	public class Cube
	{
		public CubeType Type;
		/// <summary>Moves left before a time bomb explodes.</summary>
		public int Countdown;

		public bool IsColor
		{
			get { return Type <= CubeType.Purple; }
		}

		public bool IsTileBomb
		{
			get { return Type >= CubeType.HorizontalTilebomb && Type <= CubeType.SuperTileBomb; }
		}
	}

	public class BoardData
	{
		public readonly int Width;
		public readonly int Height;
		public readonly Cube[,] Cubes;
		public readonly int[,] Tiles;
		/// <summary>Where the top-left corner of the board stands in the world.</summary>
		public Vector3 GlobalPosition;

		public BoardData(int width, int height)
		{
			Width = width;
			Height = height;
			Cubes = new Cube[width, height];
			Tiles = new int[width, height];
		}

		public int GetTotalMudAndTarInBoard()
		{
			int total = 0;
			foreach (int layers in Tiles)
			{
				if (layers > 0) { total++; }
			}
			return total;
		}
	}
}
