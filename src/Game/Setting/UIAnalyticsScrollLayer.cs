using UnityEngine;

// 설정 - 분석 화면의 스크롤 레이어
public class UIAnalyticsScrollLayer : UIScrollLayer
{
}
