/*
 * Wraps the analytics event helper so that game code can report social, tutorial, offer, ad and
 * screen-view events, each also logged to the Unity console. The constructor registers the
 * instance and sets up the helper with the game prefix, a Swrve plugin and the backend user id, so
 * it must run before GetInstance returns anything. The current scene id is shared state: setting
 * SceneID closes the previous screen view and opens a new one, and many events carry the id that
 * is current at send time. Spending is totalled in PlayerPrefs and pushed to the user's analytics
 * data.
 */
using NorneRel.Analytics.Events.Api;
using NorneRel.Analytics.Events.Impl;
using UnityEngine;

public class StandardEventWrapper {
	
	/// <summary>
	/// Overwritten by each constructor call, so GetInstance returns null until one has run.
	/// </summary>
	private static StandardEventWrapper instance;
    private string sceneID = string.Empty;
    /// <summary>
    /// Used as the network type for the social info, identity and profile calls.
    /// </summary>
    private const string SOCIAL_NETWORK_TYPE = "facebook";
    /// <summary>
    /// PlayerPrefs key for the running spend total kept by UpdateSpentMoney.
    /// </summary>
    private const string TOTAL_SPENT_KEY = "TotalMoneySpent";

	public StandardEventWrapper () {
		instance = this;
		AnalyticsGenericEventHelper.GetInstance ().Init (Main.GAME_PREFIX);
		AnalyticsGenericEventHelper.GetInstance ().AddPlugin (new SwrvePluginConverter (SwrvePluginHelper.GetInstance ().GetSwrveWrapper ()));
        AnalyticsGenericEventHelper.GetInstance ().SetId (PPLSDK.BackendHandler.GetUserID ());
	}
    /// <summary>
    /// Empty until first set; reading it never fires events.
    /// </summary>
    public string SceneID
    {
        get { return this.sceneID; }
        // FinishScreenView runs before the field is reassigned and StartScreenView runs after it,
        // because both events carry the sceneID field; this way the old id is closed and the new
        // one opened. Nothing is finished while the id is still empty, and setting the same id
        // again restarts its view.
        set {
            if (this.sceneID != string.Empty) {
                this.FinishScreenView(this.sceneID);
            }
            this.sceneID = value;
            this.StartScreenView(this.sceneID);
        }
    }

    public void UpdateSpentMoney(float money)
    {
        // Keeps a running total in PlayerPrefs: with 4.99 stored, a 9.99 purchase stores and
        // reports about 14.98. When no key is stored yet, the amount itself becomes the total. A
        // zero amount still rewrites the value and sends it again.
        if (PlayerPrefs.HasKey(TOTAL_SPENT_KEY))
        {
            float prevValue = PlayerPrefs.GetFloat(TOTAL_SPENT_KEY);
            UnityEngine.Debug.LogWarning("StandardEventWrapper:UpdateSpentMoney Current Money Spent: " + prevValue + " new Value: " + money);
            prevValue += money;
            PlayerPrefs.SetFloat(TOTAL_SPENT_KEY, prevValue);
            AnalyticsGenericEventHelper.GetInstance().UserData.SetUserDataTotalMoneySpent(prevValue);
        }
        else
        {
            UnityEngine.Debug.LogWarning("StandardEventWrapper:UpdateSpentMoney new Value: " + money);
            PlayerPrefs.SetFloat(TOTAL_SPENT_KEY, money);
            AnalyticsGenericEventHelper.GetInstance().UserData.SetUserDataTotalMoneySpent(money);
        }
    }

	/// <summary>
	/// The network type and social id are set at once. The profile arrives later, and the login
	/// event is sent only if it is non-null, with the SceneID that is current when the callback
	/// runs.
	/// </summary>
	public void SetSocialInfo () {
        AnalyticsGenericEventHelper.GetInstance().Social.SetSocialInfo(SOCIAL_NETWORK_TYPE, PPLSDK.SocialUserId);
        AnalyticsGenericEventHelper.GetInstance().UserData.SetUserDataIdentity(SOCIAL_NETWORK_TYPE, PPLSDK.SocialUserId);
        SwrvePluginHelper.GetUserInfoFromFB(profile =>
        {
            if (profile != null)
            {
                Debug.LogWarning("StandardEventWrapper:SetSocialInfo Get FB Profile");
                AnalyticsGenericEventHelper.GetInstance().UserData.SetUserDataSocialProfile(SOCIAL_NETWORK_TYPE, profile);
                AnalyticsGenericEventHelper.GetInstance().Social.SendSocialLoginEvent(this.SceneID);
            }
        });
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SetSocialInfo");
	}

    public static StandardEventWrapper GetInstance()
    {
        return StandardEventWrapper.instance;
    }

    /// <summary>
    /// The current scene id is recorded as the user's current level.
    /// </summary>
    public void SetFurthestLevel()
    {
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SetFurthestLevel : " + this.SceneID);
        AnalyticsGenericEventHelper.GetInstance().UserData.SetUserDataCurrentLevel(this.SceneID);
    }

    /// <summary>
    /// Login is reported only through the profile callback in SetSocialInfo; this method adds a log
    /// line.
    /// </summary>
    public void LoginEvent()
    {
        this.SetSocialInfo ();
        UnityEngine.Debug.LogWarning("StandardEventWrapper:LoginEvent : " + this.SceneID);
    }
    public void LogoutEvent()
    {
        // Logout is sent at once with the current SceneID, with no profile lookup.
        AnalyticsGenericEventHelper.GetInstance ().Social.SendSocialLogoutEvent (this.SceneID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:LogoutEvent : " + this.SceneID);
    }
    public void FacebookShare (string story)
    {
        AnalyticsGenericEventHelper.GetInstance().Social.SendSocialShareEvent(this.SceneID, story);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:FacebookShare : " + this.SceneID + " Story : " + story);
    }

    public void SendInvite(int friendInviteCount, string levelID) {
        // An empty levelID is sent as null; a null one also reaches the event as null, since it
        // fails this test and is passed through as it is.
        if (levelID == string.Empty) {
            AnalyticsGenericEventHelper.GetInstance().Social.SendSocialInviteSentEvent(this.SceneID, friendInviteCount, null);
        } else {
            AnalyticsGenericEventHelper.GetInstance().Social.SendSocialInviteSentEvent(this.SceneID, friendInviteCount, levelID);
        }
        UnityEngine.Debug.LogWarning("StandardEventWrapper:friendInviteCount : " + this.SceneID + " LevelID : " + levelID);
    }

    /// <summary>
    /// Sends one message-sent event per id, each with a count of 1 and the player's social id. The
    /// array must not be null, because its Length is read for the log.
    /// </summary>
    public void SendMessage(string[] messageIdList, string type)
    {
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SendMessage SceneID: " + this.SceneID 
            + " MessageIdList Count: " + messageIdList.Length);
        foreach (var messageId in messageIdList) {
            AnalyticsGenericEventHelper.GetInstance().Social.SendSocialMessageSentEvent(PPLSDK.SocialUserId, messageId, 1,
                type, null);
        }
    }

    /// <summary>
    /// Same pattern as SendMessage, with one accepted event per id.
    /// </summary>
    public void AcceptMessages(string[] messageIdList, string type)
    {
        UnityEngine.Debug.LogWarning("StandardEventWrapper:AcceptMessages SceneID: " + this.SceneID 
            + " MessageIdList Count: " + messageIdList.Length);
        foreach (var messageId in messageIdList) {
            AnalyticsGenericEventHelper.GetInstance().Social.SendSocialMessageAcceptedEvent(PPLSDK.SocialUserId, messageId,
                type);
        }
    }

    /// <summary>
    /// Rate-app events carry the current SceneID; only the presented event also takes a level id.
    /// </summary>
    public void RateAppPresnet(string levelID)
    {
        AnalyticsGenericEventHelper.GetInstance().Social.SendSocialRateAppPresentedEvent(this.SceneID, levelID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:RateAppPresnet : " + this.SceneID + " LevelID : " + levelID);
    }

    public void RateUsAccept()
    {
        AnalyticsGenericEventHelper.GetInstance().Social.SendSocialRateAppAcceptedEvent(this.SceneID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:RateUsAccept : " + this.SceneID);
    }

    public void RateUsDecline()
    {
        AnalyticsGenericEventHelper.GetInstance().Social.SendSocialRateAppDeclinedEvent(this.SceneID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:RateUsDecline : " + this.SceneID);
    }

    /// <summary>
    /// Tutorial events are keyed only by the tutorial id; SceneID appears in the log but not in the
    /// event.
    /// </summary>
    public void TutorialStart(string tutorialID)
    {
        AnalyticsGenericEventHelper.GetInstance().Tutorial.StartTutorialEvent(tutorialID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:TutorialStart : " + this.SceneID + " TutorialID : " + tutorialID);
    }

    public void TutorialComplete(string tutorialID)
    {
        AnalyticsGenericEventHelper.GetInstance().Tutorial.CompleteTutorialEvent(tutorialID, -1);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:TutorialComplete : " + this.SceneID + " TutorialID : " + tutorialID);
    }

    public void TutorialSkip(string tutorialID)
    {
        AnalyticsGenericEventHelper.GetInstance().Tutorial.SkipTutorialEvent(tutorialID, -1);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:TutorialSkip : " + this.SceneID + " TutorialID : " + tutorialID);
    }


    /// <summary>
    /// Offer presentation events carry the current SceneID, while the IAP accept and decline events
    /// send the remaining time instead.
    /// </summary>
    public void SpecialOfferPresent(string offerId)
    {
        AnalyticsGenericEventHelper.GetInstance().VirtualEconomy.SendIapSpecialOfferPresentedEvent(offerId, this.SceneID, null);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SpecialOfferPresent : " + this.SceneID + " OfferID : " + offerId);
    }

    public void SpecialOfferAccept(string offerId, int timeRemain)
    {
        AnalyticsGenericEventHelper.GetInstance().VirtualEconomy.SendIapSpecialOfferAcceptedEvent(offerId, timeRemain);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SpecialOfferAccept : " + this.SceneID + " Time Remain : " + timeRemain);
    }

    public void SpecialOfferDecline(string offerId, int timeRemain)
    {
        AnalyticsGenericEventHelper.GetInstance().VirtualEconomy.SendIapSpecialOfferDeclinedEvent(offerId, timeRemain);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SpecialOfferDecline : " + this.SceneID + " Time Remain : " + timeRemain);
    }

    public void SpeciaVirtuallOfferPresent(string offerId)
    {
        AnalyticsGenericEventHelper.GetInstance().VirtualEconomy.SendVirtualItemSpecialOfferPresentedEvent(offerId, this.SceneID, null);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SpeciaVirtuallOfferPresent : " + this.SceneID + " OfferID : " + offerId);
    }
    public void SpecialVirtualOfferAccept(string offerId)
    {
        AnalyticsGenericEventHelper.GetInstance().VirtualEconomy.SendVirtualItemSpecialOfferAcceptedEvent(offerId, this.SceneID, null);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SpecialVirtualOfferAccept : " + this.SceneID + " OfferID : " + offerId);
    }
    public void SpecialVirtualOfferDecline(string offerId)
    {
        AnalyticsGenericEventHelper.GetInstance().VirtualEconomy.SendVirtualItemSpecialOfferDeclinedEvent(offerId, this.SceneID, null);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:SpecialVirtualOfferDecline : " + this.SceneID + " OfferID : " + offerId);
    }

    /// <summary>
    /// The static and video ad start events differ only in the ad type string, "graphic" or
    /// "video"; completion takes just the network id.
    /// </summary>
    public void MarketingStaticAdsPresentStart(string networkID)
    {
        AnalyticsGenericEventHelper.GetInstance().Marketing.StartMarketingAdEvent(networkID, "graphic", null);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:MarketingStaticAdsPresentStart : " + this.SceneID + " NetworkID : " + networkID);
    }
    public void MarketingVideoAdsPresentStart(string networkID)
    {
        AnalyticsGenericEventHelper.GetInstance().Marketing.StartMarketingAdEvent(networkID, "video", null);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:MarketingVideoAdsPresentStart : " + this.SceneID + " NetworkID : " + networkID);
    }
    public void MarketingAdsPresentComplete (string networkID)
    {
        AnalyticsGenericEventHelper.GetInstance().Marketing.CompleteMarketingAdEvent(networkID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:MarketingAdsPresentComplete : " + this.SceneID + " NetworkID : " + networkID);
    }

    public void StartScreenView (string screenID)
    {
        AnalyticsGenericEventHelper.GetInstance().Interaction.StartScreenViewEvent(this.sceneID);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:StartScreenView : " + this.SceneID);
	}
    /// <summary>
    /// Closes the view for the id currently in the field; the SceneID setter calls it before
    /// switching ids.
    /// </summary>
    public void FinishScreenView (string screenID)
    {
        AnalyticsGenericEventHelper.GetInstance().Interaction.FinishScreenViewEvent(this.sceneID, -1);
        UnityEngine.Debug.LogWarning("StandardEventWrapper:FinishScreenView : " + this.SceneID);
	}
}
