// Stand-in for the Swrve analytics SDK and its plugin helper. Nothing is sent anywhere: the wrapper prints
// each call it gets (user id, named event with payload, user update, purchase) and keeps it in Calls, so a
// run shows what would be sent. GetUserInfoFromFB stands in for the Facebook profile lookup and answers with
// the signed-in player's name and id, or null when nobody is signed in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Swrve.IAP
{
	public class IapRewards
	{
		private readonly string currency;
		private readonly long amount;
		public IapRewards(string currency, long amount) { this.currency = currency; this.amount = amount; }
		public override string ToString() { return amount + " " + currency; }
	}

	public class Base64EncodedReceipt
	{
		private string receipt;
		public static Base64EncodedReceipt FromString(string receipt) { return new Base64EncodedReceipt { receipt = receipt }; }
		public override string ToString() { return receipt; }
	}
}

public interface ISwrveWrapper
{
	void ChangeUserId(string userId);
	void NamedEvents(string name, Dictionary<string, string> payload);
	void UserUpdate(Dictionary<string, string> attributes);
	void IapApplePurchase(string productId, double price, string currency, Swrve.IAP.IapRewards rewards, Swrve.IAP.Base64EncodedReceipt receipt, string transactionId);
	void IapGooglePurchase(string productId, double price, string currency, Swrve.IAP.IapRewards rewards, string purchaseData, string signature);
	void IapPurchase(string productId, double price, string currency, Swrve.IAP.IapRewards rewards);
}

public class PrintingSwrveWrapper : ISwrveWrapper
{
	public readonly List<string> Calls = new List<string>();

	private void Record(string call)
	{
		Calls.Add(call);
		Console.WriteLine("[swrve] " + call);
	}

	private static string Format(Dictionary<string, string> values)
	{
		return "{" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}";
	}

	public void ChangeUserId(string userId) { Record("user " + userId); }
	public void NamedEvents(string name, Dictionary<string, string> payload) { Record("event " + name + " " + Format(payload)); }
	public void UserUpdate(Dictionary<string, string> attributes) { Record("user update " + Format(attributes)); }

	public void IapApplePurchase(string productId, double price, string currency, Swrve.IAP.IapRewards rewards, Swrve.IAP.Base64EncodedReceipt receipt, string transactionId)
	{
		Record("apple purchase " + productId + " " + price + " " + currency + " reward " + rewards + " receipt " + receipt + " transaction " + transactionId);
	}

	public void IapGooglePurchase(string productId, double price, string currency, Swrve.IAP.IapRewards rewards, string purchaseData, string signature)
	{
		Record("google purchase " + productId + " " + price + " " + currency + " reward " + rewards + " token " + purchaseData + " signature " + signature);
	}

	public void IapPurchase(string productId, double price, string currency, Swrve.IAP.IapRewards rewards)
	{
		Record("purchase " + productId + " " + price + " " + currency + " reward " + rewards);
	}
}

public class SwrvePluginHelper
{
	private static SwrvePluginHelper instance;
	private readonly ISwrveWrapper wrapper = new PrintingSwrveWrapper();

	public static SwrvePluginHelper GetInstance()
	{
		return instance ?? (instance = new SwrvePluginHelper());
	}

	public ISwrveWrapper GetSwrveWrapper() { return wrapper; }

	public static void GetUserInfoFromFB(Action<Dictionary<string, string>> callback)
	{
		callback(CYROTO.CYROTO.IsLoggedIn
			? new Dictionary<string, string> { { "name", CYROTO.CYROTO.SocialName }, { "id", PPLSDK.SocialUserId } }
			: null);
	}
}
