using UnityEngine;

// GMB (하단 메뉴 버튼 바) 의 씬 데이터 - GMBController 가 읽는다.
public class GMBScript : MonoBehaviour
{
	/// <summary>
	/// Both arrays are indexed by enum values, so the inspector order decides what each button
	/// opens.
	/// </summary>
	public UILayer[]		layerObjectArray;		// UILayerController.GNBLayer 순서 (Heroes .. Trophy)
	public GameObject		layerBackground;		// 레이어 뒤 배경
	public RectTransform[]	buttonObjectArray;		// GMBController.GNBButtonOrder 순서
}
