// 동적 메시지 종류 (DynamicMessageFactory 의 Dyn001 ~ Dyn012 순서)
public enum DynamicMessageType
{
    /// <summary>
    /// Values are positional. Inserting one shifts every later value and breaks the Dyn001–Dyn012
    /// mapping.
    /// </summary>
    Unknown = 0,
    Drone_Enzyme,
    Drone_Gold,
    Drone_Crystal,
    Deeplink_Enzyme,
    Deeplink_Gold,
    Deeplink_Crystal,
    OfflineEnzyme,
    LikeReward,
    AchievementTrophy,
    Gift_Enzyme,
    Gift_Gold,
    Gift_Crystal,
}
