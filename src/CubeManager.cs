/*
 * Keeps the state shared by the cubes of the board: the countdown of the time bomb closest to
 * exploding, 0 when no time bomb is on the board.
 */
public class CubeManager
{
	public static readonly CubeManager inst = new CubeManager();

	public int TimeBombCountDown;
}
