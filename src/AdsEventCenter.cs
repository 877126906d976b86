/*
 * Milestones that ad and attribution partners care about. A viewed screen becomes the current analytics
 * screen; the others go out as custom events.
 */
using System.Collections.Generic;

public class AdsEventCenter
{
	private static AdsEventCenter instance;

	public static AdsEventCenter GetInstance()
	{
		if (instance == null)
		{
			instance = new AdsEventCenter();
		}
		return instance;
	}

	public void ViewedScreen(string screenName)
	{
		StandardEventWrapper.GetInstance().SceneID = screenName;
	}

	public void ViewedContent(string contentType, string contentId, float price)
	{
		AnalyticsHelper.Send("ads.content_viewed", new Dictionary<string, object> { { "type", contentType }, { "id", contentId }, { "price", price } });
	}

	public void AchievedLevel(string levelId)
	{
		AnalyticsHelper.Send("ads.level_achieved", new Dictionary<string, object> { { "level_id", levelId } });
	}

	public void CompletedTutorial()
	{
		AnalyticsHelper.Send("ads.tutorial_completed", new Dictionary<string, object>());
	}

	public void Purchase(string token, string productId, double price)
	{
		AnalyticsHelper.Send("ads.purchase", new Dictionary<string, object> { { "token", token }, { "product_id", productId }, { "price", price } });
	}
}
