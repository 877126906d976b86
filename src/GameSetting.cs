/*
 * The player's settings, kept in the user file GameSetting.xml. Load makes them current as inst; Save
 * writes inst back.
 */
public class GameSetting
{
	private const string FILE_NAME = "GameSetting.xml";

	public static GameSetting inst;

	public bool soundOn = true;
	public bool musicOn = true;
	/// <summary>Set after a won level, so the heart spent on it is handed back.</summary>
	public bool ReturnHeart;

	public static void Load()
	{
		string xml = FileManager.LoadUserFile(FILE_NAME);
		inst = xml == string.Empty ? new GameSetting() : XML.DeserializeObject<GameSetting>(xml);
	}

	public static void Save()
	{
		FileManager.SaveUserFile(FILE_NAME, XML.SerializeObject<GameSetting>(inst), false, string.Empty, null, false);
	}
}

/// <summary>
/// Fixed tuning values of the game.
/// </summary>
public class GameConfig
{
	public static readonly GameConfig inst = new GameConfig();

	/// <summary>Seconds the end of a level waits before the result is given.</summary>
	public float EndGameDelay = 1f;
}
