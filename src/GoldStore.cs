/*
 * The gold packs sold through the app store.
 */
using Soomla.Store;

public static class GoldStore
{
	/// <summary>
	/// A single shared instance; Main hands it to SoomlaStore.Initialize during Awake.
	/// </summary>
	public static readonly GoldStoreAssets StoreAssets = new GoldStoreAssets();
}

public class GoldStoreAssets : IStoreAssets
{
	/// <summary>
	/// Each pack pairs an item id with a store product id, the gold granted and the price.
	/// </summary>
	private readonly VirtualCurrencyPack[] packs =
	{
		createPack("gold_pack_100", "hard.currency.100", 100, 0.99),
		createPack("gold_pack_550", "hard.currency.550", 550, 4.99),
		createPack("gold_pack_1200", "hard.currency.1200", 1200, 9.99),
	};

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return packs;
	}

	/// <summary>
	/// Builds a pack paid for with real money through the app store.
	/// </summary>
	private static VirtualCurrencyPack createPack(string itemId, string productId, int amount, double price)
	{
		return new VirtualCurrencyPack() { ItemId = itemId, CurrencyAmount = amount, PurchaseType = new PurchaseWithMarket(new MarketItem(productId, price)) };
	}
}
