/*
 * Drives one implant row in the implant upgrade list: it shows the implant's icon, name, level and
 * ability values, and lets the player spend bio chips to raise its level. SetImpalntID must run
 * first. It reads the saved level and the table's max level, then GetData fills the ability powers
 * and the next-level cost that the Refresh methods and the button check read. Update re-checks the
 * button every frame, so it greys out once bio chips fall below the cost or the max level is
 * reached. A level-up deducts the cost, writes the new level into the save data, saves, syncs,
 * then reloads data and text and plays the level-up effect.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIImplantCellData : MonoBehaviour
{
    /// <summary>
    /// Optional owner; when it is set, a level-up asks its layer to refresh the currency display.
    /// </summary>
    private UIImplantTableUser m_tableUser;

    private GNBDataTableImplant.Category m_implantID;

    public Text m_nameText;
    public Text m_levelText;
    public Text m_abilityText;
    public UIDoubleTextButton m_levelUpButton;
    private Image m_implantIcon;

    public Animator m_implantLevelUpEffect;

    private int m_maxLevel = 1;
    private int m_level = 1;
    private double m_firstAbilityPower;
    private double m_secondAbilityPower;

    /// <summary>
    /// Bio chips needed to reach the next level, or 0 once m_level reaches m_maxLevel; GetData
    /// fills it and it is shown on the button.
    /// </summary>
    private int m_requireBioChip;

    private StringBuilder m_strBuilder = new StringBuilder();
    /// <summary>
    /// Both offsets are added to the category's int value to build string table keys: category 2
    /// gives name key imp008 and ability key imp031.
    /// </summary>
    private int m_offsetImplantNameNumber = 6;
    private int m_offsetImplantAbilityNumber = 29;

    public UIImplantTableUser TableUser
    {
        set { m_tableUser = value; }
    }

    private void Awake()
    {
        // Relies on the prefab's hierarchy order: index 1 is the second Image found, counting this
        // object's own components first and then its children.
        m_implantIcon = GetComponentsInChildren<Image>()[1];
        // The effect starts hidden; OnLevelUpButtonClick activates it.
        m_implantLevelUpEffect.gameObject.SetActive(false);
    }

    private void Start()
    {
        m_levelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("imp003"));
    }

    private void Update()
    {
        CheckButtonState();
    }

    private bool CheckRequireCurrency()
    {
        bool result = true;
        // The obscured bio chip balance is cast to int before it is compared with the cost.
        if ((int)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip < m_requireBioChip)
        {
            result = false;
        }
        return result;
    }

    private void CheckButtonState()
    {
        // The button is interactable only when the player can pay and the implant is below its max
        // level.
        if (!(CheckRequireCurrency() && m_level < m_maxLevel))
        {
            m_levelUpButton.SetButtonInteractable(false, true);
        }
        else
        {
            m_levelUpButton.SetButtonInteractable(true, true);
        }
    }

    public void SetImpalntID(GNBDataTableImplant.Category implantID, int index, Sprite implantIcon)
    {
        m_implantID = implantID;
        m_implantIcon.sprite = implantIcon;
        // The category's int value indexes the saved level list.
        m_level = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[(int)implantID];
        m_maxLevel = BlSingleton<GNBDataTableImplant>.Instance.GetMaxUpgradeLevel(m_implantID);
        // GetData must run before RefreshAllText, because the text reads the powers and cost that
        // GetData sets.
        GetData(m_implantID, m_level);
        CheckButtonState();
        RefreshAllText();
    }

    public void OnLevelUpButtonClick()
    {
        if (!CheckRequireCurrency())
        {
            return;
        }
        // Until GetData reloads it below, m_requireBioChip still holds the cost of reaching this
        // new level, so that is the amount deducted and logged.
        m_level++;
        BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetImplantLevelUpCount(1.0);
        GameSaveDataGNBImplant gnb_implant = BlSingleton<GameSaveDataManager>.Instance.gnb_implant;
        gnb_implant.bioChip = (ObscuredInt)((int)gnb_implant.bioChip - m_requireBioChip);
        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[(int)m_implantID] = (ObscuredInt)m_level;
        // Both save files are written before the sync call.
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();
        TZAnalyticsManager.LogImplantLevelUp((int)m_implantID, m_requireBioChip);
        BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
        GetData(m_implantID, m_level);
        RefreshAllText();
        if (m_tableUser != null)
        {
            m_tableUser.Layer.RefreshCurrency();
        }
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav", 1f, false);
		// Jumps the animator to its None state before the effect is activated and bPlay is set, so
		// each click starts the effect from that state.
		m_implantLevelUpEffect.Play("None");
        m_implantLevelUpEffect.gameObject.SetActive(true);
        m_implantLevelUpEffect.SetBool("bPlay", true);
        CheckButtonState();
    }

    private void RefreshAllText()
    {
        RefreshRequireBioChipText();
        RefreshNameText(m_implantID);
        RefreshLevelText(m_level);
        RefreshAbilityText(m_implantID);
    }

    private void RefreshRequireBioChipText()
    {
        m_strBuilder.Length = 0;
        m_strBuilder.Append(m_requireBioChip);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, m_strBuilder);
        m_levelUpButton.ButtonText.text = m_strBuilder.ToString();
    }

    private void RefreshNameText(GNBDataTableImplant.Category implantID)
    {
        m_strBuilder.Length = 0;

        int offsetNumber = (int)implantID + m_offsetImplantNameNumber;
        string textID = string.Format("imp{0:000}", offsetNumber);
        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(textID));
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_strBuilder);
        m_nameText.text = m_strBuilder.ToString();
    }

    private void RefreshLevelText(int level)
    {
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("Lv. {0:0}", level);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, m_strBuilder);
        m_levelText.text = m_strBuilder.ToString();
    }

    private void RefreshAbilityText(GNBDataTableImplant.Category implantID)
    {
        m_strBuilder.Length = 0;
        int offsetNumber = (int)implantID + m_offsetImplantAbilityNumber;
        string textID = string.Format("imp{0:000}", offsetNumber);
        // The wave category shows its value unchanged; other categories are scaled by 100, so a
        // value of 0.15 is shown as 15.
        if (implantID != GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier)
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get(textID), string.Format("{0:0}", m_firstAbilityPower * 100));
        }
        else
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get(textID), string.Format("{0:0}", m_firstAbilityPower));
        }
        m_strBuilder.AppendLine();
        // The second line reads key imp028 and shows the attack value times 100, rounded to a
        // whole number.
        m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("imp028"), string.Format("{0:0}", (m_secondAbilityPower * 100)));
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, m_strBuilder);
        m_abilityText.text = m_strBuilder.ToString();
    }

    private void GetData(GNBDataTableImplant.Category implantID, int level)
    {
        m_firstAbilityPower = BlSingleton<GNBDataTableImplant>.Instance.Get(implantID, level).value;
        m_secondAbilityPower = BlSingleton<GNBDataTableImplant>.Instance.Get(implantID, level).attack;
        // At max level no next record is read, and the cost is 0. Example: with max 10 and level
        // 10 the cost is 0; at level 3 it is requiredBioChips of the level 4 record.
        if (m_level < m_maxLevel)
        {
            m_requireBioChip = BlSingleton<GNBDataTableImplant>.Instance.Get(implantID, level + 1).requiredBioChips;
        }
        else
        {
            m_requireBioChip = 0;
        }
    }

    public delegate string AbilityText(int level, double value, double attack, bool name);
}
