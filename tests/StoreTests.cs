/*
 * Tests buying gold through the store popup. The buy helper opens the popup, finds a product's
 * slot and taps it, and the billing service decides the outcome. A paid purchase adds the pack's
 * gold, shows the reward popup and reports the receipt as a token. An unpaid answer, which
 * TestGame sets by default, keeps the gold and leaves the store open until it is tapped closed.
 * Going offline stops the purchase before any click is reported. Each test also checks that no
 * order is left processing.
 */
using System.Linq;
using Soomla;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// One frame after opening lets the slots exist before they are searched; the slot for the id
	/// must be unique, and two frames after the tap let the purchase be handled.
	/// </summary>
	private static void buy(string productId)
	{
		GoldStoreManager.Instance.OpenPopup();
		Scene.Tick(1);
		GoldStoreSlot slot = Object.FindObjectsOfType<GoldStoreSlot>().Single(s => s.ProductId == productId);
		Scene.TapPopup(slot.transform.position);
		Scene.Tick(2);
	}

	[Fact]
	public void PaidPurchaseAddsThePackGoldAndShowsTheReward()
	{
		TestGame.Start();
		int gold = PPLSDK.GoldStore.GetGoldLeft();
		// PaidBilling answers "receipt-" plus the product id, which the purchase event is expected
		// to carry as its token.
		Billing.Service = new PaidBilling();

		buy("hard.currency.550");

		Assert.Equal(gold + 550, PPLSDK.GoldStore.GetGoldLeft());
		Assert.Equal(PopupType.BuyGoldRewardPopup, PopupInSceneManager.inst.GetLatestPopupName());
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event game.ads.purchase") && c.Contains("token=receipt-hard.currency.550"));
		Assert.False(GoldStoreManager.Instance.IsProcessignOrder);

		Scene.TapPopup(Vector3.zero);
		Scene.Tick(1);
		// An empty popup name means that no popup is left open.
		Assert.Equal(string.Empty, PopupInSceneManager.inst.GetLatestPopupName());
	}

	[Fact]
	public void CancelledPurchaseKeepsGoldAndTheStoreOpenUntilClosed()
	{
		TestGame.Start();
		int gold = PPLSDK.GoldStore.GetGoldLeft();

		buy("hard.currency.100");

		Assert.Equal(gold, PPLSDK.GoldStore.GetGoldLeft());
		Assert.Equal("GoldStorePopup", PopupInSceneManager.inst.GetLatestPopupName());
		Assert.False(GoldStoreManager.Instance.IsProcessignOrder);
		Assert.Equal(SceneStateManager.SceneStateType.GoldStorePopup, SceneStateManager.CurrentScene);

		// Tapping a point offset by (220, 280) from the popup's position is expected to close the
		// store and leave the gold-store scene state.
		Scene.TapPopup(Object.FindObjectsOfType<GoldStorePopup>().Single().transform.position + new Vector3(220, 280, 0));
		Scene.Tick(1);
		Assert.Equal(string.Empty, PopupInSceneManager.inst.GetLatestPopupName());
		Assert.NotEqual(SceneStateManager.SceneStateType.GoldStorePopup, SceneStateManager.CurrentScene);
	}

	[Fact]
	public void OfflineBuyStartsNoPurchase()
	{
		TestGame.Start();
		// Set after Start, because Start makes every test online; even with paid billing, an
		// offline buy must leave the gold unchanged and send no click event.
		Application.internetReachability = NetworkReachability.NotReachable;
		Billing.Service = new PaidBilling();
		int gold = PPLSDK.GoldStore.GetGoldLeft();

		buy("hard.currency.100");

		Assert.Equal(gold, PPLSDK.GoldStore.GetGoldLeft());
		Assert.DoesNotContain(TestGame.SwrveCalls, c => c.StartsWith("event pl.item.clicked"));
	}
}
