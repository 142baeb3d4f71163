/*
 * Shows the tap damage of the Jason hero's weapon and refreshes it at most once per second. It
 * shrinks the panel for very large values and records the damage in the battle statistics.
 */
using UnityEngine;

public class InfoBottomTapDamageController : MonoBehaviour
{
    private BlUISpriteStringPanel panel;
    private float remainingUpdateTime;

    private HeroManager heroManager;

    private float originalScale = 0.26f;

    void Start()
    {
        panel = GetComponent<BlUISpriteStringPanel>();
        panel.data = "0";
        // Starting at zero makes the first Update refresh the text immediately.
        remainingUpdateTime = 0;

        // The panel's own x scale replaces the 0.26 default and is the base that scaleChange
        // multiplies.
        originalScale = panel.transform.localScale.x;
    }

    void Update()
    {
        if (TZSceneHelper.Scene().stopUpdate)
            return;

        remainingUpdateTime -= Time.deltaTime;
        if (remainingUpdateTime < 0)
        {
            remainingUpdateTime = 1;
            UpdateText();
        }
    }

    public void UpdateText()
    {
        if (heroManager == null)
            heroManager = TZSceneHelper.Scene().HeroManager_Get();

        HeroController h = TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Jason);

        if (h == null || h.weaponNew == null)
            return;

        double dmg = h.weaponNew.GetDamageNormal();
        string dmgVal = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(dmg);

        // An exponent of 102 or more scales the panel to 0.85, an exponent from 93 up to below 102
        // scales it to 0.94, and anything lower keeps 1. With a base of 0.26 and an exponent of
        // 95, the scale becomes 0.2444.
        float scaleChange = (BlSingleton<ExpMarkDataTable>.Instance.Exponent(dmg) >= 102)
            ? (0.85f)
            : (BlSingleton<ExpMarkDataTable>.Instance.Exponent(dmg) >= 93) ? 0.94f : 1;

        panel.transform.localScale = BlVector2Helper.Create(originalScale * scaleChange, originalScale * scaleChange);
        panel.data = dmgVal;

        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTapDamage(dmg);
    }
}
