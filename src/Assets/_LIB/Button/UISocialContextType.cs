// 소셜 팝업 컨텍스트 종류
public enum UISocialContextType
{
	/// <summary>
	/// Gift is 0 and the rest follow in order, so reordering renumbers them.
	/// </summary>
	Gift = 0,
	Invite,
	Return,
}
