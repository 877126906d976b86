/*
 * Shows the promotion set up for a moment of play. No promotion is configured for closing the gold
 * shop, so that moment is only logged.
 */
using UnityEngine;

public class AdsPromoManager
{
	private static AdsPromoManager instance;

	public static AdsPromoManager GetInstance()
	{
		if (instance == null)
		{
			instance = new AdsPromoManager();
		}
		return instance;
	}

	public void TriggerCloseGoldShop()
	{
		Debug.Log("AdsPromoManager.TriggerCloseGoldShop: no promotion");
	}
}
