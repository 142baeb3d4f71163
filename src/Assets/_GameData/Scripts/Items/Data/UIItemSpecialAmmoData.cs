using UnityEngine;
using System;

/// <summary>
/// UI item special ammo data.
/// </summary>
public class UIItemSpecialAmmoData : UIItemData
{
	private double			m_amountCurrency; // gold
	private int				m_exponentCurrency; // gold
	private int				m_requireGems = 100;
	private ItemShopType	m_itemType = ItemShopType.SpecialAmmo;
	private int 			m_order;
	private bool			m_bButtonInteraction = true;

	private double			m_requireAmount;
	private int				m_requireExponent;
	private double			m_requireTotal;

	/// <summary>
	/// Gets or sets the amount currency.
	/// </summary>
	/// <value>The amount currency.</value>
	public double	AmountCurrency 		{ get { return m_amountCurrency; } set { m_amountCurrency = value; } }
	/// <summary>
	/// Gets or sets the exponent currentcy.
	/// </summary>
	/// <value>The exponent currentcy.</value>
	public int		ExponentCurrentcy	{ get { return m_exponentCurrency; } set { m_exponentCurrency = value; } }
	/// <summary>
	/// Gets the require gems.
	/// </summary>
	/// <value>The require gems.</value>
	public int		RequireGems			{ get { return m_requireGems; } }
	/// <value>The type of the item.</value>
	public ItemShopType		itemType	{ get { return m_itemType; } }
	public int				TicketCount	{ get { return 0; } }
	/// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
	public bool	IsEnable				{ get { return true; } set{} }

	/// <summary>
	/// Gets or sets the order.
	/// </summary>
	/// <value>The order.</value>
	public int order					{ get { return m_order; } set { m_order = value; } }

	/// <summary>
	/// Initializes a new instance of the <see cref="UIItemSpecialAmmoData"/> class.
	/// </summary>
	public UIItemSpecialAmmoData()
	{
		// The price table is keyed by item type plus one, and the table's order value is stored
		// here minus one.
		m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1; 
	}


	/// <summary>
	/// Items the name.
	/// </summary>
	/// <returns>The name.</returns>
	/// <param name="strBuilder">String builder.</param>
	public string ItemName(System.Text.StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm028"));

		return strBuilder.ToString();
	}


	/// <summary>
	/// Items the explain.
	/// </summary>
	/// <returns>The explain.</returns>
	/// <param name="strBuilder">String builder.</param>
	public string ItemExplain(System.Text.StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		
		strBuilder.AppendFormat(
			BlSingleton<StringDataTable>.Instance.Get( "itm034" ),
			BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Value).value * 100.0, 
			BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Duration).value
		);
		
		return strBuilder.ToString();
	}



	/// <summary>
	/// Items the button context text.
	/// </summary>
	/// <returns>The button context text.</returns>
	/// <param name="strBuilder">String builder.</param>
	public string ItemButtonContextText(System.Text.StringBuilder strBuilder)
	{
		strBuilder.Length = 0;


		// While the attack-damage effect is running the button shows "0" instead of the cost,
		// since the item can't be bought again until it ends.
		if(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage))
		{
			strBuilder.Append("0");
		}
		else
		{
			strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_requireAmount, m_requireExponent));
		}
		
		return strBuilder.ToString();
	}

	/// <summary>
	/// Refreshs the data.
	/// </summary>
	public void	RefreshData()
	{
		// The cost grows with gold per tap: for example 2,000 per tap with a multiplier of 50
		// gives 100,000. The total is also split into amount and exponent for display.
		SystemDataTableRecord record = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_RequiredGoldMultiplier);
		
		m_requireTotal = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerTap * record.value;

		CurrencyHelper.GetTotalCurrencyToExponential(m_requireTotal, out m_requireAmount, out m_requireExponent);
	}


	/// <summary>
	/// Checks the item useable.
	/// </summary>
	/// <returns><c>true</c>, if item useable was checked, <c>false</c> otherwise.</returns>
	public bool CheckItemUseable()
	{
		// RefreshData must run before this. m_requireTotal starts at zero, so without it the gold
		// test passes on any balance.
		bool bCheck = true;

		// 골드가 부족하거나 이미 이팩트가 발동하고 있는 중이면 false
		if  (  BlSingleton<GameSaveDataManager>.Instance.resource.gold < m_requireTotal
			|| BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage)
			|| m_bButtonInteraction == false
			)
		{
			bCheck = false;
		}
		
		return bCheck;
	}

	/// <summary>
	/// Checks the item enable.
	/// </summary>
	/// <returns><c>true</c>, if item enable was checked, <c>false</c> otherwise.</returns>
	public bool CheckItemEnable()
	{
		return true;
	}

	/// <summary>
	/// Uses the item.
	/// </summary>
	public void UseItem()
	{
		// This blocks CheckItemUseable until SendEffectEvent runs. That keeps a second purchase
		// out while the layer's close animation plays.
		m_bButtonInteraction = false;

		GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;;

		resource.gold -= m_requireTotal;		//CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble 가 바로 double로는 변경되지는 않아 이렇게 해줬습니다.
			
		// GNB buttons stay locked until the close callback, so the player can't switch layers
		// before the effect starts.
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;

		// The effect is activated only after the close finishes, in SendEffectEvent, not here.
		BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);

		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
	}

	void SendEffectEvent()
	{
		// Interaction is restored before activation. From then on, the running effect is what
		// keeps CheckItemUseable false.
		m_bButtonInteraction = true;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;

		BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_IncreaseAttackDamage);
		// Sync runs after Activate, so the synchronized state includes the new effect.
		BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
	}

	/// <summary>
	/// Sets the item icon image.
	/// </summary>
	/// <param name="iconImage">Icon image.</param>
	/// <param name="iconList">Icon list.</param>
	public void SetItemIconImage(UnityEngine.UI.Image iconImage, UIImageList iconList)
	{
		// The icon list must be ordered like ItemShopType, because the enum value is used as the
		// index.
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	/// <summary>
	/// Refreshs the button text.
	/// </summary>
	/// <param name="strBuilder">String builder.</param>
	/// <param name="button">Button.</param>
	public void RefreshButtonText(System.Text.StringBuilder strBuilder, UIDoubleTextButton button)
	{
		button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm002"));
	}
	
	/// <summary>
	/// Refreshs the state of the button.
	/// </summary>
	/// <param name="currencyIconImage">Currency icon image.</param>
	/// <param name="button">Button.</param>
	/// <param name="buttonTextPosition">Button text position.</param>
	/// <param name="buttonTitlePosition">Button title position.</param>
	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		// Vector2 is a value type, so this change only affects the local copy applied below, not
		// the caller's vector.
		buttonTextPosition.y = -9f;

		currencyIconImage.SetImageWithAlpha(1, 1f);
		button.ButtonText.alignment = TextAnchor.MiddleRight;

		button.buttonTextTM.localPosition = buttonTextPosition;
		button.secondTextTM.localPosition = buttonTitlePosition;
	}

	/// <summary>
	/// Checks the state of the button.
	/// </summary>
	/// <param name="button">Button.</param>
	public void CheckButtonState(UIDoubleTextButton button)
	{
		// Image 0 is the usable look and image 1 the disabled look.
		int imageListIndex = 0;
		
		if( CheckItemUseable() )
		{
			button.SetButtonInteractable(true, false);
		}
		else
		{
			button.SetButtonInteractable(false, false);
			imageListIndex++;	
		}
		
		button.ImageList.SetImage(imageListIndex, false, 1f);
	}


	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pauseState">If set to <c>true</c> pause state.</param>
	public void OnApplicationPause(bool pauseState)
	{
	}

}
