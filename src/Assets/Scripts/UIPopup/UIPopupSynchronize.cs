/*
 * Builds a popup in which the player picks either the local (client) save or the cloud save, and
 * shows a summary of each. Initialize stores both save blocks and both statistics blocks. It wires
 * each button to close the popup and then run the caller's action, and disables a button whose
 * save block is null. RefreshSaveDataContext then decides whether the client save is worth showing
 * and picks the labels, explanation and button captions to match. RefreshSaveData writes each
 * summary into one shared StringBuilder, and the popup destroys itself once its close animation
 * ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupSynchronize : UIPopup
{
	#region UIPopup
	protected override AnimationType OpenAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override AnimationType CloseAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override void SetPopupTitleText(Text text)
	{
		text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("cld001"));
	}

	protected override void OnFinishClosedAnimation()
	{
		// Destroying the object after the close animation means each prompt needs a newly created
		// and initialized popup.
		Destroy(gameObject);
	}
	#endregion //UIPopup

	[SerializeField]
	private UILayerButton m_clientButton;
	[SerializeField]
	private UILayerButton m_cloudButton;

	[SerializeField]
	private Text m_explainText;
	[SerializeField]
	private UIDoubleText m_clientText;
	[SerializeField]
	private UIDoubleText m_cloudText;
	[SerializeField]
	private Text m_warningText;

	private GameSaveDataBlock m_clientGameData;
	private StatisticsDataBlock m_clientStatisticsData;
	private GameSaveDataBlock m_cloudGameData;
	private StatisticsDataBlock m_cloudStatisticsData;

	/// <summary>
	/// This builder is reused by every RefreshSaveData call and cleared at its start, so each
	/// summary string must be taken before the next call.
	/// </summary>
	private System.Text.StringBuilder m_strBuilder = new System.Text.StringBuilder();

	public void Initialize(GameSaveDataBlock clientGameData, GameSaveDataBlock cloudGameData, StatisticsDataBlock clientStatisticsData, StatisticsDataBlock cloudStatisticsData, UnityEngine.Events.UnityAction clientOnClick, UnityEngine.Events.UnityAction cloudOnClick)
	{
		m_clientGameData = clientGameData;
		m_cloudGameData = cloudGameData;
		m_clientStatisticsData = clientStatisticsData;
		m_cloudStatisticsData = cloudStatisticsData;

		// UnityEvent listeners run in the order they were added, so Close starts before the
		// caller's client or cloud action runs.
		m_clientButton.UIButton.onClick.AddListener(Close);
		m_cloudButton.UIButton.onClick.AddListener(Close);

		m_clientButton.UIButton.onClick.AddListener(clientOnClick);
		m_cloudButton.UIButton.onClick.AddListener(cloudOnClick);

		//해당 플레이어 데이터가 없는 경우...
		if(m_clientGameData == null)
		{
			// The button stays visible but cannot be clicked, so its action cannot run without
			// data behind it.
			m_clientButton.SetButtonInteractable(false);
		}
		if(m_cloudGameData == null)
		{
			m_cloudButton.SetButtonInteractable(false);
		}

		// The context refresh also sets the explanation and button captions, and the warning text
		// is fixed.
		RefreshSaveDataContext();
		RefreshWarningText();
	}

	private void RefreshExplainText(string stringTableId)
	{
		m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(stringTableId));
	}

	private void RefreshWarningText()
	{
		m_warningText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("cld012"));
	}

	private void RefreshSaveDataContext()
	{


		bool bShowClientSaveData = false;
        // 16/03/09
        // 마지막 스테이지 가보지 않았음, 견문 스탯이 0(저장이되는 세이브 환생 횟수) 였다면 default 데이터로 판단한다. 클라이언트 데이터가.

		if (m_clientGameData == null || (m_clientGameData.stage.currentTier == 1 && m_clientGameData.stage.currentWave == 1
			&& m_clientStatisticsData.implantStatistics.totalAwakenCount == 0))
		{
			bShowClientSaveData = false;
		}
        else
        {
			bShowClientSaveData = true;
		}

		if (bShowClientSaveData)
		{
			m_clientText.UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("cld003"));
			m_clientText.UISecondText.text = RefreshSaveData(m_clientGameData, m_clientStatisticsData);
		}
		else
		{
			// With the client block hidden, the cloud block moves to its parent's origin and takes
			// the freed space.
			m_clientText.gameObject.SetActive(false);
			m_cloudText.transform.localPosition = Vector3.zero;
		}


		if(bShowClientSaveData)
		{
			m_cloudText.UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("cld004"));
		}
		else
		{
			// In the no-client case, this label uses the same string id as the cloud button
			// caption set below.
			m_cloudText.UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("cld017"));
		}
		// A null cloud save leaves the summary empty, because RefreshSaveData dereferences its
		// arguments without a check.
		m_cloudText.UISecondText.text = m_cloudGameData != null ? RefreshSaveData(m_cloudGameData, m_cloudStatisticsData) : string.Empty;


		if(!bShowClientSaveData)
		{
			RefreshExplainText("cld002");
			RefreshButtonText("cld018", "cld017");
		}
		else
		{
			RefreshExplainText("cld016");
			RefreshButtonText("cld013", "cld014");
		}
		
	}

	/// <summary>
	/// Produces five "label : value" lines with each value wrapped in white colour markup. Times
	/// are converted to local time; year, month and day are unpadded, while hour and minute are
	/// zero-padded, so 7 hours 5 minutes becomes "07:05".
	/// </summary>
	private string RefreshSaveData(GameSaveDataBlock data, StatisticsDataBlock statisticsData)
	{
		m_strBuilder.Length = 0;

		DateTime time = data.systemInfo.firstSaveTime.ToLocalTime();
		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld005"));
		m_strBuilder.Append(@"<color=#FFFFFFFF>");
		m_strBuilder.Append(time.Year);
		m_strBuilder.Append("/");
		m_strBuilder.Append(time.Month);
		m_strBuilder.Append("/");
		m_strBuilder.Append(time.Day);
		m_strBuilder.Append("  ");
		m_strBuilder.Append(string.Format("{0:00}", time.Hour));
		m_strBuilder.Append(":");
		m_strBuilder.Append(string.Format("{0:00}", time.Minute));
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld006"));
		time = data.systemInfo.lastPlayTime.ToLocalTime();
		m_strBuilder.Append(@"<color=#FFFFFFFF>");
		m_strBuilder.Append(time.Year);
		m_strBuilder.Append("/");
		m_strBuilder.Append(time.Month);
		m_strBuilder.Append("/");
		m_strBuilder.Append(time.Day);
		m_strBuilder.Append("  ");
		m_strBuilder.Append(string.Format("{0:00}", time.Hour));
		m_strBuilder.Append(":");
		m_strBuilder.Append(string.Format("{0:00}", time.Minute));
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld007"));
		m_strBuilder.Append(@"<color=#FFFFFFFF>");
		m_strBuilder.Append(statisticsData.battleSceneStatistics.totalMaxReachedTier);
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld008"));
		m_strBuilder.Append(@"<color=#FFFFFFFF>");
		m_strBuilder.Append(statisticsData.implantStatistics.totalAcquiredBiochip);
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld009"));
		m_strBuilder.Append(@"<color=#FFFFFFFF>");
		m_strBuilder.Append(statisticsData.itemStatistics.totalAcquiredCrystal);
		// The last line has no AppendLine, so the summary ends without a trailing newline.
		m_strBuilder.Append("</color>");

		// No return value is kept here, so font-size markup can only reach the result through
		// changes made to the builder itself.
		LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_strBuilder);

		return m_strBuilder.ToString();
	}

	/// <summary>
	/// Captions come from the string table ids chosen by RefreshSaveDataContext for the default or
	/// the full-client case.
	/// </summary>
	private void RefreshButtonText(string clientStringTableId, string cloudStringTableId)
	{
		m_clientButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get(clientStringTableId));

		m_cloudButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get(cloudStringTableId));
	}
}
