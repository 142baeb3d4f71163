using UnityEngine;

// 치트 화면의 스크롤 셀
public class UICheatCell : UIScrollLayerCell
{
}
