/*
 * The player's items between levels: the hearts that playing a level costs, and whether a level
 * was just passed for the first time.
 */
public class UserItemHandler
{
	private static UserItemHandler instance;

	public UserItemController Controller { get; private set; }

	public static UserItemHandler GetInstance()
	{
		if (instance == null)
		{
			instance = new UserItemHandler() { Controller = new UserItemController() };
		}
		return instance;
	}
}

public class UserItemController
{
	public const int MAX_HEARTS = 5;

	public int Hearts = MAX_HEARTS;
	public bool IsJustPassLevel;
}
