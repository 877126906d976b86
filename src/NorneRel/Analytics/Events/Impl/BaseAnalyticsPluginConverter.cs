/*
 * Maps player actions onto named custom events with key/value payloads and onto user profile
 * updates, and leaves delivery to three abstract members a subclass supplies: SetId,
 * SendCustomEvent and UpdateUserData. Each event method builds a Dictionary payload, adds optional
 * keys only when their argument is non-empty or positive, and passes it to SendCustomEvent. Each
 * user-data method fills a UserData and passes it to UpdateUserData. The network-specific social
 * events embed the name stored by SetSocialInfo, so that call must come first or those events are
 * dropped without error. Ads, tutorials and screen views are timed by paired start and finish
 * calls that share single slots of instance state, so only one of each kind is tracked at a time.
 */
using System;
using System.Collections.Generic;
using NorneRel.Analytics.Events.Api;

namespace NorneRel.Analytics.Events.Impl
{
    /// <summary>
    /// Implements all the event interfaces at once, so one converter object can be handed to any
    /// caller that needs only one of them.
    /// </summary>
    public abstract class BaseAnalyticsPluginConverter :
        IAnalyticsInteractionEvent ,
        IAnalyticsMarketingEvents,
        IAnalyticsPaymentEvent,
        IAnalyticsPlugin,
        IAnalyticsSocialEvents,
        IAnalyticsTutorialEvent ,
        IAnalyticsUserData,
        IAnalyticsVirtualEconomyEvents
    {
        /// <summary>
        /// Lowercased network name from SetSocialInfo, used as the middle segment of every
        /// pl.social.{name}.* event; while it is null or empty, those network events are skipped.
        /// </summary>
        protected string socialNetworkName;
        /// <summary>
        /// Only login and logout check and send this; share, invite and message events go out
        /// without it.
        /// </summary>
        protected string socialId;
        /// <summary>
        /// Network id of the pending ad view; CompleteMarketingAdEvent compares against it, then
        /// sets it, adType and publisherId back to null.
        /// </summary>
        protected string networkId ;
        protected string adType ;
        protected string publisherId;
        /// <summary>
        /// Written only by StartMarketingAdEvent and never reset; it matters only while networkId
        /// is set.
        /// </summary>
        protected DateTime startViewAdTime;
        /// <summary>
        /// Single pending tutorial slot shared by complete and skip; a second StartTutorialEvent
        /// overwrites it, so the earlier tutorial never reports.
        /// </summary>
        protected string tutorialId;
        protected DateTime startTutorialTime;
        protected string screenId;
        protected DateTime startViewScreenTime;

        /// <summary>
        /// Sends the purchase as a generic custom event with the store enum's name lowercased, so
        /// StoreType.APPLE becomes "apple"; a subclass may replace this whole method, as
        /// SwrvePluginConverter does.
        /// </summary>
        public virtual void IapEvent(PurchaseEventData purchaseEventData)
        {
            SendCustomEvent(new CustomEventData
            {
                eventName = "pl.iap.currency.purchase",
                eventPayload = new Dictionary<string, object>
                {
                    {"store", purchaseEventData.storeType.ToString().ToLower()},
                    {"product_id", purchaseEventData.productId},
                    {"local_currency", purchaseEventData.localCurrencyType},
                    {"local_price", purchaseEventData.localCurrencyPrice},
                    {"game_currency", purchaseEventData.rewardType},
                    {"game_currency_amount", purchaseEventData.rewardAmount},
                }
            });
        }

        /// <summary>
        /// Set social network name
        /// </summary>
        /// <param name="socialNetworkName">Social network name</param>
        /// <param name="socialId">Social id</param>
        public void SetSocialInfo(string socialNetworkName, string socialId)
        {
            // Lowercasing makes the event name independent of the caller's casing: "Facebook" and
            // "FACEBOOK" both give pl.social.facebook.*. A null name throws here, while an empty
            // one is stored and disables the network events.
            this.socialNetworkName = socialNetworkName.ToLower();
            this.socialId = socialId;
        }

        /// <summary>
        /// Use to indicate user has successfuly login when facebook featured is presented.
        /// </summary>
        /// <param name="screenId">Screen ID user has login facebook.</param>
        public virtual void SendSocialLoginEvent(string screenId)
        {
            // Both values are required: after SetSocialInfo("Facebook", "42"), screen "home" sends
            // pl.social.facebook.login with social_id 42 and screen_id home; otherwise the method
            // returns and nothing is sent.
            if (string.IsNullOrEmpty(socialNetworkName) || string.IsNullOrEmpty(socialId))
                return;
            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.login", socialNetworkName),
                eventPayload = new Dictionary<string, object>
                {
                    { "social_id", socialId },
                    { "screen_id", screenId }
                }
            });
        }

        /// <summary>
        /// Use to indicate user has successfuly logout when facebook featured is presented
        /// </summary>
        /// <param name="screenId">Screen ID user has logout facebook.</param>
        public virtual void SendSocialLogoutEvent(string screenId)
        {
            // Same guard as login, so a logout before SetSocialInfo is dropped.
            if (string.IsNullOrEmpty(socialNetworkName) || string.IsNullOrEmpty(socialId))
                return;
            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.logout", socialNetworkName),
                eventPayload = new Dictionary<string, object>
                {
                    { "social_id", socialId },
                    { "screen_id", screenId }
                }
            });
        }

        /// <summary>
        /// Use to indicate the sharein a feed
        /// </summary>
        /// <param name="screenId">Screen ID</param>
        /// <param name="storyId">Story ID</param>
        public virtual void SendSocialShareEvent(string screenId, string storyId)
        {
            // Only the network name is checked; no social id is needed or sent.
            if (string.IsNullOrEmpty(socialNetworkName))
                return;
            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.share", socialNetworkName),
                eventPayload = new Dictionary<string, object>
                {
                    { "screen_id", screenId },
                    { "story_id", storyId }
                }
            });
        }

        /// <summary>
        /// Use to indicate friend invite sent
        /// </summary>
        /// <param name="screenId">Screen iD</param>
        /// <param name="friendInviteSentCount">Friend invite sent count</param>
        public virtual void SendSocialInviteSentEvent(string screenId, int friendInviteSentCount, string levelId = null)
        {
            if (string.IsNullOrEmpty(socialNetworkName))
                return;

            // Mandatory keys go in first; level_id is appended only when non-empty, so an absent
            // level leaves the key out instead of sending null.
            var eventPayload = new Dictionary<string, object>
            {
                { "screen_id", screenId },
                { "friend_count", friendInviteSentCount },
            };

            if (!string.IsNullOrEmpty(levelId))
            {
                eventPayload.Add("level_id", levelId);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.invite.sent", socialNetworkName),
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// Use to indicate facebook/gp mailbox message sent
        /// </summary>
        /// <param name="screenId">Screen Id</param>
        /// <param name="messageId">Message ID</param>
        /// <param name="messageSentCount">Message sent count</param>
        public virtual void SendSocialMessageSentEvent(string screenId, string messageId, int messageSentCount, string messageType = null, string levelId = null)
        {
            if (string.IsNullOrEmpty(socialNetworkName))
                return;

            // message_count carries the caller's count unchanged; type and level_id are each added
            // only when supplied, giving three to five keys.
            var eventPayload = new Dictionary<string, object>
            {
                { "screen_id", screenId },
                { "message_id", messageId },
                { "message_count", messageSentCount },
            };

            if (!string.IsNullOrEmpty(messageType))
            {
                eventPayload.Add("type", messageType);
            }

            if (!string.IsNullOrEmpty(levelId))
            {
                eventPayload.Add("level_id", levelId);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.message.sent", socialNetworkName),
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// Use to indicate facebook/gp mailbox message accepted.
        /// </summary>
        /// <param name="screenId">Scree nId</param>
        /// <param name="messageId">Message ID</param>
        public virtual void SendSocialMessageAcceptedEvent(string screenId, string messageId, string messageType = null)
        {
            if (string.IsNullOrEmpty(socialNetworkName))
                return;

            // Accepted and declined build the same payload and differ only in the last segment of
            // the event name.
            var eventPayload = new Dictionary<string, object>
            {
                { "screen_id", screenId },
                { "message_id", messageId },
            };

            if (!string.IsNullOrEmpty(messageType))
            {
                eventPayload.Add("type", messageType);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.message.accepted", socialNetworkName),
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// Use to indicate user decline facebook mailbox message
        /// </summary>
        /// <param name="screenId">Screen ID</param>
        /// <param name="messageId">Message ID</param>
        public virtual void SendSocialMessageDeclinedEvent(string screenId, string messageId, string messageType = null)
        {
            if (string.IsNullOrEmpty(socialNetworkName))
                return;

            var eventPayload = new Dictionary<string, object>
            {
                { "screen_id", screenId },
                { "message_id", messageId },
            };

            if (!string.IsNullOrEmpty(messageType))
            {
                eventPayload.Add("type", messageType);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = string.Format("pl.social.{0}.message.declined", socialNetworkName),
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// Rate-app events do not depend on SetSocialInfo and use the fixed segment rate_app in
        /// place of a network; level_id is always added here, even when null or empty.
        /// </summary>
        public virtual void SendSocialRateAppPresentedEvent(string screenId, string levelId)
        {
            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.social.rate_app.presented",
                eventPayload = new Dictionary<string, object>
                {
                    { "screen_id", screenId },
                    { "level_id", levelId },
                }
            });
        }

        public virtual void SendSocialRateAppAcceptedEvent(string screenId)
        {
            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.social.rate_app.accepted",
                eventPayload = new Dictionary<string, object>
                {
                    { "screen_id", screenId },
                }
            });
        }

        public virtual void SendSocialRateAppDeclinedEvent(string screenId)
        {
            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.social.rate_app.declined",
                eventPayload = new Dictionary<string, object>
                {
                    { "screen_id", screenId },
                }
            });
        }

        /// <summary>
        /// The three virtual-item offer events share one payload shape and differ only in the last
        /// name segment; level_id is optional here.
        /// </summary>
        public virtual void SendVirtualItemSpecialOfferPresentedEvent(string offerId, string screenId, string levelId = null)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "offer_id", offerId },
                { "screen_id", screenId },
            };

            if (!string.IsNullOrEmpty(levelId))
            {
                eventPayload.Add("level_id", levelId);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.virtual.special_offer.presented",
                eventPayload = eventPayload
            });
        }

        public virtual void SendVirtualItemSpecialOfferAcceptedEvent(string offerId, string screenId, string levelId = null)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "offer_id", offerId },
                { "screen_id", screenId },
            };

            if (!string.IsNullOrEmpty(levelId))
            {
                eventPayload.Add("level_id", levelId);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.virtual.special_offer.accepted",
                eventPayload = eventPayload
            });
        }

        public virtual void SendVirtualItemSpecialOfferDeclinedEvent(string offerId, string screenId, string levelId = null)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "offer_id", offerId },
                { "screen_id", screenId },
            };

            if (!string.IsNullOrEmpty(levelId))
            {
                eventPayload.Add("level_id", levelId);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.virtual.special_offer.declined",
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// Same payload as the virtual-item offer, under the pl.iap prefix.
        /// </summary>
        public virtual void SendIapSpecialOfferPresentedEvent(string offerId, string screenId, string levelId = null)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "offer_id", offerId },
                { "screen_id", screenId },
            };

            if (!string.IsNullOrEmpty(levelId))
            {
                eventPayload.Add("level_id", levelId);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.iap.special_offer.presented",
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// The default -1 means no timer; only strictly positive values are reported, so 0 seconds
        /// left is left out as well. Accepted and declined carry no screen_id, unlike presented.
        /// </summary>
        public virtual void SendIapSpecialOfferAcceptedEvent(string offerId, int timeRemainingInSeconds = -1)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "offer_id", offerId },
            };

            if(timeRemainingInSeconds > 0)
            {
                eventPayload.Add("time_remaining", timeRemainingInSeconds);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.iap.special_offer.accepted",
                eventPayload = eventPayload
            });
        }

        public virtual void SendIapSpecialOfferDeclinedEvent(string offerId, int timeRemainingInSeconds = -1)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "offer_id", offerId },
            };

            if (timeRemainingInSeconds > 0)
            {
                eventPayload.Add("time_remaining", timeRemainingInSeconds);
            }

            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.iap.special_offer.declined",
                eventPayload = eventPayload
            });
        }
        /// <summary>
        /// Overwrites the single pending ad slot, so an earlier view that was never completed is
        /// discarded without an event.
        /// </summary>
        public virtual void StartMarketingAdEvent(string networkId, string adType, string publisherId = null)
        {
            this.startViewAdTime = System.DateTime.Now;
            this.networkId = networkId;
            this.adType = adType;
            this.publisherId = publisherId;
        }

        public virtual void CompleteMarketingAdEvent(string networkId)
        {
            // Sends only when the id matches the pending start; a complete with no start, or with
            // another network id, sends nothing.
            if (this.networkId != null && this.networkId.Equals(networkId))
            {
                // time_viewed is rounded up to whole seconds and stays a double, so 2.3 s reports
                // 3 and exactly 5.0 s reports 5.
                var data = new Dictionary<string, object> {
                    {"network_id", this.networkId},
                    {"time_viewed", Math.Ceiling((System.DateTime.Now.Subtract(this.startViewAdTime).TotalSeconds))},
                    {"type", this.adType},
                };
                // publisher_id is added only when StartMarketingAdEvent received a non-empty one.
                if (!string.IsNullOrEmpty(this.publisherId)) {
                    data.Add ("publisher_id", this.publisherId);
                }
                this.SendCustomEvent(new CustomEventData
                {
                    eventName = "pl.marketing.ad.presented",
                    eventPayload = data
                });
            }
            // The slot is cleared whether or not the ids matched, so a mismatched complete also
            // cancels the pending view and a repeated complete sends nothing.
            this.networkId = null;
            this.adType = null;
            this.publisherId = null;
        }

        public virtual void SendMarketingPushNotificationAcceptedEvent(string pushId, string pushText = null)
        {
            var eventPayload = new Dictionary<string, object>
            {
                { "push_id", pushId },
            };
            // push_id is always sent; push_text is left out when null or empty.
            if (!string.IsNullOrEmpty(pushText))
            {
                eventPayload.Add("push_text", pushText);
            }
            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.marketing.push_notification.accepted",
                eventPayload = eventPayload
            });
        }

        /// <summary>
        /// CompleteTutorialEvent and SkipTutorialEvent both read and clear this one slot, so
        /// whichever is called first with the matching id is the only one that reports.
        /// </summary>
        public virtual void StartTutorialEvent(string tutorialId)
        {
            this.tutorialId = tutorialId;
            this.startTutorialTime = System.DateTime.Now;
        }

        public virtual void CompleteTutorialEvent(string tutorialId, int gestureCount = -1)
        {
            // total_sec is the time since StartTutorialEvent rounded up, e.g. 59.2 s gives 60;
            // skip builds the same payload under pl.tutorial.skip.
            if(this.tutorialId != null && this.tutorialId.Equals(tutorialId))
            {
                var eventPayload = new Dictionary<string, object>
                {
                    { "tutorial_id", tutorialId },
                    { "total_sec", Math.Ceiling((System.DateTime.Now.Subtract(this.startTutorialTime).TotalSeconds)) },
                };
                // total_gestures appears only for a positive count; the default -1 and 0 both
                // leave it out.
                if(gestureCount > 0)
                {
                    eventPayload.Add("total_gestures", gestureCount);
                }
                this.SendCustomEvent(new CustomEventData
                {
                    eventName = "pl.tutorial.complete",
                    eventPayload = eventPayload
                });
            }
            // Cleared even on a mismatch, so completing the wrong tutorial id also abandons the
            // pending one.
            this.tutorialId = null;
        }

        public virtual void SkipTutorialEvent(string tutorialId, int gestureCount = -1)
        {
            if (this.tutorialId != null && this.tutorialId.Equals(tutorialId))
            {
                var eventPayload = new Dictionary<string, object>
                {
                    { "tutorial_id", tutorialId },
                    { "total_sec", Math.Ceiling((System.DateTime.Now.Subtract(this.startTutorialTime).TotalSeconds)) },
                };
                if (gestureCount > 0)
                {
                    eventPayload.Add("total_gestures", gestureCount);
                }
                this.SendCustomEvent(new CustomEventData
                {
                    eventName = "pl.tutorial.skip",
                    eventPayload = eventPayload
                });
            }
            // Skip clears the slot on the same terms as complete.
            this.tutorialId = null;
        }

        /// <summary>
        /// Only the latest screen is tracked; starting another screen before finishing this one
        /// drops this view without an event.
        /// </summary>
        public virtual void StartScreenViewEvent(string screenId)
        {
            this.screenId = screenId;
            this.startViewScreenTime = System.DateTime.Now;
        }

        public virtual void FinishScreenViewEvent(string screenId, int gestureCount = -1)
        {
            // Reports pl.screen.viewed only for the matching id, with time_viewed rounded up like
            // the ad timer, e.g. 0.4 s becomes 1.
            if(this.screenId != null && this.screenId.Equals(screenId))
            {
                var eventPayload = new Dictionary<string, object>
                {
                    { "screen_id", screenId },
                    { "time_viewed", Math.Ceiling((System.DateTime.Now.Subtract(this.startViewScreenTime).TotalSeconds)) },
                };
                if (gestureCount > 0)
                {
                    eventPayload.Add("total_gestures", gestureCount);
                }
                this.SendCustomEvent(new CustomEventData
                {
                    eventName = "pl.screen.viewed",
                    eventPayload = eventPayload
                });
            }

            // Cleared unconditionally, as in the ad and tutorial flows.
            this.screenId = null;
        }

        /// <summary>
        /// Needs no start call and no social setup; it sends on every call.
        /// </summary>
        public virtual void SendItemClickedEvent(string itemId, string screenId)
        {
            this.SendCustomEvent(new CustomEventData
            {
                eventName = "pl.item.clicked",
                eventPayload = new Dictionary<string, object>
                {
                    { "item_id", itemId },
                    { "screen_id", screenId },
                }
            });
        }

        /// <summary>
        /// Set user data platform id
        /// </summary>
        /// <param name="identityKey">Type of Id</param>
        /// <param name="identityValue">Identity value</param>
        public virtual void SetUserDataIdentity(string identityKey, string identityValue)
        {
            // The key becomes identity.{key}, e.g. identity.device_id for "device_id"; the key is
            // not lowercased, unlike the network name in the social profile method.
            UserData userData = new UserData();
            userData.Add(string.Format("identity.{0}", identityKey), identityValue);
            this.UpdateUserData(userData);
        }

        /// <summary>
        /// Set user data social profile
        /// </summary>
        /// <param name="socialNetworkName">Social network name Id</param>
        /// <param name="socialProfileData">Key value pair representing social network profile data</param>
        public virtual void SetUserDataSocialProfile(string socialNetworkName, Dictionary<string, string> socialProfileData)
        {
            UserData userData = new UserData();
            // Each profile entry is nested under {network}_profile, so network "Facebook" with
            // entry locale=en gives facebook_profile.locale=en; all entries go out in one
            // UpdateUserData call, and an empty dictionary still sends an empty update.
            var baseKey = string.Format("{0}_profile", socialNetworkName.ToLower());
            foreach (KeyValuePair<string, string> item in socialProfileData)
            {
                userData.Add(string.Format("{0}.{1}", baseKey, item.Key), item.Value);
            }
            this.UpdateUserData(userData);
        }

        /// <summary>
        /// Set user data referrer id
        /// </summary>
        /// <param name="referrerId">Referrer Id</param>
        public virtual void SetUserDataReferrerData(string referrerId, double referrerCost = -1)
        {
            UserData userData = new UserData();
            userData.Add("referrer_id", referrerId);
            // referrer_id is always written; referrer_cost only for a strictly positive cost, so
            // the default -1 and 0 both leave it out.
            if (referrerCost > 0)
            {
                userData.Add("referrer_cost", referrerCost);
            }
            this.UpdateUserData(userData);
        }

        /// <summary>
        /// Set user data current level
        /// </summary>
        /// <param name="levelId">Level id</param>
        public virtual void SetUserDataCurrentLevel(string levelId)
        {
            UserData userData = new UserData();
            userData.Add("current_level", levelId);
            this.UpdateUserData(userData);
        }

        /// <summary>
        /// Nothing is accumulated here; the total the caller passes is written as is.
        /// </summary>
        public virtual void SetUserDataTotalMoneySpent(double moneySpent)
        {
            UserData userData = new UserData();
            userData.Add("total_money_spent", moneySpent);
            this.UpdateUserData(userData);
        }

        public virtual void SetUserDataIxrarexGamesInstalled(string[] bundleId)
        {
            UserData userData = new UserData();
            // Bundle ids are joined with commas into one value, so ["a.b", "c.d"] becomes
            // "a.b,c.d" and an empty array gives an empty string.
            userData.Add("ixrarex.games_installed", string.Join(",", bundleId));
            this.UpdateUserData(userData);
        }

        #region Abstract Methods

        /// <summary>
        /// Subclasses bind these three members to a concrete service; every event and user-data
        /// method above funnels through SendCustomEvent or UpdateUserData.
        /// </summary>
        public abstract void SetId(string userId);

        public abstract void SendCustomEvent(CustomEventData eventData);

        public abstract void UpdateUserData(UserData userData);

        #endregion
    }
}
