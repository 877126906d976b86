/*
 * Shows a tutorial's guide, named after the tutorial in the localization table, and holds the
 * input until the player taps it away. While it is on, cubes do not combine; when it ends, the
 * start-game boosters are placed and the caller is told. Its commands for the game scene wait in
 * OutputMessageList until the scene reads and clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameScenes;
using GameScenes.Utils.Board;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager inst;
	/// <summary>Shows the level tutorials on every play, not only on the first.</summary>
	public static bool IsAlwaysShow;

	public List<MessageData> OutputMessageList = new List<MessageData>();
	public string GuideText { get; private set; }

	private bool isOn;
	private bool isGuideShown;
	private Action onFinished;

	void Awake()
	{
		inst = this;
	}

	public bool StartTutorial(string tutorialName, BoardData board, Action callback)
	{
		isOn = true;
		onFinished = callback;
		GuideText = Localization.T(tutorialName);
		ShowGuide();
		pushMessage(GameSceneCommandEvent.DisableCubeCombine);
		return true;
	}

	public bool IsOn()
	{
		return isOn;
	}

	public bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		if (!isOn) { return false; }
		if (released)
		{
			isOn = false;
			isGuideShown = false;
			pushMessage(GameSceneCommandEvent.EnableCubeCombine);
			pushMessage(GameSceneCommandEvent.StartSpawnBriefBooster);
			if (onFinished != null) { onFinished(); }
		}
		return true;
	}

	public void HideGuide()
	{
		isGuideShown = false;
	}

	public void ShowGuide()
	{
		if (!isOn || isGuideShown) { return; }
		isGuideShown = true;
		Debug.Log("[tutorial] " + GuideText);
	}

	public void ClearTutorialMessage()
	{
		OutputMessageList.Clear();
	}

	private void pushMessage(GameSceneCommandEvent command)
	{
		OutputMessageList.Add(new MessageData() { EventType = (int)command });
	}
}
