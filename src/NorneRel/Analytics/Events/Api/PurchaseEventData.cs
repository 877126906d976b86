/*
 * Carries one in-app purchase to the payment handler. That handler rounds localCurrencyPrice to
 * two decimals in place and then passes this same object to every payment plugin.
 */
using System.Collections.Generic;

namespace NorneRel.Analytics.Events.Api
{
    /// <summary>
    /// Defines the PurchaseEventData class.
    /// </summary>
    public class PurchaseEventData
    {
        /// <summary>
        /// Defines the StoreType.
        /// </summary>
        public enum StoreType
        {
            /// <summary>
            /// The store values are listed in this order, so their underlying integers run from 0
            /// for APPLE to 5 for OTHER. Reordering them changes any stored or cast numbers.
            /// </summary>
            APPLE,
            GOOLGE,
            AMAZON,
            MICROSOFT,
            FACEBOOK,
            OTHER
        }

        /// <summary>
        /// Defines the storeType.
        /// </summary>
        public StoreType storeType;

        /// <summary>
        /// Defines the productId.
        /// </summary>
        public string productId;
        /// <summary>
        /// Defines the localCurrencyType.
        /// </summary>
        public string localCurrencyType;

        /// <summary>
        /// Defines the localCurrencyPrice.
        /// </summary>
        public double localCurrencyPrice;

        /// <summary>
        /// Defines the rewardType.
        /// </summary>
        public string rewardType;
        /// <summary>
        /// Defines the rewardAmount.
        /// </summary>
        public int rewardAmount;

        /// <summary>
        /// Defines the extraData.
        /// </summary>
        public Dictionary<string, object> extraData;
    }
}
