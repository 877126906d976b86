/*
 * Reads the shop's offers from the app file ClientConfig.xml and keeps their limits: a time-limited
 * offer runs for its TimeLimit seconds from Init, and a limited offer can be bought PurchaseLimit
 * times, counted from the verified purchases. Prices come from the store's gold packs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Soomla.Store;

public class ShopConfigManager
{
	private const string CONFIG_FILE = "ClientConfig.xml";

	private DateTime offerStartTime;
	private readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public ShopConfigData ShopConfig { get; private set; }

	public void Init()
	{
		ShopConfig = XML.DeserializeObject<ClientConfigData>(FileManager.LoadAppFile(CONFIG_FILE)).ShopConfig;
		offerStartTime = DateTime.UtcNow;
		GoldStoreManager.Instance.OnVerifySuccess.AddListener(onVerifySuccess);
	}

	public void Destroy()
	{
		GoldStoreManager.Instance.OnVerifySuccess.RemoveListener(onVerifySuccess);
	}

	/// <summary>0 for a product that no gold pack sells.</summary>
	public double GetPrice(string productId)
	{
		foreach (VirtualCurrencyPack pack in GoldStore.StoreAssets.GetCurrencyPacks())
		{
			PurchaseWithMarket market = pack.PurchaseType as PurchaseWithMarket;
			if (market != null && market.MarketItem.ProductId == productId)
			{
				return market.MarketItem.Price;
			}
		}
		return 0d;
	}

	public string GetPriceText(string productId)
	{
		return "$" + GetPrice(productId).ToString("0.00", CultureInfo.InvariantCulture);
	}

	public int GetSecondsUntilOfferExpired(string productId)
	{
		int elapsed = (int)(DateTime.UtcNow - offerStartTime).TotalSeconds;
		return Math.Max(0, getOffer(productId).TimeLimit - elapsed);
	}

	public int GetRemainingPurchaseLimit(string productId)
	{
		int bought;
		purchaseCounts.TryGetValue(productId, out bought);
		return Math.Max(0, getOffer(productId).PurchaseLimit - bought);
	}

	private ShopConfigData.OfferItem getOffer(string productId)
	{
		return ShopConfig.OfferItems.First(o => o.ProductId == productId);
	}

	private void onVerifySuccess(string productId)
	{
		int bought;
		purchaseCounts.TryGetValue(productId, out bought);
		purchaseCounts[productId] = bought + 1;
	}
}
