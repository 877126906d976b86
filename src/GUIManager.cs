/*
 * The heads-up display of a level: moves or time left, the targets, the goal reminder and the
 * hourglass. It keeps what it shows as text and refreshes it from the board every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameScenes;
using GameScenes.Utils.Board;

public class GUIManager : MonoBehaviour
{
	public static GUIManager inst;

	public bool IsShown { get; private set; }
	public string MoveText { get; private set; }
	public string TargetText { get; private set; }
	public string GoalReminderText { get; private set; }
	public float HourGlassPercent { get; private set; }

	void Awake()
	{
		inst = this;
	}

	void Update()
	{
		if (GameSceneManager.CurrentBoardManager == null || !GameSceneManager.CurrentBoardManager.IsBoardReady()) { return; }
		DisplayMoveCountInGuage1();
		SetupDisplayTargetPanelNumber();
	}

	/// <summary>Fits the display to the screen's width in game units.</summary>
	public void UpdateLayout()
	{
		transform.localPosition = new Vector3(Screen.width / Main.APP_SCALE / 2, transform.localPosition.y, transform.localPosition.z);
	}

	public void SetShowGUI(bool show)
	{
		IsShown = show;
	}

	public void DisplayMoveCountInGuage1()
	{
		MoveText = ((int)GameSceneManager.GameConstraint).ToString();
	}

	/// <summary>Reached over needed for each target, or the score for score levels.</summary>
	public void SetupDisplayTargetPanelNumber()
	{
		JNCLevelData level = GameSceneManager.inst.CurrentLevelData;
		TargetText = level.targetNumber.Count == 0 ? GameSceneManager.Score.ToString()
			: string.Join(" ", GameSceneManager.GameTarget.Select((count, i) => level.targetType[i] + " " + count + "/" + level.targetNumber[i]));
	}

	/// <summary>The start-game boosters show on the board as bombs, so there is no icon to show.</summary>
	public void ShowBoosterIcon()
	{
	}

	/// <summary>The display holds no in-game booster buttons, so no input is taken.</summary>
	public bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		return false;
	}

	public void UnSelectAllBooster()
	{
	}

	public void ShowGoalReminder(List<GoalObjectiveData> goals)
	{
		GoalReminderText = string.Join(", ", goals.Select(g => g.RemainTarget + " " + string.Join("/", g.ObjectiveType)));
		Debug.Log("[gui] goal: " + GoalReminderText);
	}

	public void PlayNoMove()
	{
		Debug.Log("[gui] no move left");
	}

	public void ShowPlusFiveMoveAnimation()
	{
		Debug.Log("[gui] +5 moves");
	}

	public void ForceHourGlassToIdle(float percent)
	{
		HourGlassPercent = percent;
	}
}
