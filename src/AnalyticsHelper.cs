/*
 * The game's own analytics calls. Each is forwarded to the analytics fan-out: a Facebook login becomes
 * the standard login event, a gold pick or a visited link an item click on the current screen, and the
 * rest custom events whose payload carries the call's arguments.
 */
using System.Collections.Generic;
using NorneRel.Analytics.Events.Api;
using NorneRel.Analytics.Events.Impl;

public class AnalyticsHelper
{
	private static AnalyticsHelper instance;

	public static AnalyticsHelper getInstance()
	{
		if (instance == null)
		{
			instance = new AnalyticsHelper();
		}
		return instance;
	}

	/// <summary>
	/// Sends one custom event; AnalyticsGenericEventHelper adds the game prefix to its name.
	/// </summary>
	public static void Send(string eventName, Dictionary<string, object> payload)
	{
		AnalyticsGenericEventHelper.GetInstance().SendCustomEvent(new CustomEventData { eventName = eventName, eventPayload = payload });
	}

	public void FBLogin()
	{
		StandardEventWrapper.GetInstance().LoginEvent();
	}

	public void FBLogout()
	{
		Send("facebook.logout", new Dictionary<string, object>());
	}

	public void HeartOut()
	{
		Send("heart.out", new Dictionary<string, object>());
	}

	public void SelectGold(string productId)
	{
		AnalyticsGenericEventHelper.GetInstance().Interaction.SendItemClickedEvent(productId, StandardEventWrapper.GetInstance().SceneID);
	}

	public void VisitLink(string url)
	{
		AnalyticsGenericEventHelper.GetInstance().Interaction.SendItemClickedEvent(url, StandardEventWrapper.GetInstance().SceneID);
	}

	public void LevelSuccess(int score, int moveUsed, string moveLimit, int playCount, int topScoreTarget,
		int baseSwaps, int dragSwaps, int threeAndForceSwaps, int boosterSwaps, int timeBombSwaps, float medianMoveSeconds)
	{
		Dictionary<string, object> payload = SwapPayload(baseSwaps, dragSwaps, threeAndForceSwaps, boosterSwaps, timeBombSwaps, medianMoveSeconds);
		payload.Add("score", score);
		payload.Add("move_used", moveUsed);
		payload.Add("move_limit", moveLimit);
		payload.Add("play_count", playCount);
		payload.Add("score_target", topScoreTarget);
		Send("level.success", payload);
	}

	public void LevelFailed(int score, float percentComplete,
		int baseSwaps, int dragSwaps, int threeAndForceSwaps, int boosterSwaps, int timeBombSwaps, float medianMoveSeconds)
	{
		Dictionary<string, object> payload = SwapPayload(baseSwaps, dragSwaps, threeAndForceSwaps, boosterSwaps, timeBombSwaps, medianMoveSeconds);
		payload.Add("score", score);
		payload.Add("percent_complete", percentComplete);
		Send("level.failed", payload);
	}

	private static Dictionary<string, object> SwapPayload(int baseSwaps, int dragSwaps, int threeAndForceSwaps, int boosterSwaps, int timeBombSwaps, float medianMoveSeconds)
	{
		return new Dictionary<string, object>
		{
			{ "base_swaps", baseSwaps },
			{ "drag_swaps", dragSwaps },
			{ "three_and_force_swaps", threeAndForceSwaps },
			{ "booster_swaps", boosterSwaps },
			{ "time_bomb_swaps", timeBombSwaps },
			{ "median_move_seconds", medianMoveSeconds },
		};
	}
}
