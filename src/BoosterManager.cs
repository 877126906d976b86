/*
 * The boosters of the game and the levels whose first clear unlocks them. Start-game boosters are
 * the ones chosen for the next level; each level takes its own copy of the choice.
 */
using System.Collections.Generic;
using System.Linq;

public enum BoosterTypeDef
{
	NoBooster,
	Random_Color_Tilebombs,
	Random_Line_Tilebombs,
	Random_Surround_Tilebombs
}

public class Booster
{
	public BoosterTypeDef BoosterType;
	/// <summary>The level whose first clear unlocks the booster.</summary>
	public int UnlockLevel;
}

public class BoosterManager
{
	public static readonly BoosterManager inst = new BoosterManager();

	private readonly List<Booster> boosters = new List<Booster>()
	{
		new Booster() { BoosterType = BoosterTypeDef.Random_Line_Tilebombs, UnlockLevel = 1 },
		new Booster() { BoosterType = BoosterTypeDef.Random_Surround_Tilebombs, UnlockLevel = 2 },
		new Booster() { BoosterType = BoosterTypeDef.Random_Color_Tilebombs, UnlockLevel = 3 },
	};

	public List<BoosterTypeDef> SelectedStartGameBoosters = new List<BoosterTypeDef>();

	public BoosterTypeDef LatestInGameBoosterUnlock = BoosterTypeDef.NoBooster;

	public List<BoosterTypeDef> GetStartGameBooster()
	{
		return new List<BoosterTypeDef>(SelectedStartGameBoosters);
	}

	/// <summary>Null when clearing the level unlocks no booster.</summary>
	public Booster GetBoosterAvailableAfterLevel(int levelId)
	{
		return boosters.FirstOrDefault(b => b.UnlockLevel == levelId);
	}
}
