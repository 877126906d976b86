/*
 * The symbols of the board files: one letter for the cube on a cell ('.' for none), then 'm' for
 * mud or 't' for tar under it; a time bomb's letter is followed by its countdown.
 */
using System.Collections.Generic;

namespace GameScenes.Utils.Board
{
	public static class BoardSymbolUtil
	{
		public const char EMPTY = '.';
		public const char MUD = 'm';
		public const char TAR = 't';

		private static readonly Dictionary<char, CubeType> cubeSymbols = new Dictionary<char, CubeType>();

		public static void InitialBoardSymbolData()
		{
			cubeSymbols.Clear();
			cubeSymbols.Add('R', CubeType.Red);
			cubeSymbols.Add('G', CubeType.Green);
			cubeSymbols.Add('B', CubeType.Blue);
			cubeSymbols.Add('Y', CubeType.Yellow);
			cubeSymbols.Add('P', CubeType.Purple);
			cubeSymbols.Add('F', CubeType.Fruit);
			cubeSymbols.Add('T', CubeType.TimeBomb);
			cubeSymbols.Add('H', CubeType.HorizontalTilebomb);
			cubeSymbols.Add('V', CubeType.VerticalTilebomb);
			cubeSymbols.Add('S', CubeType.SurroundTileBomb);
			cubeSymbols.Add('C', CubeType.SuperTileBomb);
		}

		public static CubeType GetCubeType(char symbol)
		{
			return cubeSymbols[symbol];
		}
	}
}
