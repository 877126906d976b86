/*
 * The levels shipped in the app file LevelData.xml, and the one the player chose to play.
 */
using System.Collections.Generic;

public static class LevelDataManager
{
	private const string LEVEL_FILE = "LevelData.xml";

	private static List<JNCLevelData> levels;

	public static int SelectedLevelId = 1;

	/// <summary>Null for a level that does not exist.</summary>
	public static JNCLevelData GetLevelData(int levelId)
	{
		if (levels == null)
		{
			levels = XML.DeserializeObject<List<JNCLevelData>>(FileManager.LoadAppFile(LEVEL_FILE));
		}
		return levels.Find(l => l.id == levelId);
	}

	public static JNCLevelData GetSelectedLevelData()
	{
		return GetLevelData(SelectedLevelId);
	}
}
