/*
 * Data classes for the client config: shop offers with element/value visual settings, time and
 * purchase limits and a product id, plus promotion and video-ad data.
 */
using System.Collections.Generic;

public class ShopConfigData
{
	public class VisualSetting
	{
		public string Element;
		public string Value;
	}
	public class OfferItem
	{
		public List<VisualSetting> VisualSettings;
		public int TimeLimit;
		public int PurchaseLimit;
		public string ProductId;
	}
	public List<OfferItem> OfferItems;
};

public class ClientConfigData
{
    public ShopConfigData ShopConfig;
    public PromotionPackage PromotionPackageData;
    public VideoAdControllerData VideoAdControlData;
};
