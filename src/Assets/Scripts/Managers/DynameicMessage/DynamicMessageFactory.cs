/*
 * Turns a message type plus a loose object array into a ready-to-show DynamicMessageData, with its
 * text looked up in the string table, formatted, and wrapped in bold mid-size font markup.
 * BuildMessageData is the only public entry and picks one private builder per type. Each builder
 * sets the same four fields: status Ready, its own type, the message text and the shared showing
 * time. Builders differ only in their string key and in how they read the array. Enzyme and gold
 * builders read a double amount plus an int exponent. Crystal, like and gift-crystal builders read
 * one int, and the trophy builder reads nothing.
 */
using UnityEngine;

/// <summary>
/// 动态消息工厂
/// </summary>
public class DynamicMessageFactory
{
    #region Constant
    /// <summary>
    /// Every message built here, the default one included, gets this same display time of 2.
    /// </summary>
    const float messageShowingTime = 2f;
    #endregion

    public DynamicMessageFactory()
    {
    }

    /// <summary>
    /// The element types in data must match what the chosen builder unboxes exactly, since unboxing
    /// to the wrong type throws. For example, an enzyme amount boxed as an int and read back as
    /// (double)data[0] throws InvalidCastException. Too few elements throws
    /// IndexOutOfRangeException, and a null array throws as soon as a builder indexes it.
    /// </summary>
    public DynamicMessageData BuildMessageData(DynamicMessageType type, object[] data)
    {
        // Each branch passes messageData as an out argument, so the builder's assignments replace
        // this initial value before it is returned.
        DynamicMessageData messageData = new DynamicMessageData();
        switch (type)
        {
            case DynamicMessageType.Drone_Enzyme:
                BuildDroneEnzymeMessageData(out messageData, data);
                break;
            case DynamicMessageType.Drone_Gold:
                BuildDroneGoldMessageData(out messageData, data);
                break;
            case DynamicMessageType.Drone_Crystal:
                BuildDroneCrystalMessageData(out messageData, data);
                break;
            case DynamicMessageType.Deeplink_Enzyme:
                BuildRewardEnzymeMessageData(out messageData, data);
                break;
            case DynamicMessageType.Deeplink_Gold:
                BuildRewardGoldMessageData(out messageData, data);
                break;
            case DynamicMessageType.Deeplink_Crystal:
                BuildRewardCrystalMessageData(out messageData, data);
                break;
            case DynamicMessageType.OfflineEnzyme:
                BuildOfflineEnzymeMessageData(out messageData, data);
                break;
            case DynamicMessageType.LikeReward:
                BuildLikeRewardMessageData(out messageData, data);
                break;
            case DynamicMessageType.AchievementTrophy:
                BuildAchievementTrophyMessageData(out messageData, data);
                break;
            case DynamicMessageType.Gift_Enzyme:
                BuildGiftEnzymeMessageData(out messageData, data);
                break;
            case DynamicMessageType.Gift_Gold:
                BuildGiftGoldMessageData(out messageData, data);
                break;
            case DynamicMessageType.Gift_Crystal:
                BuildGiftCrystalMessageData(out messageData, data);
                break;
            // Any type without its own case, Unknown included, falls through to the generic
            // message.
            default:
                BuildDefaultMessageData(out messageData, data);
                break;
        }
        return messageData;
    }

    /// <summary>
    /// Ignores data entirely, so it cannot fail on a missing, short or null array, and the message
    /// is the fixed English text rather than a string-table lookup.
    /// </summary>
    private void BuildDefaultMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Unknown;
        messageData.message = "Unknown Message";
        messageData.showingTime = messageShowingTime;
    }

    #region BuildDynamicMessageData
    /// <summary>
    /// 酵素获得信息(得到酵素数量 指数)
    /// </summary>
    private void BuildDroneEnzymeMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Drone_Enzyme;

        // Index 0 must be a boxed double and index 1 a boxed int. The drone enzyme and drone gold
        // builders first merge the two into one total with CurrencyHelper before formatting.
        double enzymeCurrency = (double)data[0];
		int exponent = (int)data [1];
        // The text fetched for key Dyn001 is the format string, and the formatted total fills its
        // first argument. Reward, offline and gift builders instead pass the amount and exponent
        // straight to the two-argument ValueToStringWithExponent overload.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn001"), 
			BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(CurrencyHelper.GetExponentialCurrencyToTotal(enzymeCurrency, exponent)));

        // Every builder applies the same Mid_B bold font-size wrapping, so all dynamic messages
        // share one text style.
        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 金币获得信息(得到金币数量 指数)
    /// </summary>
    private void BuildDroneGoldMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Drone_Gold;

        // Same layout as the drone enzyme case: a double amount, then an int exponent, combined
        // through CurrencyHelper before formatting.
        double goldCurrency = (double)data[0];
		int exponent = (int)data [1];
		string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn002"),
			BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(CurrencyHelper.GetExponentialCurrencyToTotal(goldCurrency, exponent)));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 钻石获得信息(得到钻石数量)
    /// </summary>
    private void BuildDroneCrystalMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Drone_Crystal;

        // Crystal counts arrive as a plain int with no exponent and are formatted directly, so a
        // boxed long or double here throws on unboxing.
        int crystalCurrency = (int)data[0];
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn003"), crystalCurrency);

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 奖励酵素获得信息(得到酵素数量 指数)
    /// </summary>
    private void BuildRewardEnzymeMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Deeplink_Enzyme;

        // Unlike the drone builders, the amount and exponent go to ValueToStringWithExponent as a
        // pair without being combined into a total first. Callers therefore send the same (double,
        // int) pair for both message families, and the two families are formatted through
        // different paths.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn004"),
            BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0],(int)data[1]));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 奖励金币获得信息(得到金币数量 指数)
    /// </summary>
    private void BuildRewardGoldMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Deeplink_Gold;

        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn005"),
            BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 奖励钻石获得信息(得到钻石数量)
    /// </summary>
    private void BuildRewardCrystalMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Deeplink_Crystal;

        // Reads only index 0 as an int; any further elements in data are ignored.
        int crystalCurrency = (int)data[0];
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn006"), crystalCurrency);

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 离线酵素获得信息(得到酵素数量 指数)
    /// </summary>
    private void BuildOfflineEnzymeMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.OfflineEnzyme;

        // Offline enzyme uses the same (double amount, int exponent) pair and pair-based
        // formatting as the reward and gift enzyme cases.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn007"),
            BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 喜欢回馈奖励信息
    /// </summary>
    private void BuildLikeRewardMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.LikeReward;

        // Reads a single int from index 0, the same layout as the crystal messages.
        int crystalCurrency = (int)data[0];
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn008"), crystalCurrency);

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 成就奖杯获得信息
    /// </summary>
    private void BuildAchievementTrophyMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.AchievementTrophy;

        // Only the looked-up text is passed to string.Format, so data is never read and may hold
        // anything. Format placeholders in the looked-up text would throw, because there are no
        // arguments to fill them.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn009"));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 礼物酵素获得信息
    /// </summary>
    private void BuildGiftEnzymeMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Gift_Enzyme;

        // Gift enzyme takes the same (double, int) pair and pair-based formatting as the reward
        // enzyme case.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn010"),
            BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 礼物金币获得信息
    /// </summary>
    private void BuildGiftGoldMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Gift_Gold;

        // Gift gold mirrors gift enzyme, reading a double and an int, and differs only in its
        // string key.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn011"),
            BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)data[0], (int)data[1]));

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }

    /// <summary>
    /// 礼物钻石获得信息
    /// </summary>
    private void BuildGiftCrystalMessageData(out DynamicMessageData messageData, params object[] data)
    {
        messageData.status = DynamicMessageStatus.Ready;
        messageData.type = DynamicMessageType.Gift_Crystal;

        // Unboxes index 0 inline as an int, the same layout as the other crystal builders.
        string messageString = string.Format(BlSingleton<StringDataTable>.Instance.Get("Dyn012"), (int)data[0]);

        messageData.message = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, messageString);
        messageData.showingTime = messageShowingTime;
    }
    #endregion
}
