/*
 * One gold offer in the store: shows the pack's gold and price, and its button buys the product.
 */
using UnityEngine;

public class GoldStoreSlot : MonoBehaviour
{
	public string ProductId { get; private set; }

	public Button2D Button
	{
		get { return GetComponent<Button2D>(); }
	}

	public void SetupSlot(string productId, int goldAmount, string mainImgKey, string bonusGrpKey,
			string bonusColorKey, string bonusTextColorHex, string bonusTextString, string promotionGrpKey,
			string promotionColorKey, string promotionTextColorHex, string promotionTextString,
			string buttonColorKey, string price, string oldPrice, string discountTagString,
			bool doLeadingButton, bool doEmphasize)
	{
		ProductId = productId;
		Debug.Log("[store] " + productId + ": " + goldAmount + " gold for " + price + (oldPrice == string.Empty ? string.Empty : " (was " + oldPrice + ")") + " " + bonusTextString);
	}
}
