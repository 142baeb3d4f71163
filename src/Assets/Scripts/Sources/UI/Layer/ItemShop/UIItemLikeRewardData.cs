/*
 * Models the shop entry that rewards crystals for liking a social page. It is usable only until
 * the saved like flag is set. UseItem either starts a Facebook login or opens the page in a
 * browser and sets m_bCheckLikeState. When the app later resumes, OnApplicationPause sees that
 * flag and records the like in save data. It then shows a popup whose button calls
 * OnSuccessLikeButtonClick, which delivers the gift by drone and closes the layer. It has no
 * ticket or crystal cost, and RequireGems reports the gift amount instead.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIItemLikeRewardData : UIItemData
{
	private double m_amountCurrency;

	private int m_exponentCurrency;

	public bool m_bEnable;

	private int m_order;

	/// <summary>
	/// Set when the page is opened; the next resume from pause consumes it once and counts as a
	/// completed like.
	/// </summary>
	private bool m_bCheckLikeState;

	/// <summary>
	/// Crystal gift amount; RefreshData replaces this initial value with the system table value.
	/// </summary>
	private int m_giftGems = 25;

	private ItemShopType m_itemType = ItemShopType.LikeReward;

	private bool m_bButtonInteraction = true;

	public double AmountCurrency
	{
		get
		{
			return m_amountCurrency;
		}
		set
		{
			m_amountCurrency = value;
		}
	}

	public int ExponentCurrentcy
	{
		get
		{
			return m_exponentCurrency;
		}
		set
		{
			m_exponentCurrency = value;
		}
	}

	/// <summary>
	/// Returns the gift amount, not a price, because this entry costs nothing.
	/// </summary>
	public int RequireGems
	{
		get
		{
			return m_giftGems;
		}
	}

	public ItemShopType itemType
	{
		get
		{
			return m_itemType;
		}
	}

	public int TicketCount
	{
		get
		{
			return 0;
		}
	}

	public bool IsEnable
	{
		get
		{
			return m_bEnable;
		}
		set
		{
		}
	}

	public int order
	{
		get
		{
			return m_order;
		}
		set
		{
			m_order = value;
		}
	}

	public UIItemLikeRewardData()
	{
		m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).order - 1;
	}

	public void OnApplicationPause(bool pauseState)
	{
		// Runs only on resume, when pauseState is false, and only once per page visit, because the
		// flag is cleared first.
		if (!pauseState && m_bCheckLikeState)
		{
			m_bCheckLikeState = false;
			UIInGameLoadingController.Hide();
			// The like is stored before the reward popup appears, so CheckItemUseable and
			// CheckItemEnable turn false even if the popup button is never pressed.
			BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike = true;
			UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("itm043"), BlSingleton<StringDataTable>.Instance.Get("itm044"), BlSingleton<StringDataTable>.Instance.Get("bat007"), new UnityAction(OnSuccessLikeButtonClick));
		}
	}

	public string ItemName(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm041"), m_giftGems);
		return strBuilder.ToString();
	}

	public string ItemExplain(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm042"));
		return strBuilder.ToString();
	}

	public string ItemButtonContextText(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// After a like the label is empty; otherwise the prompt depends on whether the user is
		// logged in.
		if (BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike)
		{
			strBuilder.Append(string.Empty);
		}
		else
		{
			if (!BlSingleton<TZFacebookManager>.Instance.IsLoggedIn())
			{
				strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("Fcb004"));
			}
			else
			{
				strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm051"));
			}
		}
		return strBuilder.ToString();
	}

	public void RefreshData()
	{
		SystemDataTableRecord record = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.LikeRewardCrystal);
		m_giftGems = (int)record.value;
	}

	public bool CheckItemUseable()
	{
		bool result = true;
		// Blocked once the like is saved or while a login or page visit is in progress.
		if (BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike || !m_bButtonInteraction)
		{
			result = false;
		}
		return result;
	}

	public bool CheckItemEnable()
	{
		if (BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike)
		{
			return false;
		}
		return true;
	}

	public void UseItem()
	{
		// The loading overlay shown here is hidden either in OnLoginCallback or in
		// OnApplicationPause on return.
		UIInGameLoadingController.Show();
		m_bButtonInteraction = false;
		// A user who is not logged in only logs in on this tap; the page opens on a later tap,
		// once logged in.
		if (!BlSingleton<TZFacebookManager>.Instance.IsLoggedIn())
		{
			BlSingleton<TZFacebookManager>.Instance.LogInWithReadPermission(OnLoginCallback);
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/examplegamepage");
			m_bCheckLikeState = true;
		}
	}

	private void OnLoginCallback(Facebook.Unity.ILoginResult result)
	{
		UIInGameLoadingController.Hide();
		if (BlSingleton<TZFacebookManager>.Instance.IsLoggedIn())
		{
			// On success, social save data is loaded and friend info fetched; the button is
			// re-enabled only when that fetch calls back.
			BlSingleton<SocialSaveDataManager>.Instance.FileLoad();
			BlSingleton<ApplicationStatusController>.Instance.socialController.LoadFriendInfo(true, delegate
			{
				BlSingleton<ApplicationStatusController>.Instance.socialController.RefreshSocialButton();
				UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb001"), BlSingleton<StringDataTable>.Instance.Get("Fcb008"), BlSingleton<StringDataTable>.Instance.Get("bat007"), null);
				m_bButtonInteraction = true;
			});
			TZAnalyticsManager.LogFacebookLoginInFBLike();
		}
		else
		{
			UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb001"), BlSingleton<StringDataTable>.Instance.Get("Fcb006"), BlSingleton<StringDataTable>.Instance.Get("bat007"), null);
			// A failed or cancelled login shows a popup and re-enables the button at once so the
			// user can retry.
			m_bButtonInteraction = true;
		}
	}

	private void OnSuccessLikeButtonClick()
	{
		TZAnalyticsManager.LogAcquiredPlayCrystal(m_giftGems, "facebookLike");
		// The crystals reach the player through drones carrying m_giftGems, not as a direct
		// balance change.
		BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestLikeRewardDrones(DroneController.Present.Crystal, m_giftGems, 0);
		BlSingleton<UILayerController>.Instance.CurrentLayer.Close();
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
	}

	public void SetItemIconImage(Image iconImage, UIImageList iconList)
	{
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
	{
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, ItemButtonContextText(strBuilder));
		button.ButtonText.text = string.Empty;
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		// Vector2 is a struct, so these edits change a local copy that is applied to the title
		// transform below.
		buttonTitlePosition.x = -2f;
		buttonTitlePosition.y = 2f;
		currencyIconImage.SetImageWithAlpha(0, 0f);
		button.SecondText.alignment = TextAnchor.MiddleCenter;
		button.SecondText.transform.localPosition = buttonTitlePosition;
	}

	public void CheckButtonState(UIDoubleTextButton button)
	{
		// This entry uses images 4 (useable) and 5 (blocked), apart from the 0–3 range of the paid
		// entries.
		int index = 4;
		if (CheckItemUseable())
		{
			button.SetButtonInteractable(true, false);
		}
		else
		{
			button.SetButtonInteractable(false, false);
			index++;
		}
		button.ImageList.SetImage(index, false, 1f);
	}
}
