// 튜토리얼 식별자 - GameSaveDataTutorial 의 완료 플래그 인덱스 (저장 데이터 ver1 11개, ver2 12개, ver3 부터 17개)
public enum TutorialIdentifier
{
	/// <summary>
	/// Values are save-data flag indices, so add new entries only at the end. Reordering would
	/// shift every saved flag.
	/// </summary>
	None = 0,
	GuideBattle,
	GuideBattle_FadeIn,
	GuideBattle_WaitingTap,
	GuideBattle_NextWave,
	GuideBattle_AmySkill,
	GuideBattle_RetryButton,
	GuideGNB_SURVIVORS,
	GuideGNB_SURVIVORS_Levelup,
	GuideGNB_GoldMine,
	GuideGNB_Lab,
	GuideGNB_ItemShop,
	Guide_Battle_Boss,
	Guide_Battle_Boss_Success,
	Guide_Battle_Boss_Retry,
	Guide_Battle_Boss_Retry_Success,
	Guide_Battle_Boss_Retry_Fail,
}
