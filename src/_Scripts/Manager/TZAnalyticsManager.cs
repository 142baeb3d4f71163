/*
 * Static façade that routes game events to up to three analytics sinks: the TZFacebookManager and
 * TZAnalyticsMAT singletons reached through BlSingleton, and the GameAnalytics SDK called directly
 * with colon-separated design-event ids or resource source and sink events. Callers pick one
 * method per game moment, and that method decides which sinks receive it, so one moment may land
 * in one, two or all three. Some methods read GameSaveDataManager or StatisticsDataManager to
 * decide whether to log at all. Others compose methods of this class, as the stage-clear batch and
 * the crystal ad-accept path do. The class keeps no state of its own.
 */
using CodeStage.AntiCheat.Detectors;
using GameAnalyticsSDK;


public class TZAnalyticsManager
{
    /// <summary>
    /// Forwards only to the Facebook manager; no GameAnalytics event is sent for abuse counts.
    /// </summary>
    public static void LogAbuseEvent(int abuseCount)
    {
        BlSingleton<TZFacebookManager>.Instance.LogAbuseEvent(abuseCount); 
    }


    #region Drone

    public static void LogDroneAppear()
    {
        GameAnalytics.NewDesignEvent("drone:appearDrone:appearDrone");
    }

    public static void LogDroneClicked()
    {
        GameAnalytics.NewDesignEvent("drone:appearDrone:tapDrone");
    }

    /// <summary>
    /// Enzyme, Gold and Crystal each go to their own Facebook method plus a popupOpen design event
    /// that carries no value. Every ticket-style reward type shares LogTicketAdEvent and sends
    /// nothing to GameAnalytics. An enum value not listed matches no case and logs nothing.
    /// </summary>
    public static void LogAdPerformanceEvent(DroneAdRewardType rewardType, double amount)
    {
        switch (rewardType)
        {
            case DroneAdRewardType.Enzyme:
                BlSingleton<TZFacebookManager>.Instance.LogEnzymeAdEvent(amount);
                GameAnalytics.NewDesignEvent("drone:adsEnzyme:popupOpen");
                break;
            case DroneAdRewardType.Gold:
                BlSingleton<TZFacebookManager>.Instance.LogGoldAdEvent(amount);
                GameAnalytics.NewDesignEvent("drone:adsGold:popupOpen");
                break;
            case DroneAdRewardType.Crystal:
                BlSingleton<TZFacebookManager>.Instance.LogCrystalAdEvent(amount);
                GameAnalytics.NewDesignEvent("drone:adsCrystal:popupOpen");
                break;
            case DroneAdRewardType.AutoTap:
            case DroneAdRewardType.Reload:
            case DroneAdRewardType.Eraser:
            case DroneAdRewardType.CooldownReset:
            case DroneAdRewardType.OfflineEnzyme:
            case DroneAdRewardType.GoldProduct:
                BlSingleton<TZFacebookManager>.Instance.LogTicketAdEvent(amount);
                break;
        }
    }

    /// <summary>
    /// Only the three currency reward types produce a reject design event. The amount parameter is
    /// unused, and neither the Facebook nor the MAT sink receives rejections.
    /// </summary>
    public static void LogAdPerformanceRejectEvent(DroneAdRewardType rewardType, double amount)
    {
        switch (rewardType)
        {
            case DroneAdRewardType.Enzyme:
                GameAnalytics.NewDesignEvent("drone:adsEnzyme:reject");
                break;
            case DroneAdRewardType.Gold:
                GameAnalytics.NewDesignEvent("drone:adsGold:reject");
                break;
            case DroneAdRewardType.Crystal:
                GameAnalytics.NewDesignEvent("drone:adsCrystal:reject");
                break;
            case DroneAdRewardType.AutoTap:
            case DroneAdRewardType.Reload:
            case DroneAdRewardType.Eraser:
            case DroneAdRewardType.CooldownReset:
            case DroneAdRewardType.OfflineEnzyme:
            case DroneAdRewardType.GoldProduct:
                break;
        }
    }

    /// <summary>
    /// Follows the same split as LogAdPerformanceEvent for an accepted ad, with viewingAds design
    /// events. Crystal also records the reward as a crystal resource source.
    /// </summary>
    public static void LogAdPerformanceAcceptEvent(DroneAdRewardType rewardType, double amount)
    {
        switch (rewardType)
        {
            case DroneAdRewardType.Enzyme:
                BlSingleton<TZFacebookManager>.Instance.LogEnzymeAdAcceptEvent(amount);
                GameAnalytics.NewDesignEvent("drone:adsEnzyme:viewingAds");
                break;
            case DroneAdRewardType.Gold:
                BlSingleton<TZFacebookManager>.Instance.LogGoldAdAcceptEvent(amount);
                GameAnalytics.NewDesignEvent("drone:adsGold:viewingAds");
                break;
            case DroneAdRewardType.Crystal:
                BlSingleton<TZFacebookManager>.Instance.LogCrystalAdAcceptEvent(amount);
                GameAnalytics.NewDesignEvent("drone:adsCrystal:viewingAds");
                // The int cast truncates the double toward zero, so an amount of 12.9 is logged as
                // 12 crystals under the reward category with type videoAd.
                LogAcquiredPlayCrystal((int)amount, "videoAd");
                break;
            case DroneAdRewardType.AutoTap:
            case DroneAdRewardType.Reload:
            case DroneAdRewardType.Eraser:
            case DroneAdRewardType.CooldownReset:
            case DroneAdRewardType.OfflineEnzyme:
            case DroneAdRewardType.GoldProduct:
                BlSingleton<TZFacebookManager>.Instance.LogTicketAdAcceptEvent(amount);
                break;
        }
    }

    #endregion


    #region StageClear
    /// <summary>
    /// Fires the whole stage-clear batch in a fixed order. The tutorial check runs first and logs
    /// only when its own conditions hold, while the remaining seven calls forward unconditionally
    /// to the Facebook manager.
    /// </summary>
    public static void LogStageClearIntegratedEvent()
    {
        LogCompletedTutorial();
        LogStageClearEvent();
        LogFirstAwakenAvailable();
        LogHeroInfoEventWhenStageClear();
        LogLabInfoEventWhenStageClear();
        LogCurrentResourceInfoEventWhenStageClear();
        LogTotalResourceInfoEventWhenStageClear();
        LogUsedResourceInfoEventWhenStageClear();
    }

    public static void LogFirstAwakenAvailable()
    {
        BlSingleton<TZFacebookManager>.Instance.LogFirstAwakenAvailable();
    }

    public static void LogAwakenCountEvent()
    {
        BlSingleton<TZFacebookManager>.Instance.LogAwakenCountEvent();
    }
    #endregion

    #region Boss

    /// <summary>
    /// Maps a stage number to its block of ten, with blocks running 1 to 10, 11 to 20 and so on.
    /// Stage 20 takes the multiple-of-ten branch and gives 11..20, while stage 23 gives 23+1-3 = 21
    /// and 21+9 = 30. Stage 0 takes the first branch and yields -9..0.
    /// </summary>
    private static void GetStageArrange(int stage, out int minStage, out int maxStage)
    {
        // A multiple of ten is the last stage of its block; the general formula below would put 20
        // at the start of 21..30 instead.
        if (stage%10 == 0)
        {
            minStage = stage - 9;
            maxStage = stage;
        }
        else
        {
            minStage = stage + 1 - stage%10;
            maxStage = minStage + 9;
        }
    }

    /// <summary>
    /// The Facebook trial event is always sent. The two GameAnalytics events are sent only while
    /// the player has never awakened, and they are named by the ten-stage block from
    /// GetStageArrange.
    /// </summary>
    public static void LogBossTrialEvent(int stage, int tryingCount, int infiniteTryingCount)
    {
        BlSingleton<TZFacebookManager>.Instance.LogBossTrialEvent(stage, tryingCount);

        if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount == 0)
        {
            int minStage;
            int maxStage;
            GetStageArrange(stage, out minStage, out maxStage);
            
            GameAnalytics.NewDesignEvent(string.Format("battle:battle{0}to{1}:bossWaveClear", minStage, maxStage));
            // This call attaches infiniteTryingCount as the event value, e.g. stage 37 with 4
            // tries logs battle:battle31to40:wavePlayCount with value 4.
            GameAnalytics.NewDesignEvent(string.Format("battle:battle{0}to{1}:wavePlayCount", minStage, maxStage), (float)infiniteTryingCount);
        }
    }

    /// <summary>
    /// Failures reach only GameAnalytics, and, like the clear events, only before the first awaken,
    /// using the same block naming.
    /// </summary>
    public static void LogFailBossTrial(int stage)
    {
        if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount == 0)
        {
            int minStage;
            int maxStage;
            GetStageArrange(stage, out minStage, out maxStage);

            GameAnalytics.NewDesignEvent(string.Format("battle:battle{0}to{1}:bossWaveFail", minStage, maxStage));
        }
    }

    #endregion


    #region Controler

    public static void LogCurrentResourceInfoEventWhenStageClear()
    {
        BlSingleton<TZFacebookManager>.Instance.LogCurrentResourceInfoEventWhenStageClear();
    }

    public static void LogTotalResourceInfoEventWhenStageClear()
    {
        BlSingleton<TZFacebookManager>.Instance.LogTotalResourceInfoEventWhenStageClear();
    }

    public static void LogUsedResourceInfoEventWhenStageClear()
    {
        BlSingleton<TZFacebookManager>.Instance.LogUsedResourceInfoEventWhenStageClear();
    }

    public static void LogHeroInfoEventWhenStageClear()
    {
        BlSingleton<TZFacebookManager>.Instance.LogHeroInfoEventWhenStageClear();
    }

    public static void LogLabInfoEventWhenStageClear()
    {
        BlSingleton<TZFacebookManager>.Instance.LogLabInfoEventWhenStageClear();
    }

    #endregion


    #region FacebookEvent

    /// <summary>
    /// Sends the Facebook app-activation event name through the generic LogEvent, with both extra
    /// arguments null.
    /// </summary>
    public static void LogAppActivated()
    {
        BlSingleton<TZFacebookManager>.Instance.LogEvent("fb_mobile_activate_app", null, null);
    }

    #endregion


    #region MAT Event

    /// <summary>
    /// Creating cloud data counts as a completed registration in both the MAT and the Facebook
    /// sinks, whereas synchronizing below counts as a login in MAT alone.
    /// </summary>
    public static void LogCompletedCreateCloudData()
    {
        BlSingleton<TZAnalyticsMAT>.Instance.LogCompletedRegistration();
        BlSingleton<TZFacebookManager>.Instance.LogCompletedRegistration();
    }

    public static void LogCompletedSynchronizeCloudData()
    {
        BlSingleton<TZAnalyticsMAT>.Instance.LogCompletedLogin();
    }


	/// <summary>
	/// The awaken count goes to Facebook and MAT. GameAnalytics awaken events come from
	/// LogNormalAwaken and LogSuperAwaken instead.
	/// </summary>
	public static void LogAwaken( int awakenCount )
	{
        BlSingleton<TZFacebookManager>.Instance.LogAwaken(awakenCount);
        BlSingleton<TZAnalyticsMAT>.Instance.LogAwaken(awakenCount);
	}

    /// <summary>
    /// The trophy id and grade go to Facebook and MAT, while the crystal reward goes only to
    /// GameAnalytics. It is logged as a source whose item id is achievementId followed by the id,
    /// e.g. achievementId7.
    /// </summary>
    public static void LogTrophyAchievement(int achievementId, int achievementGrade, int crystal)
    {
        BlSingleton<TZFacebookManager>.Instance.LogTrophyAchievement(achievementId, achievementGrade);
        BlSingleton<TZAnalyticsMAT>.Instance.LogTrophyAchievement(achievementId, achievementGrade);

        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "crystal", crystal, "achievement", "achievementId"+achievementId);
    }


    /// <summary>
    /// Logs tutorial completion only when the saved stage is at tier 1, wave 10 and no awaken has
    /// happened yet; any other state logs nothing. Tier and wave are cast to int before they are
    /// compared.
    /// </summary>
    public static void LogCompletedTutorial()
    {
        if( (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == 1 &&
            (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == 10 &&
            BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount == 0)
        {
            BlSingleton<TZFacebookManager>.Instance.LogCompletedTutorial();
            BlSingleton<TZAnalyticsMAT>.Instance.LogCompletedTutorial();
        }
    }


    /// <summary>
    /// This overload takes a numeric product id and reports to Facebook and MAT only. The string
    /// overload further down reports to GameAnalytics only, and the argument type decides which of
    /// the two runs.
    /// </summary>
    public static void LogSpendCrystal( int crystalAmount, int productID )
    {
        BlSingleton<TZFacebookManager>.Instance.LogSpendCrystal(crystalAmount, productID);
        BlSingleton<TZAnalyticsMAT>.Instance.LogSpendCrystal(crystalAmount, productID);
    }

    /// <summary>
    /// A purchase attempt reaches Facebook and MAT but not GameAnalytics.
    /// </summary>
    public static void LogTryPurchase( string moneyCode, float price, int crystalAmount )
    {
        BlSingleton<TZFacebookManager>.Instance.LogTryPurchase(moneyCode, price, crystalAmount);
        BlSingleton<TZAnalyticsMAT>.Instance.LogTryPurchase(moneyCode, price, crystalAmount);
    }

    /// <summary>
    /// receipt and signature are used only by the GameAnalytics Google Play business event, and
    /// transaction only by MAT. Facebook receives just the currency, price and crystal count.
    /// </summary>
    public static void LogCompletedPurchase( string receipt, string signature, string transaction, string productID, string moneyCode, float price, int crystalAmount )
    {
        BlSingleton<TZFacebookManager>.Instance.LogCompletedPurchase(moneyCode, price, crystalAmount);
        BlSingleton<TZAnalyticsMAT>.Instance.LogCompletedPurchase(transaction, moneyCode, price, crystalAmount);

        // The business event takes an integer amount in cents, so price is scaled by 100 and the
        // cast drops any fraction, e.g. 4.5 becomes 450. The item id is crystalPack followed by
        // the product id string.
        GameAnalytics.NewBusinessEventGooglePlay(moneyCode, (int)(price*100), "crystalPack", "crystalPack"+productID, "shop", receipt, signature);
        // Besides the revenue event, the purchased crystals are logged as a resource source, next
        // to the crystal sources from achievements and ads.
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "crystal", crystalAmount, "purchase", "shopCrystal");
    }

    /// <summary>
    /// Only MAT receives shares, always through its picture-share method, whatever shareType is.
    /// </summary>
    public static void LogShareSomething( string shareType )
    {
        BlSingleton<TZAnalyticsMAT>.Instance.LogSharePicture(shareType);
    }


    public static void LogStageReady()
    {
        BlSingleton<TZFacebookManager>.Instance.LogStageReady();
    }

    public static void LogFirstAwaken()
    {
        BlSingleton<TZFacebookManager>.Instance.LogFirstAwaken();
    }

    public static void LogStageClearEvent()
    {
        BlSingleton<TZFacebookManager>.Instance.LogStageClearEvent();
    }

    public static void LogAcquiredTicketEvent(int ticketType)
    {
        BlSingleton<TZFacebookManager>.Instance.LogAcquiredTicketEvent(ticketType);
    }


    public static void LogUsedTicketEvent(int ticketType)
    {
        BlSingleton<TZFacebookManager>.Instance.LogUsedTicketEvent(ticketType);
    }

    /// <summary>
    /// Normal and super awakens both log biochip as a source in the awaken category and differ only
    /// in the item id.
    /// </summary>
    public static void LogAcquiredAwakenBiochip(int acquiredBiochip)
    {
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "biochip", acquiredBiochip, "awaken", "awaken");
    }

    public static void LogAcquiredSuperAwakenBiochip(int acquiredBiochip)
    {
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "biochip", acquiredBiochip, "awaken", "superAwaken");
    }

    /// <summary>
    /// Biochip spending is told apart by item id, implantNew or implantUpgrade followed by the
    /// implant id, e.g. implantUpgrade3.
    /// </summary>
    public static void LogPullUpNewImplant(int implantID, int usedBiochip)
    {
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "biochip", usedBiochip, "implant", "implantNew" + implantID);
    }

    public static void LogImplantLevelUp(int implantID, int usedBiochip)
    {
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "biochip", usedBiochip, "implant", "implantUpgrade" + implantID);
    }


    /// <summary>
    /// GameAnalytics-only counterpart of the int productID overload above. It logs crystals as a
    /// sink under itemUse, with the product name as item id.
    /// </summary>
    public static void LogSpendCrystal(int crystalAmount, string productName)
    {
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "crystal", crystalAmount, "itemUse", productName);
    }

    /// <summary>
    /// Shared crystal-source helper; LogAdPerformanceAcceptEvent calls it with videoAd as the type.
    /// </summary>
    public static void LogAcquiredPlayCrystal(int crystalAmount, string crystalType)
    {
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "crystal", crystalAmount, "reward", crystalType);
    }

    #endregion


    #region Facebook Event

    /// <summary>
    /// Each Facebook login method first hands the current Facebook user id to MAT, then sends a
    /// design event whose last segment names the screen where the login happened.
    /// </summary>
    public static void LogFacebookLoginInTitle()
    {
        BlSingleton<TZAnalyticsMAT>.Instance.SetFacebookId(BlSingleton<TZFacebookManager>.Instance.GetUserId());
        GameAnalytics.NewDesignEvent("facebook:loginScene:title");
    }

    public static void LogFacebookLoginInFBLike()
    {
        BlSingleton<TZAnalyticsMAT>.Instance.SetFacebookId(BlSingleton<TZFacebookManager>.Instance.GetUserId());
        GameAnalytics.NewDesignEvent("facebook:loginScene:facebookLike");
    }

    public static void LogFacebookLoginInSetting()
    {
        BlSingleton<TZAnalyticsMAT>.Instance.SetFacebookId(BlSingleton<TZFacebookManager>.Instance.GetUserId());
        GameAnalytics.NewDesignEvent("facebook:loginScene:setting");
    }

    //FP1 상호작용

    public static void LogFacebookAmountOfSendGift(int amount)
    {
        // Unlike the invite count further down, the amount here is the event value, so every send
        // shares one event id.
        GameAnalytics.NewDesignEvent("facebook:sendGift:amountOfSentGift", amount);
    }

    public static void LogFacebookReturnGift()
    {
        GameAnalytics.NewDesignEvent("facebook:sendGift:popupReturnaGift");
    }

    public static void LogFacebookSendGiftToButtonPopup()
    {
        GameAnalytics.NewDesignEvent("facebook:sendGift:buttonGiftbox");
    }

    public static void LogFacebookSendGiftToAutoPopup()
    {
        GameAnalytics.NewDesignEvent("facebook:sendGift:popupSendaGift");
    }

    public static void LogFacebookReceiveGift()
    {
        GameAnalytics.NewDesignEvent("facebook:getGift:readyToReceive");
    }

    public static void LogFacebookTypeOfReceiveGift(int type)
    {
        // The gift type is appended to the id, giving one distinct event per type, e.g.
        // giftboxID2.
        GameAnalytics.NewDesignEvent("facebook:getGift:giftboxID" + type);
    }

    public static void LogFacebookSendInviteToButtonPopup()
    {
        GameAnalytics.NewDesignEvent("facebook:openPopup:tapButton");
    }

    public static void LogFacebookSendInviteToAutoPopup()
    {
        GameAnalytics.NewDesignEvent("facebook:openPopup:noFriends");
    }

    public static void LogFacebookAmountOfSendInvite(int amount)
    {
        // The invite count is appended to the event id instead of being passed as a value, e.g. 3
        // invites gives numberOfPeople3.
        GameAnalytics.NewDesignEvent("facebook:inviteFriends:numberOfPeople" + amount);
    }

    public static void LogFacebookInviateInstall()
    {
        GameAnalytics.NewDesignEvent("facebook:inviteFriends:acceptInvitation");
    }

    #endregion


    #region Deep link Event

    public static void LogDeeplinkInstall()
    {
        GameAnalytics.NewDesignEvent("deeplink:useDeeplink:newUser");
    }

    public static void LogDeeplinkLaunchGame()
    {
        GameAnalytics.NewDesignEvent("deeplink:useDeeplink:alreadyInstallUser");
    }

    public static void LogDeeplinkReward(int type)
    {
        // The reward type is appended to the id in the same way as gift types, e.g. rewardID5.
        GameAnalytics.NewDesignEvent("deeplink:getReward:rewardID" + type);
    }

    #endregion

    #region ItemShop
        public static void LogItemShopEnzymeBuff()
        {
            GameAnalytics.NewDesignEvent("itemShop:enzymeBooster:startBoost");
        }
    #endregion

    public static void LogOpenUIImplant()
    {
        GameAnalytics.NewDesignEvent("awaken:viewingPopup:implant");
    }

    public static void LogOpenUIAwaken()
    {
        GameAnalytics.NewDesignEvent("awaken:viewingPopup:awaken");
    }

    /// <summary>
    /// Design events only; the biochip amounts for these awakens are logged separately by
    /// LogAcquiredAwakenBiochip and LogAcquiredSuperAwakenBiochip.
    /// </summary>
    public static void LogNormalAwaken()
    {
        GameAnalytics.NewDesignEvent("awaken:doAwaken:normalAwaken");
    }

    public static void LogSuperAwaken()
    {
        GameAnalytics.NewDesignEvent("awaken:doAwaken:superAwaken");
    }
}
