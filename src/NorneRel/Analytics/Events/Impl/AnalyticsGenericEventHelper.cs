/*
 * Fans a game's analytics calls out to every registered tracking plugin through one shared
 * instance. Init stores the game prefix and creates seven category handlers (payment, virtual
 * economy, social, marketing, tutorial, interaction, user data). AddPlugin then subscribes a
 * plugin to the three top-level events and offers it to each handler, which subscribes it only if
 * the plugin implements that category's interface. Each public call raises a private event, so one
 * call reaches every subscribed plugin in the order plugins were added. Init has to run before
 * AddPlugin. SetId can come before or after, because the stored id is replayed to plugins added
 * later.
 */
using NorneRel.Analytics.Events.Api;
using System;
using System.Collections.Generic;

namespace NorneRel.Analytics.Events.Impl
{
    /// <summary>
    ///     Defines Analytics Plugin events in generic context
    ///     By using this class, you can just load/send events without apt plugins.
    /// </summary>
    public class AnalyticsGenericEventHelper
    {
        #region Singleton

        /// <summary>
    /// Defines the instance of the AnalyticsGenericEvents
	/// </summary>
        private static AnalyticsGenericEventHelper inst = null;

        /// <summary>
        ///     Gets Singleton instance
        /// </summary>
        /// <returns>Returns instance</returns>
        public static AnalyticsGenericEventHelper GetInstance()
        {
            // The instance is created on the first call and every later call returns the same
            // object, so all callers share one plugin list and one set of category handlers.
            if (inst == null)
            {
                inst = new AnalyticsGenericEventHelper();
            }

            return inst;
        }

        #endregion

        #region Private Properties

        /// <summary>
    /// Defines the Authorized Plugin List to send
	/// </summary>
        List<IAnalyticsPlugin> analyticsPluginList = new List<IAnalyticsPlugin>();

        /// <summary>
    /// Defines the Plugin handler to be Authorized
	/// </summary>
        List<IAnalyticsPluginEventHandler> analyticsPluginHandlerList = new List<IAnalyticsPluginEventHandler>();
        /// <summary>
    /// Defines the gamePrefix from the GameSettings
	/// </summary>
        private string gamePrefix;
        /// <summary>
    /// Defines the SocialId of the player
	/// </summary>
        private string userId;

        #endregion

        #region Events

        //primitive events
        /// <summary>
    /// Defines the OnSetIdEvent action
	/// </summary>
        private event Action<string> OnSetIdEvent;

        /// <summary>
    /// Defines the OnSendCustomEvent action
	/// </summary>
        private event Action<CustomEventData> OnSendCustomEvent;

        /// <summary>
    /// Defines the OnUpdateUserDataEvent action
	/// </summary>
        private event Action<UserData> OnUpdateUserDataEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="AnalyticsGenericEventHelper" /> class from being created.
        /// </summary>
        private AnalyticsGenericEventHelper()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the Payment
        /// </summary>
        public IAnalyticsPaymentEvent Payment { get; private set; }
        /// <summary>
        /// Gets the Economy
        /// </summary>
        public IAnalyticsVirtualEconomyEvents VirtualEconomy { get; private set; }
        /// <summary>
        /// Gets the Social
        /// </summary>
        public IAnalyticsSocialEvents Social { get; private set; }
        /// <summary>
        /// Gets the Marketing
        /// </summary>
        public IAnalyticsMarketingEvents Marketing { get; private set; }

        /// <summary>
        /// Gets the Tutorial
        /// </summary>
        public IAnalyticsTutorialEvent Tutorial { get; private set; }

        /// <summary>
        /// Gets the Interaction
        /// </summary>
        public IAnalyticsInteractionEvent Interaction { get; private set; }
        /// <summary>
        /// Gets the UserData
        /// </summary>
        public IAnalyticsUserData UserData { get; private set; }

        #endregion

        /// <summary>
        /// Splits Analytic events to its own types
        /// </summary>
        /// <param name="gamePrefix">Game prefix retrieved from other classes</param>
        public void Init(string gamePrefix)
        {
            // The prefix is stored only here and read only by SendCustomEvent. Until Init runs it
            // stays null, and custom event names then start with a bare dot.
            this.gamePrefix = gamePrefix;

            // Each category gets a fresh handler object. The public properties stay null until
            // Init runs, so a call such as Payment.IapEvent made before Init throws
            // NullReferenceException.
            this.Payment = new PaymentEventHandler();
            this.VirtualEconomy = new VirtualEconomyEventHandler();
            this.Social = new SocialEventHandler();
            this.Marketing = new MarketingEventHandler();
            this.Tutorial = new TutorialEventHandler();
            this.Interaction = new InteractionEventHandler();
            this.UserData = new UserDataHandler();

            // Every handler class implements IAnalyticsPluginEventHandler, so these casts give
            // non-null entries. The order of this list is the order in which AddPlugin offers a
            // plugin to the categories. Plugins added before Init miss every category, because
            // this list is still empty when AddPlugin loops over it.
            this.analyticsPluginHandlerList.Add(this.Payment as IAnalyticsPluginEventHandler);
            this.analyticsPluginHandlerList.Add(this.VirtualEconomy as IAnalyticsPluginEventHandler);
            this.analyticsPluginHandlerList.Add(this.Marketing as IAnalyticsPluginEventHandler);
            this.analyticsPluginHandlerList.Add(this.Social as IAnalyticsPluginEventHandler);
            this.analyticsPluginHandlerList.Add(this.Tutorial as IAnalyticsPluginEventHandler);
            this.analyticsPluginHandlerList.Add(this.Interaction as IAnalyticsPluginEventHandler);
            this.analyticsPluginHandlerList.Add(this.UserData as IAnalyticsPluginEventHandler);
        }

        /// <summary>
        /// adds the analytics plugin.
        /// </summary>
        /// <param name="analyticsPlugin">The analytics plugin.</param>
        public void AddPlugin(IAnalyticsPlugin analyticsPlugin)
        {
            // Nothing checks for duplicates, so a plugin added twice is subscribed twice and then
            // receives each event twice.
            this.analyticsPluginList.Add(analyticsPlugin);
            // This wires the plugin to SetId, SendCustomEvent and UpdateUserData whatever category
            // interfaces it implements.
            this.RegisterPrimitiveAnalyticEvents(analyticsPlugin);
            // If SetId ran before this plugin was added, the stored id is passed straight to this
            // plugin so late plugins still learn the user. The event itself is not raised here, so
            // earlier plugins are not told again.
            if (this.userId != null)
            {
                analyticsPlugin.SetId(this.userId);
            }

            // Each category handler casts the plugin to its own interface and subscribes it only
            // on a match. A plugin with no category interface still gets the three top-level
            // events wired above.
            for (int i = 0; i < this.analyticsPluginHandlerList.Count; ++i)
            {
                this.analyticsPluginHandlerList[i].RegisterPlugin(analyticsPlugin);
            }
        }

        //register plugin
        /// <summary>
        /// Regesters the Analytic events to dedicated plugin
        /// </summary>
        /// <param name="analyticsPlugin">Selected IanalyticsPlugin</param>
        private void RegisterPrimitiveAnalyticEvents(IAnalyticsPlugin analyticsPlugin)
        {
            // These are multicast events, so plugins are invoked in the order they were added. If
            // one plugin throws, the plugins after it in the chain are not called for that event.
            this.OnSetIdEvent += analyticsPlugin.SetId;
            this.OnSendCustomEvent += analyticsPlugin.SendCustomEvent;
            this.OnUpdateUserDataEvent += analyticsPlugin.UpdateUserData;
        }

        /// <summary>
        /// The id is stored before the event is raised so that AddPlugin can replay it to plugins
        /// added later. A null id is stored too, and then nothing is replayed.
        /// </summary>
        public void SetId(string userId)
        {
            this.userId = userId;
            // An event field is null while it has no subscribers. This check, repeated in every
            // forwarding method below, keeps calls made before any plugin is added from throwing.
            if (this.OnSetIdEvent != null)
            {
                this.OnSetIdEvent(userId);
            }
        }

        /// <summary>
        /// sends the custom event.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void SendCustomEvent(CustomEventData eventData)
        {
            // A new object goes to the plugins, so the caller's eventData keeps its unprefixed
            // name. For example, prefix "arena" and name "levelUp" give "arena.levelUp", and a
            // null prefix is formatted as an empty string, giving ".levelUp". The payload is
            // copied with Dictionary's copy constructor, so plugins changing it do not touch the
            // caller's dictionary, though the values are the same references. A null payload makes
            // that constructor throw ArgumentNullException before any plugin is called.
            var fixedEventData = new CustomEventData
            {
                eventName = string.Format("{0}.{1}", this.gamePrefix, eventData.eventName),
                eventPayload = new Dictionary<string, object>(eventData.eventPayload)
            };
            // Every subscribed plugin gets this same fixedEventData instance, so a change one
            // plugin makes to it is seen by the plugins called after it.
            if (this.OnSendCustomEvent != null)
            {
                this.OnSendCustomEvent(fixedEventData);
            }
        }

        /// <summary>
        /// Unlike SendCustomEvent, this passes the caller's UserData reference on unchanged, with
        /// no prefix and no copy, so every plugin receives the caller's dictionary.
        /// </summary>
        public void UpdateUserData(UserData userData)
        {
            if (this.OnUpdateUserDataEvent != null)
            {
                this.OnUpdateUserDataEvent(userData);
            }
        }

        /// <summary>
        /// Forwards screen view and item click calls to every plugin that implements
        /// IAnalyticsInteractionEvent, using one private event per method.
        /// </summary>
        public class InteractionEventHandler : IAnalyticsInteractionEvent, IAnalyticsPluginEventHandler
        {
            private event Action<string> OnStartScreenViewEvent;
            private event Action<string, int> OnFinishScreenViewEvent;
            private event Action<string, string> OnSendItemClickedEvent;
            
            /// <summary>
            /// AddPlugin calls this once per plugin through the outer handler list, and each call
            /// adds the plugin's three methods to the three events.
            /// </summary>
            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                // The as cast yields null for a plugin that does not implement the interaction
                // interface, and that plugin is then skipped without error.
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsInteractionEvent;
                if (targetAnalyticsPlugin == null) return;

                this.OnStartScreenViewEvent += targetAnalyticsPlugin.StartScreenViewEvent;
                this.OnFinishScreenViewEvent += targetAnalyticsPlugin.FinishScreenViewEvent;
                this.OnSendItemClickedEvent += targetAnalyticsPlugin.SendItemClickedEvent;
            }

            /// <summary>
            /// This reverses RegisterPlugin. Removing a handler that was never added leaves the
            /// event unchanged, and for a plugin registered twice one removal drops only one of its
            /// two subscriptions.
            /// </summary>
            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsInteractionEvent;
                if (targetAnalyticsPlugin == null) return;

                this.OnStartScreenViewEvent -= targetAnalyticsPlugin.StartScreenViewEvent;
                this.OnFinishScreenViewEvent -= targetAnalyticsPlugin.FinishScreenViewEvent;
                this.OnSendItemClickedEvent -= targetAnalyticsPlugin.SendItemClickedEvent;
            }

            public void StartScreenViewEvent(string screenId)
            {
                if (this.OnStartScreenViewEvent != null)
                {
                    this.OnStartScreenViewEvent(screenId);
                }
            }

            /// <summary>
            /// gestureCount defaults to -1 and is forwarded unchanged, and nothing here checks its
            /// value.
            /// </summary>
            public void FinishScreenViewEvent(string screenId, int gestureCount = -1)
            {
                if (this.OnFinishScreenViewEvent != null)
                {
                    this.OnFinishScreenViewEvent(screenId, gestureCount);
                }
            }

            /// <summary>
            /// The item id comes first and the screen id second, the same order the subscribed
            /// plugin method takes.
            /// </summary>
            public void SendItemClickedEvent(string itemId, string screenId)
            {
                if (this.OnSendItemClickedEvent != null)
                {
                    this.OnSendItemClickedEvent(itemId, screenId);
                }
            }
        }

        /// <summary>
        /// Routes ad start, ad completion and accepted push notification calls to plugins
        /// implementing IAnalyticsMarketingEvents.
        /// </summary>
        private class MarketingEventHandler : IAnalyticsMarketingEvents, IAnalyticsPluginEventHandler
        {
            private event Action<string, string, string> OnStartMarketingAdEvent;
            private event Action<string> OnCompleteMarketingAdEvent;
            private event Action<string, string> OnSendMarketingPushNotificationAcceptedEvent;
            
            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsMarketingEvents;
                if (targetAnalyticsPlugin == null) return;

                this.OnStartMarketingAdEvent += targetAnalyticsPlugin.StartMarketingAdEvent;
                this.OnCompleteMarketingAdEvent += targetAnalyticsPlugin.CompleteMarketingAdEvent;
                this.OnSendMarketingPushNotificationAcceptedEvent += targetAnalyticsPlugin.SendMarketingPushNotificationAcceptedEvent;
            }

            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsMarketingEvents;
                if (targetAnalyticsPlugin == null) return;

                this.OnStartMarketingAdEvent -= targetAnalyticsPlugin.StartMarketingAdEvent;
                this.OnCompleteMarketingAdEvent -= targetAnalyticsPlugin.CompleteMarketingAdEvent;
                this.OnSendMarketingPushNotificationAcceptedEvent -= targetAnalyticsPlugin.SendMarketingPushNotificationAcceptedEvent;
            }

            /// <summary>
            /// publisherId may be omitted, and plugins then receive null as the third argument.
            /// </summary>
            public void StartMarketingAdEvent(string networkId, string adType, string publisherId = null)
            {
                if (this.OnStartMarketingAdEvent != null)
                {
                    this.OnStartMarketingAdEvent(networkId, adType, publisherId);
                }
            }

            public void CompleteMarketingAdEvent(string networkId)
            {
                if (this.OnCompleteMarketingAdEvent != null)
                {
                    this.OnCompleteMarketingAdEvent(networkId);
                }
            }

            /// <summary>
            /// pushText defaults to null and reaches the plugins as null when it is omitted.
            /// </summary>
            public void SendMarketingPushNotificationAcceptedEvent(string pushId, string pushText = null)
            {
                if (this.OnSendMarketingPushNotificationAcceptedEvent != null)
                {
                    this.OnSendMarketingPushNotificationAcceptedEvent(pushId, pushText);
                }
            }
        }

        /// <summary>
        /// This is the only category handler that alters its input: it rounds the purchase price
        /// before passing the purchase to IAnalyticsPaymentEvent plugins.
        /// </summary>
        private class PaymentEventHandler : IAnalyticsPaymentEvent, IAnalyticsPluginEventHandler
        {
            private event Action<PurchaseEventData> OnIapEvent;

            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsPaymentEvent;
                if (targetAnalyticsPlugin == null) return;

                // Only IapEvent is forwarded. Because plugins are reached through this handler's
                // event, the rounding in IapEvent runs before any plugin sees the purchase.
                this.OnIapEvent += targetAnalyticsPlugin.IapEvent;
            }

            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsPaymentEvent;
                if (targetAnalyticsPlugin == null) return;

                this.OnIapEvent -= targetAnalyticsPlugin.IapEvent;
            }

            /// <summary>
            /// A null purchaseEventData throws NullReferenceException at the rounding step, before
            /// any plugin is called.
            /// </summary>
            public void IapEvent(PurchaseEventData purchaseEventData)
            {
                // The price is rounded in place on the caller's object, even when no plugin is
                // subscribed, so the caller also sees the rounded price afterwards. AwayFromZero
                // moves an exact midpoint away from zero: 0.125 becomes 0.13, where the default
                // banker's rounding would give 0.12, and 19.999 becomes 20.
                purchaseEventData.localCurrencyPrice = Math.Round(purchaseEventData.localCurrencyPrice, 2, MidpointRounding.AwayFromZero);

                // Every payment plugin receives this same object, so a change one plugin makes is
                // visible to the plugins called after it.
                if (this.OnIapEvent != null)
                {
                    this.OnIapEvent(purchaseEventData);
                }
            }
        }

        /// <summary>
        /// Forwards social network info, login, logout, share, invite, message and rate-app calls
        /// to plugins implementing IAnalyticsSocialEvents.
        /// </summary>
        private class SocialEventHandler : IAnalyticsPluginEventHandler, IAnalyticsSocialEvents
        {
            private event Action<string, string> OnSetSocialInfo;
            private event Action<string> OnSendSocialLoginEvent;
            private event Action<string> OnSendSocialLogoutEvent;
            private event Action<string, string> OnSendSocialShareEvent;
            private event Action<string, int, string> OnSendSocialInviteSentEvent;
            /// <summary>
            /// This event uses the nested five-parameter delegate declared at the end of the class
            /// instead of an Action type. The delegate's signature has to stay compatible with the
            /// plugin's SendSocialMessageSentEvent for the subscription below to compile.
            /// </summary>
            private event SendSocialMessageSentDelegate OnSendSocialMessageSentEvent;
            private event Action<string, string, string> OnSendSocialMessageAcceptedEvent;
            private event Action<string, string, string> OnSendSocialMessageDeclinedEvent;
            private event Action<string, string> OnSendSocialRateAppPresentedEvent;
            private event Action<string> OnSendSocialRateAppAcceptedEvent;
            private event Action<string> OnSendSocialRateAppDeclinedEvent;

            /// <summary>
            /// Eleven events are wired here and unwired in UnregisterPlugin. A new social method
            /// needs a line in both, or plugins stay subscribed to it after unregistering.
            /// </summary>
            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsSocialEvents;
                if (targetAnalyticsPlugin == null) return;

                this.OnSetSocialInfo += targetAnalyticsPlugin.SetSocialInfo;
                this.OnSendSocialLoginEvent += targetAnalyticsPlugin.SendSocialLoginEvent;
                this.OnSendSocialLogoutEvent += targetAnalyticsPlugin.SendSocialLogoutEvent;
                this.OnSendSocialShareEvent += targetAnalyticsPlugin.SendSocialShareEvent;
                this.OnSendSocialInviteSentEvent += targetAnalyticsPlugin.SendSocialInviteSentEvent;
                this.OnSendSocialMessageSentEvent += targetAnalyticsPlugin.SendSocialMessageSentEvent;
                this.OnSendSocialMessageAcceptedEvent += targetAnalyticsPlugin.SendSocialMessageAcceptedEvent;
                this.OnSendSocialMessageDeclinedEvent += targetAnalyticsPlugin.SendSocialMessageDeclinedEvent;
                this.OnSendSocialRateAppPresentedEvent += targetAnalyticsPlugin.SendSocialRateAppPresentedEvent;
                this.OnSendSocialRateAppAcceptedEvent += targetAnalyticsPlugin.SendSocialRateAppAcceptedEvent;
                this.OnSendSocialRateAppDeclinedEvent += targetAnalyticsPlugin.SendSocialRateAppDeclinedEvent;
            }

            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsSocialEvents;
                if (targetAnalyticsPlugin == null) return;

                this.OnSetSocialInfo -= targetAnalyticsPlugin.SetSocialInfo;
                this.OnSendSocialLoginEvent -= targetAnalyticsPlugin.SendSocialLoginEvent;
                this.OnSendSocialLogoutEvent -= targetAnalyticsPlugin.SendSocialLogoutEvent;
                this.OnSendSocialShareEvent -= targetAnalyticsPlugin.SendSocialShareEvent;
                this.OnSendSocialInviteSentEvent -= targetAnalyticsPlugin.SendSocialInviteSentEvent;
                this.OnSendSocialMessageSentEvent -= targetAnalyticsPlugin.SendSocialMessageSentEvent;
                this.OnSendSocialMessageAcceptedEvent -= targetAnalyticsPlugin.SendSocialMessageAcceptedEvent;
                this.OnSendSocialMessageDeclinedEvent -= targetAnalyticsPlugin.SendSocialMessageDeclinedEvent;
                this.OnSendSocialRateAppPresentedEvent -= targetAnalyticsPlugin.SendSocialRateAppPresentedEvent;
                this.OnSendSocialRateAppAcceptedEvent -= targetAnalyticsPlugin.SendSocialRateAppAcceptedEvent;
                this.OnSendSocialRateAppDeclinedEvent -= targetAnalyticsPlugin.SendSocialRateAppDeclinedEvent;
            }

            /// <summary>
            /// The network name comes first and the social id second, and both are passed through
            /// unchanged.
            /// </summary>
            public void SetSocialInfo(string socialNetworkName, string socialId)
            {
                if (this.OnSetSocialInfo != null)
                {
                    this.OnSetSocialInfo(socialNetworkName, socialId);
                }
            }

            public void SendSocialLoginEvent(string screenId)
            {
                if (this.OnSendSocialLoginEvent != null)
                {
                    this.OnSendSocialLoginEvent(screenId);
                }
            }

            public void SendSocialLogoutEvent(string screenId)
            {
                if (this.OnSendSocialLogoutEvent != null)
                {
                    this.OnSendSocialLogoutEvent(screenId);
                }
            }

            public void SendSocialShareEvent(string screenId, string storyId)
            {
                if (this.OnSendSocialShareEvent != null)
                {
                    this.OnSendSocialShareEvent(screenId, storyId);
                }
            }

            /// <summary>
            /// An omitted levelId reaches the plugins as null, and the invite count is forwarded
            /// without any checks.
            /// </summary>
            public void SendSocialInviteSentEvent(string screenId, int friendInviteSentCount, string levelId = null)
            {
                if (this.OnSendSocialInviteSentEvent != null)
                {
                    this.OnSendSocialInviteSentEvent(screenId, friendInviteSentCount, levelId);
                }
            }

            /// <summary>
            /// messageType and levelId default to null, and all five values reach the plugins in
            /// this order through the custom delegate.
            /// </summary>
            public void SendSocialMessageSentEvent(string screenId, string messageId, int messageSentCount, string messageType = null, string levelId = null)
            {
                if (this.OnSendSocialMessageSentEvent != null)
                {
                    this.OnSendSocialMessageSentEvent(screenId, messageId, messageSentCount, messageType, levelId);
                }
            }

            public void SendSocialMessageAcceptedEvent(string screenId, string messageId, string messageType = null)
            {
                if (this.OnSendSocialMessageAcceptedEvent != null)
                {
                    this.OnSendSocialMessageAcceptedEvent(screenId, messageId, messageType);
                }
            }

            public void SendSocialMessageDeclinedEvent(string screenId, string messageId, string messageType = null)
            {
                if (this.OnSendSocialMessageDeclinedEvent != null)
                {
                    this.OnSendSocialMessageDeclinedEvent(screenId, messageId, messageType);
                }
            }

            /// <summary>
            /// Unlike the accepted and declined rate-app calls, this one takes a levelId, and that
            /// levelId has no default.
            /// </summary>
            public void SendSocialRateAppPresentedEvent(string screenId, string levelId)
            {
                if (this.OnSendSocialRateAppPresentedEvent != null)
                {
                    this.OnSendSocialRateAppPresentedEvent(screenId, levelId);
                }
            }

            public void SendSocialRateAppAcceptedEvent(string screenId)
            {
                if (this.OnSendSocialRateAppAcceptedEvent != null)
                {
                    this.OnSendSocialRateAppAcceptedEvent(screenId);
                }
            }

            public void SendSocialRateAppDeclinedEvent(string screenId)
            {
                if (this.OnSendSocialRateAppDeclinedEvent != null)
                {
                    this.OnSendSocialRateAppDeclinedEvent(screenId);
                }
            }

            /// <summary>
            /// Its parameter names and order mirror SendSocialMessageSentEvent, and it serves only
            /// as the type of the private event field above.
            /// </summary>
            private delegate void SendSocialMessageSentDelegate(string screenId, string messageId, int messageSentCount, string messageType, string levelId);
        }

        /// <summary>
        /// Forwards tutorial start, completion and skip calls to plugins implementing
        /// IAnalyticsTutorialEvent.
        /// </summary>
        private class TutorialEventHandler : IAnalyticsPluginEventHandler, IAnalyticsTutorialEvent
        {
            private event Action<string> OnStartTutorialEvent;
            private event Action<string, int> OnCompleteTutorialEvent;
            private event Action<string, int> OnSkipTutorialEvent;

            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsTutorialEvent;
                if (targetAnalyticsPlugin == null) return;

                this.OnStartTutorialEvent += targetAnalyticsPlugin.StartTutorialEvent;
                this.OnCompleteTutorialEvent += targetAnalyticsPlugin.CompleteTutorialEvent;
                this.OnSkipTutorialEvent += targetAnalyticsPlugin.SkipTutorialEvent;
            }

            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsTutorialEvent;
                if (targetAnalyticsPlugin == null) return;

                this.OnStartTutorialEvent -= targetAnalyticsPlugin.StartTutorialEvent;
                this.OnCompleteTutorialEvent -= targetAnalyticsPlugin.CompleteTutorialEvent;
                this.OnSkipTutorialEvent -= targetAnalyticsPlugin.SkipTutorialEvent;
            }

            public void StartTutorialEvent(string tutorialId)
            {
                if (this.OnStartTutorialEvent != null)
                {
                    this.OnStartTutorialEvent(tutorialId);
                }
            }

            /// <summary>
            /// gestureCount defaults to -1 for both complete and skip, and it is forwarded
            /// unchanged.
            /// </summary>
            public void CompleteTutorialEvent(string tutorialId, int gestureCount = -1)
            {
                if (this.OnCompleteTutorialEvent != null)
                {
                    this.OnCompleteTutorialEvent(tutorialId, gestureCount);
                }
            }

            public void SkipTutorialEvent(string tutorialId, int gestureCount = -1)
            {
                if (this.OnSkipTutorialEvent != null)
                {
                    this.OnSkipTutorialEvent(tutorialId, gestureCount);
                }
            }
        }
        /// <summary>
        /// Passes player profile updates (identity, social profile, referrer, level, money spent
        /// and installed games) to plugins implementing IAnalyticsUserData. Unlike the outer
        /// UpdateUserData, each field has its own call.
        /// </summary>
        public class UserDataHandler : IAnalyticsPluginEventHandler, IAnalyticsUserData
        {
            private event Action<string, string> OnSetUserDataIdentity;
            private event Action<string, Dictionary<string, string>> OnSetUserDataSocialProfile;
            private event Action<string, double> OnSetUserDataReferrerData;
            private event Action<string> OnSetUserDataCurrentLevel;
            private event Action<double> OnSetUserDataTotalMoneySpent;
            private event Action<string[]> OnSetUserDataIxrarexGamesInstalled;


            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                // Plugins that do not implement IAnalyticsUserData get none of these six events.
                // They still receive the outer UpdateUserData, which arrives through the top-level
                // events instead.
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsUserData;
                if (targetAnalyticsPlugin == null) return;

                this.OnSetUserDataIdentity += targetAnalyticsPlugin.SetUserDataIdentity;
                this.OnSetUserDataSocialProfile += targetAnalyticsPlugin.SetUserDataSocialProfile;
                this.OnSetUserDataReferrerData += targetAnalyticsPlugin.SetUserDataReferrerData;
                this.OnSetUserDataCurrentLevel += targetAnalyticsPlugin.SetUserDataCurrentLevel;
                this.OnSetUserDataTotalMoneySpent += targetAnalyticsPlugin.SetUserDataTotalMoneySpent;
                this.OnSetUserDataIxrarexGamesInstalled += targetAnalyticsPlugin.SetUserDataIxrarexGamesInstalled;

            }

            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsUserData;
                if (targetAnalyticsPlugin == null) return;

                this.OnSetUserDataIdentity -= targetAnalyticsPlugin.SetUserDataIdentity;
                this.OnSetUserDataSocialProfile -= targetAnalyticsPlugin.SetUserDataSocialProfile;
                this.OnSetUserDataReferrerData -= targetAnalyticsPlugin.SetUserDataReferrerData;
                this.OnSetUserDataCurrentLevel -= targetAnalyticsPlugin.SetUserDataCurrentLevel;
                this.OnSetUserDataTotalMoneySpent -= targetAnalyticsPlugin.SetUserDataTotalMoneySpent;
                this.OnSetUserDataIxrarexGamesInstalled -= targetAnalyticsPlugin.SetUserDataIxrarexGamesInstalled;

            }

            /// <summary>
            /// Key and value are forwarded as a pair and nothing stores them. Unlike the user id
            /// that AddPlugin replays, a plugin added later never receives identity values sent
            /// earlier.
            /// </summary>
            public void SetUserDataIdentity(string identityKey, string identityValue)
            {
                if (this.OnSetUserDataIdentity != null)
                {
                    this.OnSetUserDataIdentity (identityKey, identityValue);
                }
            }

            /// <summary>
            /// The profile dictionary is passed by reference, so every plugin receives the caller's
            /// dictionary.
            /// </summary>
            public void SetUserDataSocialProfile(string socialNetworkName, Dictionary<string, string> socialProfileData)
            {
                if (this.OnSetUserDataSocialProfile != null)
                {
                    this.OnSetUserDataSocialProfile(socialNetworkName, socialProfileData);
                }
            }

            /// <summary>
            /// referrerCost defaults to -1 and reaches the plugins unchanged when it is omitted.
            /// </summary>
            public void SetUserDataReferrerData(string referrerId, double referrerCost = -1)
            {
                if (this.OnSetUserDataReferrerData != null)
                {
                    this.OnSetUserDataReferrerData(referrerId, referrerCost);
                }
            }

            public void SetUserDataCurrentLevel(string levelId)
            {
                if (this.OnSetUserDataCurrentLevel != null)
                {
                    this.OnSetUserDataCurrentLevel(levelId);
                }
            }

            /// <summary>
            /// The total is forwarded exactly as given. No rounding is applied here, unlike the
            /// purchase price in PaymentEventHandler.
            /// </summary>
            public void SetUserDataTotalMoneySpent(double moneySpent)
            {
                if (this.OnSetUserDataTotalMoneySpent != null)
                {
                    this.OnSetUserDataTotalMoneySpent(moneySpent);
                }
            }

            /// <summary>
            /// The array is passed by reference, and a null or empty array is forwarded as it is.
            /// </summary>
            public void SetUserDataIxrarexGamesInstalled(string[] bundleId)
            {
                if (this.OnSetUserDataIxrarexGamesInstalled != null)
                {
                    this.OnSetUserDataIxrarexGamesInstalled(bundleId);
                }
            }
        }

        /// <summary>
        /// Handles two groups of special offers. Virtual item offers always carry offer id, screen
        /// and an optional level. IAP offers carry those only when presented, and carry offer id
        /// plus remaining seconds when accepted or declined.
        /// </summary>
        private class VirtualEconomyEventHandler : IAnalyticsPluginEventHandler,IAnalyticsVirtualEconomyEvents
        {
            private event Action<string, string, string> OnSendVirtualItemSpecialOfferPresentedEvent;
            private event Action<string, string, string> OnSendVirtualItemSpecialOfferAcceptedEvent;
            private event Action<string, string, string> OnSendVirtualItemSpecialOfferDeclinedEvent;
            private event Action<string, string, string> OnSendIapSpecialOfferPresentedEvent;
            private event Action<string, int> OnSendIapSpecialOfferAcceptedEvent;
            private event Action<string, int> OnSendIapSpecialOfferDeclinedEvent;

            public void RegisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                // Six offer events are wired here and unwired in UnregisterPlugin, so both lists
                // have to stay in step.
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsVirtualEconomyEvents;
                if (targetAnalyticsPlugin == null) return;

                this.OnSendVirtualItemSpecialOfferPresentedEvent += targetAnalyticsPlugin.SendVirtualItemSpecialOfferPresentedEvent;
                this.OnSendVirtualItemSpecialOfferAcceptedEvent += targetAnalyticsPlugin.SendVirtualItemSpecialOfferAcceptedEvent;
                this.OnSendVirtualItemSpecialOfferDeclinedEvent += targetAnalyticsPlugin.SendVirtualItemSpecialOfferDeclinedEvent;
                this.OnSendIapSpecialOfferPresentedEvent += targetAnalyticsPlugin.SendIapSpecialOfferPresentedEvent;
                this.OnSendIapSpecialOfferAcceptedEvent += targetAnalyticsPlugin.SendIapSpecialOfferAcceptedEvent;
                this.OnSendIapSpecialOfferDeclinedEvent += targetAnalyticsPlugin.SendIapSpecialOfferDeclinedEvent;
            }

            public void UnregisterPlugin(IAnalyticsPlugin analyticsPlugin)
            {
                var targetAnalyticsPlugin = analyticsPlugin as IAnalyticsVirtualEconomyEvents;
                if (targetAnalyticsPlugin == null) return;

                this.OnSendVirtualItemSpecialOfferPresentedEvent -= targetAnalyticsPlugin.SendVirtualItemSpecialOfferPresentedEvent;
                this.OnSendVirtualItemSpecialOfferAcceptedEvent -= targetAnalyticsPlugin.SendVirtualItemSpecialOfferAcceptedEvent;
                this.OnSendVirtualItemSpecialOfferDeclinedEvent -= targetAnalyticsPlugin.SendVirtualItemSpecialOfferDeclinedEvent;
                this.OnSendIapSpecialOfferPresentedEvent -= targetAnalyticsPlugin.SendIapSpecialOfferPresentedEvent;
                this.OnSendIapSpecialOfferAcceptedEvent -= targetAnalyticsPlugin.SendIapSpecialOfferAcceptedEvent;
                this.OnSendIapSpecialOfferDeclinedEvent -= targetAnalyticsPlugin.SendIapSpecialOfferDeclinedEvent;
            }

            /// <summary>
            /// levelId is optional here and on the other offer calls that take it, and null is
            /// forwarded when it is left out.
            /// </summary>
            public void SendVirtualItemSpecialOfferPresentedEvent(string offerId, string screenId, string levelId = null)
            {
                if (this.OnSendVirtualItemSpecialOfferPresentedEvent != null)
                {
                    this.OnSendVirtualItemSpecialOfferPresentedEvent(offerId, screenId, levelId);
                }
            }

            public void SendVirtualItemSpecialOfferAcceptedEvent(string offerId, string screenId, string levelId = null)
            {
                if (this.OnSendVirtualItemSpecialOfferAcceptedEvent != null)
                {
                    this.OnSendVirtualItemSpecialOfferAcceptedEvent(offerId, screenId, levelId);
                }
            }

            public void SendVirtualItemSpecialOfferDeclinedEvent(string offerId, string screenId, string levelId = null)
            {
                if (this.OnSendVirtualItemSpecialOfferDeclinedEvent != null)
                {
                    this.OnSendVirtualItemSpecialOfferDeclinedEvent(offerId, screenId, levelId);
                }
            }

            public void SendIapSpecialOfferPresentedEvent(string offerId, string screenId, string levelId = null)
            {
                if (this.OnSendIapSpecialOfferPresentedEvent != null)
                {
                    this.OnSendIapSpecialOfferPresentedEvent(offerId, screenId, levelId);
                }
            }

            /// <summary>
            /// timeRemainingInSeconds defaults to -1 and is forwarded unchanged, here and in the
            /// declined variant.
            /// </summary>
            public void SendIapSpecialOfferAcceptedEvent(string offerId, int timeRemainingInSeconds = -1)
            {
                if (this.OnSendIapSpecialOfferAcceptedEvent != null)
                {
                    this.OnSendIapSpecialOfferAcceptedEvent(offerId, timeRemainingInSeconds);
                }
            }

            public void SendIapSpecialOfferDeclinedEvent(string offerId, int timeRemainingInSeconds = -1)
            {
                if (this.OnSendIapSpecialOfferDeclinedEvent != null)
                {
                    this.OnSendIapSpecialOfferDeclinedEvent(offerId, timeRemainingInSeconds);
                }
            }
        }
    }
}
