/*
 * Shows the gold offers as a vertical list of slots and routes taps to the buy handler. On Start
 * it asks GoldStoreManager to fill it, shows the player's gold and records the screen view and
 * scene state. The element/value visual settings of each offer are parsed into slot parameters,
 * with defaults for absent or unparsable values. Input is ignored while an order is open, and the
 * close button is checked before the slots. A close can also arrive as a scene-state message,
 * which is polled every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class GoldStorePopup : SnapCenterPopup {
	public delegate string GetProductPriceText(string productId);

    [SerializeField]
    private Transform slotPrefab;
    [SerializeField]
    private Transform contentGrp;
    [SerializeField]
    private Button2D closeButton;
    [SerializeField]
    private TextMesh goldAmount;

    /// <summary>
    /// Holds one entry per added slot, in the order they were added, and ProcessInput checks them
    /// in that order.
    /// </summary>
    private  List<GoldStoreSlot> itemSlots = new List<GoldStoreSlot>();
    public UnityEngine.Events.UnityAction<string> OnBuyButtonClicked;

    public override void Start()
	{
		base.Start();

        GoldStoreManager.Instance.PopulateOffers(this);
        this.OnBuyButtonClicked = GoldStoreManager.Instance.OnBuyItem;
		this.closeButton.Start();
		this.closeButton.EnableButton(true);
		this.closeButton.Initialize();
		this.goldAmount.text = PPLSDK.GoldStore.GetGoldLeft().ToString();
		AdsEventCenter.GetInstance().ViewedScreen("GoldScreen");

		SceneStateManager.SetCurrentSceneState(SceneStateManager.SceneStateType.GoldStorePopup);
	}

	public override bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		// Returning false without calling base leaves the input unconsumed while an order is open.
		if (GoldStoreManager.Instance.IsProcessignOrder) { return false; }

		if (this.closeButton.ProcessInput(pressed, hold, released, ray))
		{
			this.closePopup();

			return true;
		}

		// The first slot whose button takes the input starts a buy for its product and stops the
		// search.
		foreach (var slot in this.itemSlots)
		{
            if (slot.Button.ProcessInput(pressed, hold, released, ray))
            {
                this.OnBuyButtonClicked(slot.ProductId);
                return true;
            }
		}

		return base.ProcessInput(pressed, hold, released, ray);
	}

	/// <summary>
	/// Returns to the previous scene before despawning, then tells the promo manager that the shop
	/// closed.
	/// </summary>
	private void closePopup() {
        SceneStateManager.SwitchToPreviousScene();
		PopupInSceneManager.inst.DespawnPopup(this, false, false);
		AdsPromoManager.GetInstance().TriggerCloseGoldShop();

	}
	/// <summary>
	/// Builds one slot from the prefab, places it and adds it to itemSlots so that it receives
	/// input.
	/// </summary>
	public void AddOfferItem(string productId, int goldAmount, string mainImgKey, string bonusGrpKey,
            string bonusColorKey, string bonusTextColorHex, string bonusTextString, string promotionGrpKey,
            string promotionColorKey, string promotionTextColorHex, string promotionTextString,
			string buttonColorKey, string price, string oldPrice, string discountTagString,
			bool doLeadingButton, bool doEmphasize) {
		Transform slotObj = Object.Instantiate(this.slotPrefab);
		slotObj.SetParent(contentGrp, false);
		// Slots stack downward 130 units apart, starting from y = -50 at x = 250. childCount
		// already includes the new slot, so the first gets -50 and the third -310. Every child of
		// contentGrp counts, so any other children push the slots lower.
		slotObj.localPosition = new Vector3(250, -50 + (contentGrp.childCount - 1) * -130, 0);
		slotObj.GetComponent<GoldStoreSlot>().SetupSlot(productId, goldAmount, mainImgKey, bonusGrpKey, bonusColorKey, bonusTextColorHex,
            bonusTextString, promotionGrpKey, promotionColorKey, promotionTextColorHex, promotionTextString,
			buttonColorKey, price, oldPrice, discountTagString,
			doLeadingButton, doEmphasize); 
		this.itemSlots.Add(slotObj.GetComponent<GoldStoreSlot>());
	}
	/// <summary>
	/// Starts each parameter from an empty or false default and takes the price from getPrice. It
	/// then overrides each parameter whose key appears in visualSettings; unknown keys are ignored.
	/// </summary>
	public void AddOfferItem(string productId, GetProductPriceText getPrice, Dictionary<string, string> visualSettings) {
		int goldAmount = 0;
		string mainImgKey = string.Empty;
		string bonusGrpKey = string.Empty;
		string bonusColorKey = string.Empty;
		string bonusTextColorHex = string.Empty;
		string bonusTextString = string.Empty;
		string promotionGrpKey = string.Empty;
		string promotionColorKey = string.Empty;
		string promotionTextColorHex = string.Empty;
		string promotionTextString = string.Empty;
		string buttonColorKey = string.Empty;
		string price = getPrice(productId);
		string oldPrice = string.Empty;
		string discountTagString = string.Empty;
		bool doLeadingButton = false;
		bool doEmphasize = false;

		foreach (var visualSetting in visualSettings) {
		    switch (visualSetting.Key) {
		        case "GoldAmount":
		            // A missing or non-numeric value leaves goldAmount at 0, because TryParse
		            // writes 0 on failure.
		            int.TryParse(visualSetting.Value, out goldAmount);
		            break;
               case "MainImgKey":
                   mainImgKey = visualSetting.Value;
                   break;
		        case "BonusGrpKey":
		            bonusGrpKey = visualSetting.Value;
		            break;
		        case "BonusColorKey":
		            bonusColorKey = visualSetting.Value;
		            break;
		        case "BonusTextColorHex":
		            bonusTextColorHex = visualSetting.Value;
		            break;
		        case "BonusTextString":
		            bonusTextString = visualSetting.Value;
		            break;
		        case "PromotionGrpKey":
		            promotionGrpKey = visualSetting.Value;
		            break;
		        case "PromotionColorKey":
		            promotionColorKey= visualSetting.Value;
		            break;
		        case "PromotionTextColorHex":
		            promotionTextColorHex = visualSetting.Value;
		            break;
		        case "PromotionTextString":
		            promotionTextString = visualSetting.Value;
		            break;
		        case "ButtonColorKey":
		            buttonColorKey = visualSetting.Value;
		            break;
		        case "CrossedOutProductId":
		            // Shows another product's price as the struck-out old price; an empty value
		            // means no old price is shown.
		            if (string.IsNullOrEmpty(visualSetting.Value)) {
		                oldPrice = string.Empty;
		            } else {
		                oldPrice = getPrice(visualSetting.Value);
		            }
		            break;
		        case "DiscountTagString":
		            discountTagString = visualSetting.Value;
		            break;
		        case "DoLeadingButton":
		            // bool.TryParse accepts "true" or "false" in any letter case; anything else
		            // leaves the value false.
		            bool.TryParse(visualSetting.Value, out doLeadingButton);
		            break;
		        case "DoEmphasize":
		            bool.TryParse(visualSetting.Value, out doEmphasize);
		            break;
		    }
		}
		this.AddOfferItem(productId, goldAmount, mainImgKey, bonusGrpKey, bonusColorKey, bonusTextColorHex, bonusTextString,
		    promotionGrpKey, promotionColorKey, promotionTextColorHex,
			promotionTextString, buttonColorKey, price, oldPrice, discountTagString, doLeadingButton, doEmphasize);
	}
    public override void Update()
    {
        base.Update();
        // Polled every frame, so a close request sent through SceneStateManager takes effect while
        // the popup is open.
        CheckSceneStateMessage();
    }

    private void CheckSceneStateMessage()
    {
        List<MessageData> MSG = SceneStateManager.GetMessageDataListFromDestination((int)SceneStateManager.SceneStateType.GoldStorePopup);
        if (MSG != null && MSG.Count > 0)
        {
            Utils.LogWarning("GoldStorePopup.CheckSceneStateMessage() MSG.Count: " + MSG.Count);
            foreach (MessageData msg in MSG)
            {
                if (msg.EventType == (int)SceneEvent.Close)
                {
                    Utils.LogWarning("GoldStorePopup.CheckSceneStateMessage() msg.EventType: SceneEvent.Close");
                    closePopup();
                }
            }
            // Clears every message for this destination, not only Close ones, so each message is
            // handled once.
            SceneStateManager.ClearMessageDataFromDestination((int)SceneStateManager.SceneStateType.GoldStorePopup);
        }
    }
}
