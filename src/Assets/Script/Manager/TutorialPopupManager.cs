/*
 * Shows tutorial popups whose title, body and button text are looked up by key in StringDataTable,
 * and tracks the latest one in a static field. ClosePopup acts only on that stored popup, so it
 * can close a popup created through either method.
 */
using UnityEngine;
using UnityEngine.Events;



public class TutorialPopupManager : BlSingleton<TutorialPopupManager>
{
	/// <summary>
	/// Static, so the tracked popup is shared across all users of this class.
	/// </summary>
	public static UIPopup currentPopup = null;


	public enum Type
	{
		SurvivorsLevelUpStep1,
		SurvivorsLevelUpStep2,
		SurvivorsSkillStep1,
		SurvivorsSkillStep2,
		GoldMineStep1,
		GoldMineStep2,
		ItemShopStep1,
		ItemShopStep2,
		LabStep1,
		LabStep2,
		BossStep1,
		BossSuccessStep1,
		BossRetryStep1,
		BossRetryStep2,
		BossRetryFailStep1,
		BossRetrySuccessStep1
	};



	public void CreateNotiPopup( Type type, string titleStringTableIndex, string contextStringTableIndex )
	{
		currentPopup = UIPopupManager.CreateNotiPopup( BlSingleton<StringDataTable>.Instance.Get( titleStringTableIndex ), BlSingleton<StringDataTable>.Instance.Get( contextStringTableIndex ) );
	}


	public void CreateOneButtonPopup( Type type, string titleStringTableIndex, string contextStringTableIndex, string buttonStringTableIndex, UnityAction onButtonClick = null )
	{
		// onButtonClick may be null, and it is passed to UIPopupManager unchanged.
		currentPopup = UIPopupManager.CreateOneButtonPopup( BlSingleton<StringDataTable>.Instance.Get( titleStringTableIndex ), BlSingleton<StringDataTable>.Instance.Get( contextStringTableIndex ), BlSingleton<StringDataTable>.Instance.Get( buttonStringTableIndex ), onButtonClick );
	}


	public void ClosePopup()
	{
		if( currentPopup != null )
		{
			// The popup is closed, then reset, then forgotten; the null check makes a second
			// ClosePopup call do nothing.
			currentPopup.Close();

			currentPopup.Reset();

			currentPopup = null;
		}
	}
}
