/*
 * Tests how game-side analytics calls reach their receivers. Purchases go through the payment
 * helper and are checked as lines recorded by the Swrve wrapper. Opened links are checked both in
 * the URL list and as click events. An AppsFlyer attribution message is sent by method name and
 * must reach a C# event. TestGame.Start clears the recorded Swrve calls after startup, so each
 * assertion sees only what its own test produced.
 */
using System.Collections.Generic;
using NorneRel.Analytics.Events.Api;
using NorneRel.Analytics.Events.Impl;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	/// <summary>
	/// Every purchase uses the same product, price and reward, so the expected lines differ only in
	/// the store prefix and the store's extra fields.
	/// </summary>
	private static void pay(PurchaseEventData.StoreType store, Dictionary<string, object> extraData)
	{
		AnalyticsGenericEventHelper.GetInstance().Payment.IapEvent(new PurchaseEventData()
		{
			storeType = store, productId = "hard.currency.100", localCurrencyPrice = 0.985, localCurrencyType = "USD",
			rewardType = "gold", rewardAmount = 100, extraData = extraData
		});
	}

	[Fact]
	public void EachStorePurchaseReachesSwrveAsItsOwnKind()
	{
		TestGame.Start();

		pay(PurchaseEventData.StoreType.APPLE, new Dictionary<string, object>() { { "receiptBase64", "UkVD" }, { "transactionId", "t1" } });
		pay(PurchaseEventData.StoreType.GOOLGE, new Dictionary<string, object>() { { "token", "tok" }, { "signature", "sig" } });
		// With null extras the expected line has neither a store prefix nor extra fields, so null
		// extraData must be accepted.
		pay(PurchaseEventData.StoreType.AMAZON, null);

		// The 0.985 price is expected to appear as 0.99 in every line.
		Assert.Equal(new[]
		{
			"apple purchase hard.currency.100 0.99 USD reward 100 gold receipt UkVD transaction t1",
			"google purchase hard.currency.100 0.99 USD reward 100 gold token tok signature sig",
			"purchase hard.currency.100 0.99 USD reward 100 gold",
		}, TestGame.SwrveCalls);
	}

	[Fact]
	public void OpenedLinkIsReportedUnlessToldNot()
	{
		TestGame.Start();

		ApplicationHelper.OpenURL("http://localhost/a");
		// Passing false still opens the link but is expected to send no click event, which is why
		// exactly one click event is asserted.
		ApplicationHelper.OpenURL("http://localhost/b", false);

		// TestGame.Start does not clear openedURLs, so only the last two entries are compared.
		Assert.Equal(new[] { "http://localhost/a", "http://localhost/b" }, Application.openedURLs.GetRange(Application.openedURLs.Count - 2, 2));
		Assert.Single(TestGame.SwrveCalls, c => c.StartsWith("event pl.item.clicked {item_id=http://localhost/"));
	}

	[Fact]
	public void AttributionMessageReachesItsListener()
	{
		TestGame.Start();
		string received = null;
		AppsFlyerTrackerCallbacks.GetInstance().OnAppOpenAttributionEvent += data => received = data;

		// SendMessage calls the receiver by method name with the string argument, which must
		// arrive unchanged at the handler subscribed above.
		AppsFlyerTrackerCallbacks.GetInstance().gameObject.SendMessage("onAppOpenAttribution", "campaign=x");

		Assert.Equal("campaign=x", received);
	}
}
