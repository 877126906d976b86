/*
 * The phases of a level, and the commands the tutorial sends to the game scene.
 */
namespace GameScenes
{
	public enum GameSceneState
	{
		Start,
		LoadLevel,
		Play,
		Pause,
		BonusTime,
		Win,
		Lose
	}

	public enum GameSceneCommandEvent
	{
		DisableCubeCombine,
		EnableCubeCombine,
		StartSpawnBriefBooster
	}
}
