/*
 * Drone popup that offers a reward for watching a video ad of a given ad type. InitializeDrone
 * logs the offer, fills in the texts and icon, stores the ad type and registers
 * AdvertiseResultStateCallback with TZAdvertiseManager. Confirming plays the video once, after
 * stopping all sound and pausing. The ad result then lifts the pause, restores sound and BGM, may
 * open a reward or error popup, and closes this one. The popup scales in and out; when the close
 * animation ends it unregisters the callback and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDroneTest : UIPopup
{
	[SerializeField]
	private UILayerButton m_closeButton;

	[SerializeField]
	private UILayerButton m_confirmButton;

	[SerializeField]
	private Text m_contextText;

	[SerializeField]
	private UIImageList m_rewardIcon;

	[SerializeField]
	private Text m_rewardText;

	/// <summary>
	/// The reward type and the total below are stored so the finish callback grants the same reward
	/// that was displayed.
	/// </summary>
	private DroneAdRewardType m_rewardType;

	private double m_rewardTotal;

	/// <summary>
	/// Set after the first video start, so a later confirm tap closes the popup instead of starting
	/// another ad.
	/// </summary>
	private bool m_bStartAds;

	private BlAdvertiseManager.AdsType m_adsType;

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
		text.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("bat008"));
	}

	/// <summary>
	/// This runs at the end of the Scale close animation. Unregistering here stops later ad results
	/// from reaching a destroyed popup.
	/// </summary>
	protected override void OnFinishClosedAnimation()
	{
		BlSingleton<TZAdvertiseManager>.Instance.UnregisterAdsStateCallback(AdvertiseResultStateCallback);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected override void OnAwake()
	{
	}

	protected override void OnStart()
	{
		if (m_closeButton != null)
		{
			m_closeButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat006"));
		}
		if (m_confirmButton != null)
		{
			m_confirmButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat005"));
		}
	}

	/// <summary>
	/// Call this after instantiating the popup. The callback registered here stays registered until
	/// the close animation finishes.
	/// </summary>
	public void InitializeDrone(BlAdvertiseManager.AdsType type, DroneAdRewardType rewardType, double rewardTotalAmount)
	{
		TZAnalyticsManager.LogAdPerformanceEvent(rewardType, rewardTotalAmount);
		SetPopUpContextText();
		SetRewardContext(rewardType, rewardTotalAmount);
		m_adsType = type;
		BlSingleton<TZAdvertiseManager>.Instance.RegisterAdsStateCallback(AdvertiseResultStateCallback);
	}

	public void OnCloseButtonClicked()
	{
		TZSceneHelper.Scene().AdEventHandler_DronePopup_RequestAd_NO();
		Close();
	}

	public void OnConfirmButtonClicked()
	{
		// If no ad of m_adsType is ready, or one has already been started, the popup simply
		// closes.
		if (BlSingleton<TZAdvertiseManager>.Instance.IsVideoContentReady(m_adsType) && !m_bStartAds)
		{
			StartCoroutine(ShowVideo());
			m_bStartAds = true;
		}
		else
		{
			Close();
		}
	}

	private void SetPopUpContextText()
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat004"));
	}

	private void SetRewardContext(DroneAdRewardType rewardType, double rewardTotalAmount)
	{
		m_rewardType = rewardType;
		m_rewardTotal = rewardTotalAmount;
		// The icon index is the reward enum's integer value.
		m_rewardIcon.SetImage((int)rewardType);
		string format = string.Empty;
		string key = string.Empty;
		// Each case picks a rich-text color and a label key. The label becomes a colored size-35
		// line, and the amount is added on the next line in ExpMarkDataTable's exponent notation.
		// For Gold, that is a yellow label line followed by the amount.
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
			format = "<color=#00A2ECFF><size=35>{0}</size></color>\n";
			key = "bat013";
			break;
		}
		format = string.Format(format, BlSingleton<StringDataTable>.Instance.Get(key));
		format += BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(rewardTotalAmount);
		m_rewardText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_B, format);
	}

	private void AdvertiseResultStateCallback(BlAdvertiseCallbackInfo callbackInfo)
	{
		switch (callbackInfo.message)
		{
		// Only a finished ad grants the reward and counts one watched video. A skip or an error
		// just undoes the pause and sound changes before closing.
		case BlAdvertiseCallbackInfo.AdsMessage.FinishAds:
			BlSingleton<TZAdvertiseManager>.Instance.IsShowing = false;
			BlSystemInfo.PauseOff();
			RestoreSound();
			UIPopupManager.CreateGetRewardPopup(m_rewardType, m_rewardTotal);
			BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetWatchedVideoAds(1);
			Close();
			break;
		case BlAdvertiseCallbackInfo.AdsMessage.SkippedAds:
			BlSingleton<TZAdvertiseManager>.Instance.IsShowing = false;
			BlSystemInfo.PauseOff();
			RestoreSound();
			Close();
			break;
		case BlAdvertiseCallbackInfo.AdsMessage.ErrorAdsWithString:
			BlSingleton<TZAdvertiseManager>.Instance.IsShowing = false;
			BlSystemInfo.PauseOff();
			RestoreSound();
			// The first data element is the message shown in the error popup.
			UIPopupManager.CreateErrorPopup((string)callbackInfo.data[0]);
			Close();
			break;
		}
	}

	private void MuteSound()
	{
		BlSoundManager.Instance.MasterVolume = 0f;
		// Playing sounds are stopped and their data unloaded as well as silenced, which is why
		// RestoreSound has to restart the scene BGM.
		BlSoundManager.Instance.StopAllAndUnloadData();
	}

	private void RestoreSound()
	{
		BlSoundManager.Instance.MasterVolume = 1f;
		TZSceneHelper.Scene().PlayBGM();
	}

	private IEnumerator ShowVideo()
	{
		MuteSound();
		BlSystemInfo.PauseOn();
		// One frame passes after muting and pausing before the ad is shown. IsShowing stays true
		// until an ad result callback clears it.
		yield return null;
		BlSingleton<TZAdvertiseManager>.Instance.IsShowing = true;
		BlSingleton<TZAdvertiseManager>.Instance.ShowVideo(m_adsType);
	}
}
