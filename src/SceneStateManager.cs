/*
 * Tracks which scene or popup the player is in, with a history for going back, and holds the
 * messages addressed to each of them until the receiver reads and clears its list.
 */
using System.Collections.Generic;

public static class SceneStateManager
{
	public enum SceneStateType
	{
		None,
		GamePlayScene,
		GoldStorePopup,
		GiveupComfirmPopup
	}

	public enum GameSceneCommandEvent
	{
		SceneStart,
		ShowOption,
		OptionComfirm,
		NoMoveWarning,
		WinGame,
		LoseGame,
		ReShuffle,
		AddMoreConstrain,
		RemoveGui,
		ShowGameCallback
	}

	private static readonly Stack<SceneStateType> history = new Stack<SceneStateType>();
	private static readonly Dictionary<int, List<MessageData>> messages = new Dictionary<int, List<MessageData>>();

	public static SceneStateType CurrentScene { get; private set; }

	/// <summary>Setting the current state again leaves the history as it is.</summary>
	public static void SetCurrentSceneState(SceneStateType state)
	{
		if (state == CurrentScene) { return; }
		history.Push(CurrentScene);
		CurrentScene = state;
	}

	public static void SwitchToPreviousScene()
	{
		CurrentScene = history.Count > 0 ? history.Pop() : SceneStateType.None;
	}

	/// <summary>Queues a message for the scene or popup given by its To.</summary>
	public static void PushMessageData(MessageData data)
	{
		if (!messages.ContainsKey(data.To)) { messages[data.To] = new List<MessageData>(); }
		messages[data.To].Add(data);
	}

	/// <summary>Returns null when nothing is queued for the destination.</summary>
	public static List<MessageData> GetMessageDataListFromDestination(int destination)
	{
		List<MessageData> list;
		return messages.TryGetValue(destination, out list) ? list : null;
	}

	public static void ClearMessageDataFromDestination(int destination)
	{
		messages.Remove(destination);
	}
}

/// <summary>A command sent from one scene state to another, with optional arguments.</summary>
public class MessageData
{
	public int To;
	public int From;
	public int EventType;
	public List<object> Data = new List<object>();
}

public enum SceneEvent
{
	Close
}
