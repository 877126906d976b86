// Stand-in for the Soomla store SDK and the app store's billing behind it: the game registers its gold packs
// with SoomlaStore.Initialize, and a purchase asks Billing.Service, which stands for the app store. The app
// store here takes no payment, so every purchase comes back unpaid.
using System.Linq;

namespace Soomla
{
	public interface IBillingService
	{
		/// <summary>Returns the purchase token, or null when nothing was paid.</summary>
		string Purchase(string productId);
	}

	public static class Billing
	{
		public static IBillingService Service = new UnpaidBilling();

		private class UnpaidBilling : IBillingService
		{
			public string Purchase(string productId) { return null; }
		}
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets) { assets = storeAssets; }

		internal static VirtualCurrencyPack FindPack(string itemId)
		{
			return assets == null ? null : assets.GetCurrencyPacks().FirstOrDefault(p => p.ItemId == itemId);
		}
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	public class VirtualCurrencyPack
	{
		public string ItemId;
		public int CurrencyAmount;
		public PurchaseType PurchaseType;
	}
}
