/*
 * The contracts between AnalyticsGenericEventHelper and its plugins: one interface for the three
 * primitive calls every plugin takes, one for the category handlers that subscribe plugins, and one per
 * event category, each with the members BaseAnalyticsPluginConverter implements.
 */
using System.Collections.Generic;

namespace NorneRel.Analytics.Events.Api
{
    /// <summary>
    /// Any plugin handed to RegisterPlugin must implement all three members; the category
    /// interfaces below do not extend this one.
    /// </summary>
    public interface IAnalyticsPlugin
    {
        void SetId(string userId);
        void SendCustomEvent(CustomEventData eventData);
        void UpdateUserData(UserData userData);
    }

    public interface IAnalyticsPluginEventHandler
    {
        void RegisterPlugin(IAnalyticsPlugin analyticsPlugin);
        void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin);
    }

    public interface IAnalyticsPaymentEvent
    {
        void IapEvent(PurchaseEventData purchaseEventData);
    }

    public interface IAnalyticsVirtualEconomyEvents
    {
        /// <summary>
        /// C# takes default values from the type named at the call site, so a call through this
        /// interface that leaves out levelId passes null whatever default an implementation
        /// declares.
        /// </summary>
        void SendVirtualItemSpecialOfferPresentedEvent(string offerId, string screenId, string levelId = null);
        void SendVirtualItemSpecialOfferAcceptedEvent(string offerId, string screenId, string levelId = null);
        void SendVirtualItemSpecialOfferDeclinedEvent(string offerId, string screenId, string levelId = null);
        void SendIapSpecialOfferPresentedEvent(string offerId, string screenId, string levelId = null);
        /// <summary>
        /// Unlike the virtual-item offer calls above, the accepted and declined IAP offer events
        /// take no screen or level, and a call that leaves out timeRemainingInSeconds passes -1.
        /// </summary>
        void SendIapSpecialOfferAcceptedEvent(string offerId, int timeRemainingInSeconds = -1);
        void SendIapSpecialOfferDeclinedEvent(string offerId, int timeRemainingInSeconds = -1);
    }

    public interface IAnalyticsSocialEvents
    {
        /// <summary>
        /// The social event methods below take no network name or social id, so those come only
        /// through this call.
        /// </summary>
        void SetSocialInfo(string socialNetworkName, string socialId);
        void SendSocialLoginEvent(string screenId);
        void SendSocialLogoutEvent(string screenId);
        void SendSocialShareEvent(string screenId, string storyId);
        void SendSocialInviteSentEvent(string screenId, int friendInviteSentCount, string levelId = null);
        /// <summary>
        /// Here messageSentCount must always be given, while messageType and levelId are optional
        /// and both default to null.
        /// </summary>
        void SendSocialMessageSentEvent(string screenId, string messageId, int messageSentCount, string messageType = null, string levelId = null);
        void SendSocialMessageAcceptedEvent(string screenId, string messageId, string messageType = null);
        void SendSocialMessageDeclinedEvent(string screenId, string messageId, string messageType = null);
        void SendSocialRateAppPresentedEvent(string screenId, string levelId);
        void SendSocialRateAppAcceptedEvent(string screenId);
        void SendSocialRateAppDeclinedEvent(string screenId);
    }

    public interface IAnalyticsMarketingEvents
    {
        /// <summary>
        /// Only the start call takes the ad type and publisher; completing an ad names just the
        /// network.
        /// </summary>
        void StartMarketingAdEvent(string networkId, string adType, string publisherId = null);
        void CompleteMarketingAdEvent(string networkId);
        void SendMarketingPushNotificationAcceptedEvent(string pushId, string pushText = null);
    }

    public interface IAnalyticsTutorialEvent
    {
        void StartTutorialEvent(string tutorialId);
        /// <summary>
        /// Leaving out gestureCount passes -1 here, as in SkipTutorialEvent and
        /// FinishScreenViewEvent.
        /// </summary>
        void CompleteTutorialEvent(string tutorialId, int gestureCount = -1);
        void SkipTutorialEvent(string tutorialId, int gestureCount = -1);
    }

    public interface IAnalyticsInteractionEvent
    {
        void StartScreenViewEvent(string screenId);
        void FinishScreenViewEvent(string screenId, int gestureCount = -1);
        void SendItemClickedEvent(string itemId, string screenId);
    }

    public interface IAnalyticsUserData
    {
        void SetUserDataIdentity(string identityKey, string identityValue);
        /// <summary>
        /// The profile arrives as string pairs under one network name.
        /// </summary>
        void SetUserDataSocialProfile(string socialNetworkName, Dictionary<string, string> socialProfileData);
        /// <summary>
        /// Leaving out referrerCost passes -1, while referrerId must always be given.
        /// </summary>
        void SetUserDataReferrerData(string referrerId, double referrerCost = -1);
        void SetUserDataCurrentLevel(string levelId);
        void SetUserDataTotalMoneySpent(double moneySpent);
        /// <summary>
        /// Several bundle ids come in one call, as an array.
        /// </summary>
        void SetUserDataIxrarexGamesInstalled(string[] bundleId);
    }
}
