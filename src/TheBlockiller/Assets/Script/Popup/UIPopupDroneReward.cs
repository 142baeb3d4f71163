/*
 * Shows a drone reward popup with a reward icon and amount. InitializeDrone stores the reward type
 * and total and builds the reward text. Confirming with the button or Escape logs the acceptance,
 * asks the scene to grant the reward, and closes the popup, which is destroyed after its close
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDroneReward : UIPopup
{
	[SerializeField]
	private UILayerButton m_confirmButton;

	[SerializeField]
	protected Text m_contextText;

	[SerializeField]
	private UIImageList m_rewardIcon;

	[SerializeField]
	private Text m_rewardText;

	/// <summary>
	/// Kept from InitializeDrone so that the confirm handler reports and grants the same reward
	/// that was shown.
	/// </summary>
	private DroneAdRewardType m_rewardType;

	private double m_rewardTotalAmount;

	protected override void SetPopupTitleText(Text text)
	{
		text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("bat008"));
	}

	protected override AnimationType OpenAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override AnimationType CloseAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override void OnFinishClosedAnimation()
	{
		Object.Destroy(base.gameObject);
	}

	protected override void OnAwake()
	{
	}

	protected override void OnStart()
	{
		if (m_confirmButton != null)
		{
			m_confirmButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat007"));
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnRewardButtonClicked();
		}
	}

	public void InitializeDrone(DroneAdRewardType rewardType, double rewardTotalAmount)
	{
		SetPopUpContextText();
		SetRewardContext(rewardType, rewardTotalAmount);
	}

	public void OnRewardButtonClicked()
	{
		// The guard grants the reward only once, even if Escape and the button are both pressed
		// before the close finishes.
		if (!m_bClosing)
		{
			// The analytics event is logged before the reward is sent, and Close comes last, so
			// both still run while the popup is alive.
			TZAnalyticsManager.LogAdPerformanceAcceptEvent(m_rewardType, m_rewardTotalAmount);
			TZSceneHelper.Scene().AdEventHandler_DronePopup_SendReward(m_rewardType, m_rewardTotalAmount);
			Close();
		}
	}

	private void SetPopUpContextText()
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat012"));
	}

	private void SetRewardContext(DroneAdRewardType rewardType, double rewardTotalAmount)
	{
		m_rewardType = rewardType;
		m_rewardTotalAmount = rewardTotalAmount;
		// The icon index is the enum's integer value, so the image list must be ordered like
		// DroneAdRewardType.
		m_rewardIcon.SetImage((int)rewardType);
		string format = string.Empty;
		string key = string.Empty;
		switch (rewardType)
		{
		case DroneAdRewardType.Enzyme:
			format = "<color=#69FF00FF><size=35>{0}</size></color>\n";
			key = "bat010";
			break;
		case DroneAdRewardType.Gold:
			format = "<color=#FFFF00FF><size=35>{0}</size></color>\n";
			key = "bat009";
			break;
		case DroneAdRewardType.Crystal:
			format = "<color=#00E6FFFF><size=35>{0}</size></color>\n";
			key = "bat011";
			break;
		case DroneAdRewardType.AutoTap:
		case DroneAdRewardType.Reload:
		case DroneAdRewardType.Eraser:
		case DroneAdRewardType.CooldownReset:
		case DroneAdRewardType.OfflineEnzyme:
		case DroneAdRewardType.GoldProduct:
			// Each of these non-currency rewards shares one template and one label key.
			format = "<color=#00A2ECFF><size=35>{0}</size></color>\n";
			key = "bat013";
			break;
		}
		// The label is placed inside the rich-text template, whose trailing newline puts the
		// amount on its own line below it.
		format = string.Format(format, BlSingleton<StringDataTable>.Instance.Get(key));
		// The amount is appended as formatted by ExpMarkDataTable.ValueToStringWithExponent, and
		// the whole text is then wrapped by the bold font-size helper.
		format += BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(rewardTotalAmount);
		m_rewardText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_B, format);
	}
}
