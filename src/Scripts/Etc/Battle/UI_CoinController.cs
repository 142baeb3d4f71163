/*
 * Shows the player's enzyme total in the battle UI and plays a short glow when a coin arrives. The
 * amount text is refreshed on start, after Add, and once per second of accumulated frame time. The
 * glow is a two-state machine driven by OnUpdate and by ArrivedAtUI events from coins. Returning
 * to Standby shrinks the counter to half scale and raises a Standby event for Delegator
 * subscribers such as DynamicCoinManager.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class UI_CoinController : BlMonoBehaviourObject
{
    public Text textAmount;

    public event EventHandler Delegator;
    public enum Event
    {
        Standby,
    }
    public delegate void EventHandler(UI_CoinController sender, Event uiCoinControllerEvent);

    enum _State
    {
        Standby,
        GetCoin,
    }
    _State state;
    float runningTime;

    /// <summary>
    /// Seconds accumulated since the last timed refresh; each full second triggers one.
    /// </summary>
    float autoUpdateRemainingTime = 0;

    /// <summary>
    /// Starts at -1 so the first refresh writes the text, unless the stored amount is exactly -1.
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
        autoUpdateRemainingTime += Time.deltaTime;

        // A loop rather than an if, so a long frame catches up: 2.3 s accumulated gives two
        // refreshes and leaves 0.3 s.
        while(autoUpdateRemainingTime >= 1)
        {
            TextAmount_Update();
            autoUpdateRemainingTime -= 1;
        }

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
                    // The glow fades linearly from 1 to 0 over 0.5 s; at 0.25 s the alpha is 0.5.
                    float alpha = 1f - (runningTime / getCoinAnimationTime);

                    glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, alpha);
                }
                break;
        }
    }

    public double Coin()
    {
        return BlSingleton<GameSaveDataManager>.Instance.resource.enzyme; ;
    }
    public void Add(double amount)
    {
        GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;
        // Writes straight into the save data's resource, then logs the same amount as acquired
        // enzyme in the battle statistics before redrawing.
        resource.enzyme = (double)resource.enzyme + amount;

        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetAcquiredEnzyme(amount);

        TextAmount_Update();
    }

    public void TextAmount_Update()
    {
        // The text is rebuilt only when the saved amount has changed since the last write.
        if(currentTextValue != BlSingleton<GameSaveDataManager>.Instance.resource.enzyme)
        {
            currentTextValue = BlSingleton<GameSaveDataManager>.Instance.resource.enzyme;
            stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(BlSingleton<GameSaveDataManager>.Instance.resource.enzyme);
        }
    }

    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent)
        {
            case DynamicCoinController.Event.ArrivedAtUI:
                // A new arrival restarts the glow unless one started less than 0.25 s ago, so a
                // burst of coins restarts it at most once per quarter second.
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
                // Leaving the glow sets the counter to half scale before notifying subscribers.
                transform.localScale = BlVector3Helper.Create(0.5f, 0.5f, 1);
                Delegator.Invoke(this, Event.Standby);
                break;
            case _State.GetCoin:
                // The glow starts invisible; the next OnUpdate sets it close to full alpha from
                // runningTime.
                runningTime = 0;
                glowEffectObject.SetActive(true);
                glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
                break;
        }
        state = newState;
    }
}
