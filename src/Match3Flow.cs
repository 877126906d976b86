/*
 * The steps of the board's turn: waiting for the player, following a drag, and letting the board
 * settle after a move.
 */
public static class Match3Flow
{
	public enum GameState
	{
		WaitForUserInput,
		ProcessInput,
		ResolveBoard
	}
}
