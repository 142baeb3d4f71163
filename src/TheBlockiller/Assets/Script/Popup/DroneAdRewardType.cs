// 드론 광고 보상 종류 - (int) 는 보상 아이콘 인덱스
public enum DroneAdRewardType
{
	Enzyme = 0,
	Gold,
	Crystal,
	AutoTap,
	Reload,
	Eraser,
	CooldownReset,
	OfflineEnzyme,
	GoldProduct,
}
