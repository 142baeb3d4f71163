/*
 * Shows the player's gold total in the battle UI and plays a short glow when a gold coin arrives.
 * It works like the enzyme counter, except that the text check runs every frame instead of once
 * per second, and Add records no statistics. The glow state machine is driven by OnUpdate and by
 * ArrivedAtUI events. Its return to Standby halves the counter's scale and raises a Standby event
 * for Delegator subscribers.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class UI_GoldController : BlMonoBehaviourObject
{
    public Text textAmount;

    public event EventHandler Delegator;
    public enum Event
    {
        Standby,
    }
    public delegate void EventHandler(UI_GoldController sender, Event uiCoinControllerEvent);

    enum _State
    {
        Standby,
        GetCoin,
    }
    _State state;
    float runningTime;

    /// <summary>
    /// Starts at -1 so the first refresh writes the text, unless the stored gold is exactly -1.
    /// </summary>
    double currentTextValue = -1;
    float getCoinAnimationTime = 0.5f;
    GameObject glowEffectObject;
    Image glowEffectImage;

    BlUISpriteStringPanel stringPanel;

    protected override void OnStart()
    {
        glowEffectObject = transform.FindChild("GlowEffect").gameObject;
        glowEffectImage = glowEffectObject.GetComponent<Image>();
        glowEffectObject.SetActive(false);

        stringPanel = GetComponentInChildren<BlUISpriteStringPanel>();
        TextAmount_Update();
    }
    protected override void OnUpdate()
    {
        // Runs each frame, but the text is rebuilt only when the saved gold has changed.
        TextAmount_Update();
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
                    // The glow alpha falls from 1 to 0 over 0.5 s; at 0.1 s it is 0.8.
                    float alpha = 1f - (runningTime / getCoinAnimationTime);

                    glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, alpha);
                }
                break;
        }
    }
    public void Add(double amount)
    {
        GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;
        // Adds directly into the save data's gold and redraws at once, without waiting for the
        // next frame.
        resource.gold = (double)resource.gold + amount;

        TextAmount_Update();
    }

    public void TextAmount_Update()
    {
        if (currentTextValue != BlSingleton<GameSaveDataManager>.Instance.resource.gold)
        {
            currentTextValue = BlSingleton<GameSaveDataManager>.Instance.resource.gold;
            stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(BlSingleton<GameSaveDataManager>.Instance.resource.gold);
        }
    }

    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent)
        {
            case DynamicCoinController.Event.ArrivedAtUI:
                // The glow restarts unless it began less than 0.25 s ago, which limits restarts
                // during a burst of arrivals.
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
            case _State.Standby:
                transform.localScale = BlVector3Helper.Create(0.5f, 0.5f, 1);
                Delegator.Invoke(this, Event.Standby);
                break;
            case _State.GetCoin:
                // The glow begins at alpha 0, and the next OnUpdate sets it from runningTime.
                runningTime = 0;
                glowEffectObject.SetActive(true);
                glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
                break;
        }
        state = newState;
    }
}
