/*
 * Shows the crystal total in the battle UI with the same arrival glow as the other counters, plus
 * a fade-in, hold and fade-out of the whole counter. OnUpdate refreshes the text when the stored
 * count changes, then advances the glow, then the opacity states, so during a fade SetOpacity
 * overwrites the glow alpha in that same frame. FadeIn moves the counter from Hide through a 1 s
 * fade-in and a hold that ends 5 s after the fade began, then a 1 s fade-out back to Hide. That
 * last step saves game and statistics data to file.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class UI_CrystalController : BlMonoBehaviourObject
{
    public Text textAmount;

    public event EventHandler Delegator;
    public enum Event
    {
        Standby,
    }
    public delegate void EventHandler(UI_CrystalController sender, Event uiCoinControllerEvent);

    enum _State
    {
        Standby,
        GetCoin,
    }
    _State state;
    float runningTime;

    enum _OpacityState
    {
        Hide,
        FadeIn,
        Show,
        FadeOut,
    }
    _OpacityState opacityState;
    float opacityAnimationPlayTime;

    /// <summary>
    /// Starts at -1 so the first unforced refresh writes the text, unless the stored count is
    /// exactly -1.
    /// </summary>
    double currentTextValue = -1;
    float getCoinAnimationTime = 0.5f;
    GameObject glowEffectObject;
    Image glowEffectImage;
    Image bodyImage;

    BlUISpriteStringPanel stringPanel;
    
    protected override void OnStart()
    {
        bodyImage = GetComponent<Image>();
        glowEffectObject = transform.FindChild("GlowEffect").gameObject;
        glowEffectImage = glowEffectObject.GetComponent<Image>();
        glowEffectObject.SetActive(false);

        stringPanel = GetComponentInChildren<BlUISpriteStringPanel>();
        TextAmount_Update(true);
        // The counter starts fully transparent until FadeIn is called.
        Hide();
    }
    protected override void OnUpdate()
    {
        TextAmount_Update(false);
        switch (state)
        {
            case _State.Standby:

                break;
            case _State.GetCoin:
                runningTime += Time.deltaTime;

                if (runningTime >= getCoinAnimationTime)
                {
                    glowEffectObject.SetActive(false);
                    State(_State.Standby);
                }
                else
                {
                    float alpha = 1f - (runningTime / getCoinAnimationTime);

                    glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, alpha);
                }
                break;
        }

        OpacityState_Update();
    }

    public void Add(double amount)
    {
        // Amounts below 1 are not stored, and the int cast drops fractions: 2.7 adds 2 and 0.5
        // adds nothing, yet the text is still redrawn.
        if (amount >= 1)
        {
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetAcquiredCrystal(amount);
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, (int)amount);
        }
        TextAmount_Update(true);
    }

    public void TextAmount_Update(bool forceUpdateWhenDataIsNotChanged)
    {
        // A forced call rewrites the text even when the count is unchanged; SetOpacity forces one
        // every time it runs.
        if (forceUpdateWhenDataIsNotChanged || currentTextValue != BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get())
        {
            currentTextValue = BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get();
            stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get());
        }
    }

    void TextAmount_SetOpacity(float opacity)
    {
        stringPanel.color = BlColorHelper.Create(1f, 1f, 1f, opacity);
    }

    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent)
        {
            case DynamicCoinController.Event.ArrivedAtUI:
                // The glow restarts unless it began less than 0.25 s ago.
                if (false == (state == _State.GetCoin && runningTime < (getCoinAnimationTime / 2)))
                {
                    State(_State.GetCoin);
                }
                break;
        }
    }

    void State(_State newState)
    {
        switch (newState)
        {
            // Returning to Standby halves the counter's scale and notifies Delegator subscribers.
            case _State.Standby:
                transform.localScale = BlVector3Helper.Create(0.5f, 0.5f, 1);
                Delegator.Invoke(this, Event.Standby);
                break;
            case _State.GetCoin:
                runningTime = 0;
                glowEffectObject.SetActive(true);
                glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
                break;
        }
        state = newState;
    }
    void OpacityState_Update()
    {
        switch (opacityState)
        {
            case _OpacityState.FadeIn:
                opacityAnimationPlayTime += Time.deltaTime;
                if (opacityAnimationPlayTime >= 1f)
                {
                    Show();
                }
                else
                {
                    // Opacity rises linearly over 1 s; at 0.4 s it is 0.4.
                    SetOpacity(opacityAnimationPlayTime / 1f);
                }
                break;
            case _OpacityState.Show:
                opacityAnimationPlayTime += Time.deltaTime;
                // Show does not reset opacityAnimationPlayTime, so this timer continues from the
                // end of the fade-in. After a normal fade-in, full opacity therefore lasts about 4
                // s before the fade-out starts at 5 s.
                if (opacityAnimationPlayTime >= 5f)
                {
                    FadeOut();
                }
                break;
            case _OpacityState.FadeOut:
                opacityAnimationPlayTime += Time.deltaTime;
                if (opacityAnimationPlayTime >= 1f)
                {
                    Hide();
                    // Both files are saved once per completed fade-out, after the counter is
                    // hidden.
                    BlSingleton<GameSaveDataManager>.Instance.FileSave();
                    BlSingleton<StatisticsDataManager>.Instance.FileSave();
                }
                else
                {
                    // Opacity falls linearly over 1 s; at 0.25 s it is 0.75.
                    SetOpacity(1 - (opacityAnimationPlayTime / 1f));
                }
                break;
            case _OpacityState.Hide:
                break;
        }
    }
    public void FadeIn()
    {

        // Calling again during FadeIn changes nothing. During Show it resets the timer, giving a
        // full 5 s hold. From Hide or FadeOut the fade restarts from opacity 0, so an interrupted
        // fade-out drops to nearly transparent on the next frame.
        switch (opacityState)
        {
            case _OpacityState.FadeIn:
                break;
            case _OpacityState.Show:
                opacityAnimationPlayTime = 0;
                break;
            case _OpacityState.Hide:
            case _OpacityState.FadeOut:
                opacityAnimationPlayTime = 0;
                opacityState = _OpacityState.FadeIn;
                break;
        }

    }
    void FadeOut()
    {
        opacityAnimationPlayTime = 0;
        opacityState = _OpacityState.FadeOut;
    }
    void Hide()
    {
        SetOpacity(0f);
        opacityState = _OpacityState.Hide;
    }
    void Show()
    {
        SetOpacity(1f);
        opacityState = _OpacityState.Show;
    }
    /// <summary>
    /// Body, glow and text share one alpha, so this also overrides the arrival glow's own fade.
    /// </summary>
    void SetOpacity(float opacity)
    {
        Color temp = BlColorHelper.Create(1f, 1f, 1f, opacity);
        bodyImage.color = temp;
        glowEffectImage.color = temp;
        TextAmount_SetOpacity(opacity);
        TextAmount_Update(true);
    }
}
