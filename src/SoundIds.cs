/*
 * Sound ids. AudioManager keeps the effects of all six groups in one lookup keyed by the integer value,
 * so every group has its own range of ids and no value repeats: common 1000s, adventure 2000s, gameplay
 * 3000s, booster 4000s, boss 5000s, combo streak 6000s. BGM values index the music clips.
 */
public enum COMMON_SOUNDS
{
	ButtonTap = 1001,
}

public enum ADVENTURE_SOUNDS
{
	NodeUnlock = 2001,
}

public enum GAMEPLAY_SOUNDS
{
	CubeCombineVar01 = 3001,
	CubeCombineVar02 = 3002,
	CubeCombineVar03 = 3003,
	CubeCombineVar04 = 3004,
	/// <summary>Played by GameSceneManager once the board has flown in.</summary>
	BoardLanded = 3032,
}

public enum BOOSTER_SOUNDS
{
	BoosterUse = 4001,
}

public enum BOSS_SOUNDS
{
	BossHit = 5001,
}

public enum COMBO_STREAK
{
	Combo = 6001,
}

public enum BGM
{
	NONE,
	GAMEPLAY,
}
