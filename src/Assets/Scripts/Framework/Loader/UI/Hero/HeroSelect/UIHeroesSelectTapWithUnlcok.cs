/*
 * Hero-select tab that stays locked until the player pays a gold and enzyme price. On start, and
 * on each later enable, it reads the level-1 cost from the character table, applies the implant
 * discount and writes both prices onto the unlock button. Every frame it re-checks funds and the
 * subclass condition to switch the button's label image and interactability. A successful click
 * deducts the discounted totals, stores the opened flag, records level 1 weapon and skill
 * statistics and hands selection to the heroes layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public abstract class UIHeroesSelectTapWithUnlcok : UIHeroesSelectTap
{
    /// <summary>
    /// Subclass hook: besides enough gold and enzyme, unlocking requires this to return true.
    /// </summary>
    protected abstract bool CheckUnlockCondition();

    //Local
    //开启进度解锁的产品（按钮）
    UIDoubleTextButton m_unlockButton = null;
    //表示解锁或锁定的图像列表
    UIImageList m_unlockLabel = null;

    /// <summary>
    /// Each price is kept twice: as a mantissa and exponent for display, and as a single total used
    /// for comparison and payment. GetData keeps the pair in step with the total.
    /// </summary>
    protected double m_requireGoldAmount = 0.0;
    protected int m_requireGoldExponent = 0;
    protected double m_requireGoldTotal = 0.0;
    protected double m_requireEnzymeAmount = 0.0;
    protected int m_requireEnzymeExponent = 0;
    protected double m_requireEnzymeTotal = 0.0;
    //Local
    private bool m_bInitialize = false;

    private enum UnlockLabel
    {
        UnlockText = 0,
        RequireText = 1,
    }

    //Property
    public UIDoubleTextButton UnlockButton
    {
        get
        {
            return this.m_unlockButton;
        }
    }

    protected override void OnAwake()
    {
        this.m_unlockButton = GetComponentInChildren<UIDoubleTextButton>();
        this.m_unlockLabel = GetComponentInChildren<UIImageList>();
    }

    protected override void OnStart()
    {
        // GetData must run first, because the button check and the price text both read the totals
        // it fills in.
        GetData();

        CheckButtonState();	//버튼 상태 체크

        RefreshRequireAllCurrency();

        this.m_bInitialize = true;
    }

    void Update()
    {
        // Polled every frame so the button follows currency changes made anywhere;
        // CheckButtonState returns at once after the unlock.
        CheckButtonState();	//버튼 상태 체크
    }
    
    //업그레이드 시 한번 호출
    public override void UpdateInfo()
    {
    }

    void OnEnable()
    {
        //재화 변동시 업데이트가 될 수 있도록
        if (this.m_bInitialize)
        {
            GetData();

            RefreshRequireAllCurrency();
        }
    }

    //Common
    protected bool CheckRequireCurrency()
    {
        bool bResult = true;
        // Both totals are already discounted, so this compares against the price that will
        // actually be charged.
        if ((double)BlSingleton<GameSaveDataManager>.Instance.resource.gold < this.m_requireGoldTotal || (double)BlSingleton<GameSaveDataManager>.Instance.resource.enzyme < m_requireEnzymeTotal || !CheckUnlockCondition())
        {
            bResult = false;
        }
        return bResult;
    }

    protected void CheckButtonState()
    {
        if (this.m_bUnlocked)
        {
            return;
        }

        bool bActive = CheckRequireCurrency();
        UnlockButtonActive(bActive);
    }

    //Update Info
    private void GetData()
    {
        if (m_bUnlocked)
        {
            this.m_unlockButton.gameObject.SetActive(false);
            m_selectButton.SetButtonInteractable(true);
        }
        else
        {
            //해금될 때 필요한 비용 계수 1 가져옴
            this.m_requireGoldAmount = BlSingleton<HeroDataTableCharacters>.Instance.Get(HeroType(), 1).requiredGoldAmount;
            // The level-1 row of this hero holds the unlock price. Each mantissa and exponent pair
            // is merged into a total so the discount can be applied to one number.
            this.m_requireGoldExponent = BlSingleton<HeroDataTableCharacters>.Instance.Get(HeroType(), 1).requiredGoldExponent;
            CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_requireGoldTotal, this.m_requireGoldAmount, this.m_requireGoldExponent);
            this.m_requireEnzymeAmount = BlSingleton<HeroDataTableCharacters>.Instance.Get(HeroType(), 1).requiredEnzymeAmount;
            this.m_requireEnzymeExponent = BlSingleton<HeroDataTableCharacters>.Instance.Get(HeroType(), 1).requiredEnzymeExponent;
            CurrencyHelper.GetExponentialCurrencyToTotal(out this.m_requireEnzymeTotal, this.m_requireEnzymeAmount, this.m_requireEnzymeExponent);

            //필요한 비용 할인율을 계산
            double discount = 1.0 - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Cost_HeroUnlock);

            //비용을 할인해준다
            this.m_requireGoldTotal *= discount;
            // With an implant value of 0.2 the discount is 0.8, so a total of 1000 becomes 800; an
            // implant value of 0 leaves the price unchanged.
            this.m_requireEnzymeTotal *= discount;

            //화면에 표시하기에 알맞은 형태로 변환
            CurrencyHelper.GetTotalCurrencyToExponential(this.m_requireGoldTotal, out this.m_requireGoldAmount, out this.m_requireGoldExponent);
            // Splitting the discounted totals back into mantissa and exponent keeps the button
            // text consistent with what will be charged.
            CurrencyHelper.GetTotalCurrencyToExponential(this.m_requireEnzymeTotal, out this.m_requireEnzymeAmount, out this.m_requireEnzymeExponent);

            // The select button stays disabled until the hero is unlocked.
            m_selectButton.SetButtonInteractable(false);
        }
    }

    //해금 버튼 클릭
    public void OnUnlockButtonClicked()
    {
        // Clicks are ignored while the tutorial does not allow this kind of user action.
        if (
            !BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc)
        )
        {
            return;
        }

        //재화 확인 후
        if (CheckRequireCurrency() == false)
        {
            return;
        }

        //재화 소모
        BlSingleton<GameSaveDataManager>.Instance.resource.gold = BlSingleton<GameSaveDataManager>.Instance.resource.gold - this.m_requireGoldTotal;
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme = BlSingleton<GameSaveDataManager>.Instance.resource.enzyme - this.m_requireEnzymeTotal;
        // The flag is set first and then written into the saved opened array at this hero's index,
        // so the save records the hero as opened.
        m_bUnlocked = true;

        BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)HeroType()] = m_bUnlocked;
        //영웅 매니저에 새롭게 추가된 영웅이 있다고 알림
        TZSceneHelper.Scene().HeroManager_Get().AddNewOpenedHero();
        // Unlocking counts as the first weapon and skill level-up for the statistics.
        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesWeaponLevelUp(HeroType(), 1.0);
        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesSkillLevelUp(HeroType(), 1.0);

        // Swaps the locked controls for the normal select button, matching the unlocked branch of
        // GetData.
        m_selectButton.SetButtonInteractable(true);
        this.m_unlockButton.gameObject.SetActive(false);

        //부모 UI에 선택했던 영웅을 알려준다.
        UIHeroesLayer heroLayer = (UIHeroesLayer)BlSingleton<UILayerController>.Instance.GetLayer(UILayerController.GNBLayer.Heroes);
        // Selects the newly unlocked hero in the heroes layer.
        heroLayer.OnHeroesClicked(HeroType());
    }

    /// <summary>
    /// Shared buffer; RefreshRequireCurrency clears it before building each string.
    /// </summary>
    private StringBuilder m_strBuilder = new StringBuilder();

    private void RefreshRequireAllCurrency()
    {
        this.m_unlockButton.ButtonText.text = RefreshRequireCurrency(m_requireGoldAmount, m_requireGoldExponent);
        this.m_unlockButton.SecondText.text = RefreshRequireCurrency(m_requireEnzymeAmount, m_requireEnzymeExponent);
    }
    private string RefreshRequireCurrency(double amount, int exponent)
    {
        m_strBuilder.Length = 0;
        // When the exponent is above zero, the amount gets two decimals plus the suffix from the
        // mark table, so 1.234 with exponent 2 gives "1.23" followed by that exponent's mark.
        // Otherwise the amount prints as a whole number, so 450 gives "450".
        if (exponent > 0)
        {
            m_strBuilder.Append(string.Format("{0:f2}", amount));
            m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.Get(exponent).markString);
        }
        else
        {
            m_strBuilder.Append(string.Format("{0:f0}", amount));
        }
        return m_strBuilder.ToString();
    }

    private void UnlockButtonActive(bool value)
    {
        // Label image 0 is shown when the unlock is allowed and image 1 when it is not; the
        // button's interactability follows the same value.
        if (value)
        {
            this.m_unlockLabel.SetImage((int)UnlockLabel.UnlockText, false);
            
        }
        else
        {
            this.m_unlockLabel.SetImage((int)UnlockLabel.RequireText, false);
        }
        m_unlockButton.SetButtonInteractable(value, true);
    }
}
