/*
 * Binds the converter to a Swrve wrapper: user ids, named events and user updates go through
 * ISwrveWrapper after each payload value is turned into a string, while purchases go to the
 * store-specific Swrve IAP calls instead of a custom event.
 */
using System.Collections.Generic;
using NorneRel.Analytics.Events.Impl;
using Swrve.IAP;

namespace NorneRel.Analytics.Events.Api
{
    public class SwrvePluginConverter : BaseAnalyticsPluginConverter
    {
		private ISwrveWrapper swrveWrapper;

		public SwrvePluginConverter(ISwrveWrapper swrveWrapper)
		{
			this.swrveWrapper = swrveWrapper;
		}

        /// <summary>
        /// Copies each entry through Value.ToString(), so each value must be non-null and numbers
        /// are formatted by the current culture.
        /// </summary>
        private Dictionary<string, string> ConvertToString(Dictionary<string, object> dict){
            var result = new Dictionary<string, string>();
            foreach (var item in dict)
            {
                result.Add(item.Key, item.Value.ToString());
            }
            return result;
        }

        public override void SetId(string userId)
		{
			swrveWrapper.ChangeUserId(userId);
		}

        public override void SendCustomEvent(CustomEventData eventData)
        {
            swrveWrapper.NamedEvents(eventData.eventName, ConvertToString(eventData.eventPayload));
        }

        public override void UpdateUserData(UserData userData)
        {
			swrveWrapper.UserUpdate(ConvertToString(userData));
        }

		/// <summary>
		/// Replaces the base custom event entirely. Apple purchases need extraData entries
		/// receiptBase64 and transactionId, Google ones need token and signature, and any other
		/// store gets a plain purchase without receipt data.
		/// </summary>
		public override void IapEvent(PurchaseEventData purchaseEventData)
        {
			if(purchaseEventData.storeType == PurchaseEventData.StoreType.APPLE)
			{
				swrveWrapper.IapApplePurchase(
				    purchaseEventData.productId, 
			        purchaseEventData.localCurrencyPrice, 
			        purchaseEventData.localCurrencyType,
			        new IapRewards(purchaseEventData.rewardType, purchaseEventData.rewardAmount),
			        Base64EncodedReceipt.FromString(purchaseEventData.extraData["receiptBase64"].ToString()),
			        purchaseEventData.extraData["transactionId"].ToString());
			}
            else if(purchaseEventData.storeType == PurchaseEventData.StoreType.GOOLGE )
			{
				swrveWrapper.IapGooglePurchase(
				    purchaseEventData.productId, 
			        purchaseEventData.localCurrencyPrice, 
			        purchaseEventData.localCurrencyType,
			        new IapRewards(purchaseEventData.rewardType, purchaseEventData.rewardAmount),
				    purchaseEventData.extraData["token"].ToString(),
				    purchaseEventData.extraData["signature"].ToString());
			}
			else{
				swrveWrapper.IapPurchase(
				    purchaseEventData.productId, 
			        purchaseEventData.localCurrencyPrice, 
			        purchaseEventData.localCurrencyType,
			        new IapRewards(purchaseEventData.rewardType, purchaseEventData.rewardAmount));
			}
        }
    }
}
