// Starts the game for each test on a fresh save folder, signed out, online, with the app store
// answering unpaid; the example's Scene plays the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using Soomla;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	private static readonly IBillingService unpaidStore = Billing.Service;

	public static List<string> SwrveCalls
	{
		get { return ((PrintingSwrveWrapper)SwrvePluginHelper.GetInstance().GetSwrveWrapper()).Calls; }
	}

	public static void Start(Action beforeStart = null)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Billing.Service = unpaidStore;
		CYROTO.CYROTO.Logout();
		CYROTO.CYROTO.SocialHelper.Posts.Clear();
		if (beforeStart != null) { beforeStart(); }
		Scene.StartGame();
		SwrveCalls.Clear();
	}

	public static void Login()
	{
		LoginHelper.GetInstance().Login(success => { });
	}
}

/// <summary>The app store answering that the player paid, which only tests may set.</summary>
public class PaidBilling : IBillingService
{
	public string Purchase(string productId) { return "receipt-" + productId; }
}
