/*
 * Sells gold packs through the app store and fills the gold store popup with the configured
 * offers. OnBuyItem waits for the reconnect popup to report "connected", marks an order open, maps
 * the product id to a Soomla pack item id and calls PPLSDK.GoldStore.BuyItem. Of its two
 * callbacks, verifyPurchase records the spend and raises OnVerifySuccess, and purchaseSuccessful
 * shows the reward, raises OnGoldAdded and closes the order. PopulateOffers skips offers whose
 * time or purchase limit is used up.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class GoldStoreManager : MonoBehaviour {
    /// <summary>
    /// Set by the latest Awake, so Instance returns null until one has run.
    /// </summary>
    private static GoldStoreManager instance;

	private ShopConfigManager shopConfigManager;
    private GoldStorePopup goldStorePopup;

	// event
	public class OnGoldAddedEvent : UnityEvent<string, int>{};
	/// <summary>
	/// Raised with the product id and gold amount after a successful purchase; it is created in
	/// Awake, so listeners can only attach after that.
	/// </summary>
	public OnGoldAddedEvent OnGoldAdded;
	public class OnVerifySuccessEvent : UnityEvent<String> { };
    public OnVerifySuccessEvent OnVerifySuccess;

    private Dictionary<string, string> visualSettings = new Dictionary<string, string>();

	/// <summary>
	/// True from the moment a connected buy starts until purchaseSuccessful runs, whatever its
	/// status; while it is set, OnBuyItem returns at once and the popup ignores input.
	/// </summary>
	public bool IsProcessignOrder { get; private set; }

    public static GoldStoreManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;

		this.shopConfigManager = new ShopConfigManager();
        this.OnGoldAdded = new OnGoldAddedEvent();
        this.OnVerifySuccess = new OnVerifySuccessEvent();
    }

    void Start()
    {
    }

	public void Init() {
		this.shopConfigManager.Init();
	}

	void Update() {
	}

	void OnDestroy() {
		this.shopConfigManager.Destroy();
	}

    public void OpenPopup()
    {
        this.goldStorePopup = CreateGoldStorePopup();
        this.goldStorePopup.OnBuyButtonClicked = OnBuyItem;
    }

    public void OnBuyItem(string productId)
    {
		if (this.IsProcessignOrder) { return; }

        PopupInSceneManager.inst.SpawnPopup(PopupType.BuyGoldReconnectPopup, "", status =>
        {
            if (status == "connected")
            {
				this.IsProcessignOrder = true;

                AnalyticsHelper.getInstance().SelectGold(productId);
				AdsEventCenter.GetInstance().ViewedContent("Gold", productId,
					(float)shopConfigManager.GetPrice(productId));
                string itemId = GetItemIdFromProductId(productId);
                PPLSDK.GoldStore.BuyItem(itemId, purchaseSuccessful, verifyPurchase);
            }
            else
            {
                Debug.LogWarning("connection failed: " + status);
            }
        });
    }

    /// <summary>
    /// Returns the ItemId of the first market-bought pack whose ProductId matches, or null when
    /// none does; packs bought another way are skipped.
    /// </summary>
    string GetItemIdFromProductId(string productId)
    {
        VirtualCurrencyPack[] goldPacks = GoldStore.StoreAssets.GetCurrencyPacks();
        foreach (var pack in goldPacks)
        {
            PurchaseWithMarket purchaseMethod = pack.PurchaseType as PurchaseWithMarket;
            if (purchaseMethod != null && purchaseMethod.MarketItem.ProductId == productId)
            {
                return pack.ItemId;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs the success path without the store: it gives 100 gold, reports the grant, and passes a
    /// 100-gold success result to purchaseSuccessful.
    /// </summary>
    void mockPurchase()
    {
        PPLSDK.GoldStore.GiveGold(100);
        PPLSDK.GoldStore.GoldSyncController.reportAddGold(100, "Editor Debug");

        SoomlaGoldItem goldItem = new SoomlaGoldItem(100, "hard.currency." + 100, 0d, null);
        PurchaseResult result = PurchaseResultFactory.CreateSuccess(goldItem);

        purchaseSuccessful(result);
    }

    void verifyPurchase(int amount, string productId, double price, Dictionary<string, string> extraData)
    {
        Debug.LogWarning("GoldStoreManager.verifyPurchase Price: " + price + " Amount: " + amount);
		// Only a positive price is reported as a store purchase, and then extraData must hold a
		// "token" key because the indexer throws on a missing one; the spend total is updated for
		// any price, including 0.
		if (price > 0) {
			AdsEventCenter.GetInstance().Purchase (extraData ["token"], productId, price);
		}

		StandardEventWrapper.GetInstance().UpdateSpentMoney((float)price);

        OnVerifySuccess.Invoke(productId);
    }

    void purchaseSuccessful(PurchaseResult result)
    {
        Debug.LogWarning("GoldStoreManager.purchaseSuccessful Result: " + result);
        switch (result.status)
        {
            case PurchaseStatus.SUCCESS:
                PopupInSceneManager.inst.SpawnPopup(
                    PopupType.BuyGoldRewardPopup, result.goldItem.CurrencyAmount.ToString(),
						x => {
							PopupInSceneManager.inst.DespawnPopup(this.goldStorePopup, false, false);
						}
                    );
				this.OnGoldAdded.Invoke(result.goldItem.ProductId, result.goldItem.CurrencyAmount);

                break;
            case PurchaseStatus.CANCELED:
				Debug.LogWarning("buy gold canceled");
                // do nothing
                break;
            case PurchaseStatus.ERROR:
                Debug.LogWarning("buy gold error");
                break;
        }

		// Cleared after every outcome, including cancel and error, so the next buy can start.
		this.IsProcessignOrder = false;
    }

    private GoldStorePopup CreateGoldStorePopup()
    {
        return PopupInSceneManager.inst.SpawnPopup("GoldStorePopup", "") as GoldStorePopup;
    }

    public void PopulateOffers(GoldStorePopup popup = null)
    {
        this.goldStorePopup = popup;
		foreach (var offerItem in this.shopConfigManager.ShopConfig.OfferItems)
		{
			// calculate remain time
			int secondsUntilOfferExpired = int.MaxValue;
			if (offerItem.TimeLimit > 0)
			{
				secondsUntilOfferExpired = this.shopConfigManager.GetSecondsUntilOfferExpired(offerItem.ProductId);
			}
			// calculate remain purchases
			int remainingPurchaseLimit = int.MaxValue;
			if (offerItem.PurchaseLimit > 0 )
			{
				remainingPurchaseLimit = this.shopConfigManager.GetRemainingPurchaseLimit(offerItem.ProductId);
			}
			// int.MaxValue stands for no limit, so an offer is hidden only when a checked limit
			// comes back as exactly 0; with TimeLimit 0, for example, the expiry lookup is skipped
			// and the offer stays listed.
			if (secondsUntilOfferExpired == 0 || remainingPurchaseLimit == 0)
			{
				continue;
			}
			// One dictionary is reused for every offer, and AddOfferItem reads it before the next
			// Clear. Element names must be unique within an offer, since Dictionary.Add throws on
			// a repeated key.
			this.visualSettings.Clear();
			foreach (var item in offerItem.VisualSettings)
			{
				visualSettings.Add(item.Element, item.Value);
			}
			goldStorePopup.AddOfferItem(offerItem.ProductId,
                new GoldStorePopup.GetProductPriceText(this.shopConfigManager.GetPriceText),
                visualSettings);
		}
    }
}
