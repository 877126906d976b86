/*
 * The flyer that brings the board in at the start of a level. When it has landed it starts the
 * game scene and shows its GUI.
 */
using UnityEngine;
using GameScenes;

public class IntroFlyerPopup : BasePopup
{
	private const float FLY_TIME = 2.5f;

	private float elapsed;

	public override void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < FLY_TIME) { return; }
		Close(string.Empty);
		SceneManager.inst.PushMessageData(new MessageData() { To = (int)SceneStateManager.SceneStateType.GamePlayScene, From = (int)SceneStateManager.SceneStateType.GamePlayScene, EventType = (int)SceneStateManager.GameSceneCommandEvent.SceneStart });
		GameSceneManager.inst.SetShowGUI(true);
	}

	public override bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		return true;
	}
}
