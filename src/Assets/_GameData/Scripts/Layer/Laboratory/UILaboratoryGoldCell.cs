using UnityEngine;

/// <summary>
/// 연구소 골드 셀.
/// </summary>
public class UILaboratoryGoldCell : MonoBehaviour
{
	
}
