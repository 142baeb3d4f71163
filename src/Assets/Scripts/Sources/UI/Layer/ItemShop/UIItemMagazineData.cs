/*
 * Models the magazine upgrade entry of the item shop, which has three levels. CheckMagazineItem
 * finds the highest max bullet level active on the hero skill effect board. RefreshData uses it to
 * pick the next level's skill, price, value and item type. UseItem spends crystals with no ticket
 * option, logs the purchase and closes the layer with SendEffectEvent as the callback. That
 * callback activates the chosen level. Once level 3 is active the entry cannot be bought.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemMagazineData : UIItemData
{
	private double m_amountCurrency;

	private int m_exponentCurrency;

	private int m_order;

	/// <summary>
	/// Skill that SendEffectEvent activates; chosen by RefreshData as one level above the highest
	/// active level.
	/// </summary>
	private HeroSkill.Type m_nextItem;

	/// <summary>
	/// Bonus fraction for the level on offer, shown as a percentage by ItemExplain.
	/// </summary>
	private double m_magazineData;

	private int m_requireGems = 100;

	/// <summary>
	/// Changed by RefreshData to the level on offer, which also changes the icon and the analytics
	/// label.
	/// </summary>
	private ItemShopType m_itemType = ItemShopType.IncreaseMagazineLv1;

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

	public int RequireGems
	{
		get
		{
			return m_requireGems;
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
			return true;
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

	public UIItemMagazineData()
	{
		// Uses a fixed table key instead of deriving it from m_itemType, so the order stays the
		// same when RefreshData switches levels.
		m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, 5).order - 1;
	}

	public string ItemName(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// Names the level on offer: with level 1 active this reads 2, and with level 3 active the
		// value 4 is capped to 3.
		int level = CheckMagazineItem() + 1;
		if (level > 3)
		{
			level = 3;
		}
		strBuilder.AppendFormat("{0} {1} {2}", BlSingleton<StringDataTable>.Instance.Get("itm023"), BlSingleton<StringDataTable>.Instance.Get("itm036"), level);
		return strBuilder.ToString();
	}

	public string ItemExplain(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm029"), m_magazineData * 100.0);
		strBuilder.AppendLine();
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm035"));
		return strBuilder.ToString();
	}

	public string ItemButtonContextText(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.Append(m_requireGems);
		return strBuilder.ToString();
	}

	public void RefreshData()
	{
		// Example: with level 1 active CheckMagazineItem returns 1, so level 2's price and value
		// are loaded and level 2 becomes the next item.
		switch (CheckMagazineItem())
		{
		case 0:
			m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level1;
			m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_RequiredCrystal).value;
			m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_Value).value;
			m_itemType = ItemShopType.IncreaseMagazineLv1;
			break;
		case 1:
			m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level2;
			m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_RequiredCrystal).value;
			m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_Value).value;
			m_itemType = ItemShopType.IncreaseMagazineLv2;
			break;
		case 2:
			m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level3;
			m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_RequiredCrystal).value;
			m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_Value).value;
			m_itemType = ItemShopType.IncreaseMagazineLv3;
			break;
		case 3:
			// With every level owned, the price drops to 0 and level 3 stays selected;
			// CheckItemUseable still refuses the purchase.
			m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level3;
			m_requireGems = 0;
			m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_Value).value;
			m_itemType = ItemShopType.IncreaseMagazineLv3;
			break;
		}
	}

	public bool CheckItemUseable()
	{
		bool result = true;
		// Only level 3 is checked, so lower levels stay purchasable as long as the crystals
		// suffice.
		if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level3) || !m_bButtonInteraction)
		{
			result = false;
		}
		return result;
	}

	public bool CheckItemEnable()
	{
		return true;
	}

	public void UseItem()
	{
		// Crystals are the only payment here; no ticket branch exists.
		BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
		BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
		switch (m_itemType)
		{
		case ItemShopType.IncreaseMagazineLv1:
			TZAnalyticsManager.LogSpendCrystal(m_requireGems, "increaseMagazineLv1");
			break;
		case ItemShopType.IncreaseMagazineLv2:
			TZAnalyticsManager.LogSpendCrystal(m_requireGems, "increaseMagazineLv2");
			break;
		case ItemShopType.IncreaseMagazineLv3:
			TZAnalyticsManager.LogSpendCrystal(m_requireGems, "increaseMagazineLv3");
			break;
		}
		// The purchase is logged twice, once with the level's label and once with the numeric item
		// type.
		TZAnalyticsManager.LogSpendCrystal(m_requireGems, (int)m_itemType);
		m_bButtonInteraction = false;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
		BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
	}

	private int CheckMagazineItem()
	{
		int result = 0;
		// Levels are tested from highest to lowest, so the highest active level decides, and 0
		// means none is active.
		if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level3))
		{
			result = 3;
		}
		else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level2))
		{
			result = 2;
		}
		else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level1))
		{
			result = 1;
		}
		else if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level1))
		{
			result = 0;
		}
		return result;
	}

	private void SendEffectEvent()
	{
		m_bButtonInteraction = true;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
		// Activates the level chosen by the last RefreshData, so RefreshData must run before
		// UseItem for the right level to be applied.
		BlSingleton<ItemManager>.Instance.Activate(m_nextItem);
		BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
	}

	public void SetItemIconImage(Image iconImage, UIImageList iconList)
	{
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
	{
		button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm002"));
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		buttonTextPosition.y = -9f;
		currencyIconImage.SetImageWithAlpha(0, 1f);
		button.ButtonText.alignment = TextAnchor.MiddleRight;
		button.buttonTextTM.localPosition = buttonTextPosition;
		button.secondTextTM.localPosition = buttonTitlePosition;
	}

	public void CheckButtonState(UIDoubleTextButton button)
	{
		// Only images 0 (useable) and 1 (blocked) are used, since this entry has no ticket state.
		int index = 0;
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

	public void OnApplicationPause(bool pauseState)
	{
	}
}
