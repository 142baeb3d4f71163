/*
 * Spawns pooled enzyme, gold and crystal pickups in battle, wires each one to the matching
 * counter, and tracks it until it asks to be released. OnStart must run before any Generate call,
 * because Coin_Generate reads the three UI controllers found there. Every spawn goes through
 * Coin_Generate, which takes an object from DynamicCoinMemoryPoolManager, resets its look and
 * amount, and adds it to coinList; a ReleaseMe event removes it again. Once the zombie manager
 * reports the stage cleared, every tracked coin is sent straight to the UI on each frame, and
 * ReturnMemory hands the whole pool back and resets it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicCoinManager : BlMonoBehaviourObject
{
    /// <summary>
    /// Checked every frame for whether the stage is cleared; set in OnStart from the scene helper.
    /// </summary>
    private ZombieManager zombieManager;

    public GameObject coinPrefab;
    public Sprite[] coinSpriteArray;

    public UI_CoinController uiEnzymeController;
    public UI_GoldController uiGoldController;
    public UI_CrystalController uiCrystalController;

    /// <summary>
    /// Coins spawned and not yet released. CheckActive reports whether this list is empty, and
    /// ReturnMemory empties it.
    /// </summary>
    private List<DynamicCoinController> coinList = new List<DynamicCoinController>();

    protected override void OnStart()
    {
        uiEnzymeController = FindObjectOfType<UI_CoinController>();
        // Removing before adding keeps a single subscription if OnStart runs again on the same
        // controller; gold and crystal use the same pattern below.
        uiEnzymeController.Delegator -= UIEnzymeControllerEventHandler;
        uiEnzymeController.Delegator += UIEnzymeControllerEventHandler;

        uiGoldController = FindObjectOfType<UI_GoldController>();
        uiGoldController.Delegator -= UIGoldControllerEventHandler;
        uiGoldController.Delegator += UIGoldControllerEventHandler;

        uiCrystalController = FindObjectOfType<UI_CrystalController>();
        uiCrystalController.Delegator -= UICrystalControllerEventHandler;
        uiCrystalController.Delegator += UICrystalControllerEventHandler;

        zombieManager = TZSceneHelper.Scene().ZombieManager_Get();
    }

    protected override void OnUpdate()
    {
        if (zombieManager.Cleared())
        {
            // The count is read once before the loop. While the stage stays cleared, this runs on
            // every frame, not only the first.
            for (int i = coinList.Count, j = 0; j < i; j++)
            {
                coinList[j].MoveToUIImmediately();
            }
        }
    }

    /// <summary>
    /// Only ReleaseMe matters here: it drops the coin from coinList so that CheckActive can turn
    /// false once all coins are gone. ArrivedAtUI is handled by the UI controllers.
    /// </summary>
    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent)
        {
            case DynamicCoinController.Event.ArrivedAtUI:
                break;
            case DynamicCoinController.Event.ReleaseMe:
                coinList.Remove(sender);
                break;
        }
    }
    /// <summary>
    /// Standby from the enzyme counter is received but needs no action; the gold and crystal
    /// handlers below are the same.
    /// </summary>
    public void UIEnzymeControllerEventHandler(UI_CoinController sender, UI_CoinController.Event uiCoinControllerEvent)
    {
        switch (uiCoinControllerEvent)
        {
            case UI_CoinController.Event.Standby:
                break;
        }
    }
    public void UIGoldControllerEventHandler(UI_GoldController sender, UI_GoldController.Event uiGoldControllerEvent)
    {
        switch (uiGoldControllerEvent)
        {
            case UI_GoldController.Event.Standby:
                break;
        }
    }
    public void UICrystalControllerEventHandler(UI_CrystalController sender, UI_CrystalController.Event uiCrystalControllerEvent)
    {
        switch (uiCrystalControllerEvent)
        {
            case UI_CrystalController.Event.Standby:
                break;
        }
    }

    /// <summary>
    /// Spawns an enzyme coin and switches it to Pop. With moveHorizontal false, the x of
    /// popVelocity is zeroed after the state change while y is kept, so the coin pops only
    /// vertically. The gold and crystal versions below follow the same steps.
    /// </summary>
    public DynamicCoinController Enzyme_GenerateWithPopping(Vector3 position, float amount, int amountExponent, bool moveHorizontal)
    {
        DynamicCoinController dynamicCoinController = Enzyme_Generate(position, amount, amountExponent);
        dynamicCoinController.State(DynamicCoinController._State.Pop);
        if (false == moveHorizontal)
        {
            dynamicCoinController.popVelocity = BlVector2Helper.Create(0, dynamicCoinController.popVelocity.y);
        }
        return dynamicCoinController;
    }
    public DynamicCoinController Gold_GenerateWithPopping(Vector3 position, float amount, int amountExponent, bool moveHorizontal)
    {
        DynamicCoinController dynamicCoinController = Gold_Generate(position, amount, amountExponent);
        dynamicCoinController.State(DynamicCoinController._State.Pop);
        if (false == moveHorizontal)
        {
            dynamicCoinController.popVelocity = BlVector2Helper.Create(0, dynamicCoinController.popVelocity.y);
        }
        return dynamicCoinController;
    }
    public DynamicCoinController Crystal_GenerateWithPopping(Vector3 position, float amount, int amountExponent, bool moveHorizontal)
    {
        DynamicCoinController dynamicCoinController = Crystal_Generate(position, amount, amountExponent);
        dynamicCoinController.State(DynamicCoinController._State.Pop);
        if (false == moveHorizontal)
        {
            dynamicCoinController.popVelocity = BlVector2Helper.Create(0, dynamicCoinController.popVelocity.y);
        }
        return dynamicCoinController;
    }
    public DynamicCoinController Coin_Generate(DynamicCoinController.CoinType coinType, Vector3 position, float amount, int amountExponent)
    {
        // A pooled object keeps its last transform and renderer settings, so position, scale and
        // sorting layer are reset from the values the pool recorded from its template.
        GameObject gameObject = BlSingleton<DynamicCoinMemoryPoolManager>.Instance.Request();
        gameObject.transform.position = position;
        gameObject.transform.localScale = BlSingleton<DynamicCoinMemoryPoolManager>.Instance.coinOriginalScale;
        DynamicCoinController dynamicCoinController = gameObject.GetComponent<DynamicCoinController>();
        dynamicCoinController.spriteRenderer.sortingLayerName = BlSingleton<DynamicCoinMemoryPoolManager>.Instance.originalLayerName;
        dynamicCoinController.coinType = coinType;
        // The sprite array is indexed by the enum's integer value, so it needs one entry per coin
        // type, in enum order.
        dynamicCoinController.spriteRenderer.sprite = coinSpriteArray[(int)coinType];
        if (DynamicCoinController.CoinType.Enzyme == coinType)
        {
            dynamicCoinController.relativeScale = 1f;
        }
        else
        {
            dynamicCoinController.relativeScale = 0.5f;
        }
        // This replaces the pool scale set above: enzyme coins end at scale 1, and gold or crystal
        // coins at 0.5.
        dynamicCoinController.transform.localScale = Vector3.one * dynamicCoinController.relativeScale;
        // The stored amount is amount times ten to the power amountExponent; for example, amount
        // 2.5 with exponent 3 gives 2500.
        double amount2 = BlMath.Pow(10, amountExponent) * amount;
        dynamicCoinController.Amount = amount2;
        // The manager's own handler is removed and then added, so it stays attached once.
        dynamicCoinController.Delegator -= DynamicCoinControllerEventHandler;
        dynamicCoinController.Delegator += DynamicCoinControllerEventHandler;
        // A pooled coin may still hold a subscription from an earlier use as another coin type.
        // All three UI handlers are therefore removed before the one matching coinType is
        // attached.
        dynamicCoinController.Delegator -= uiEnzymeController.DynamicCoinControllerEventHandler;
        dynamicCoinController.Delegator -= uiGoldController.DynamicCoinControllerEventHandler;
        dynamicCoinController.Delegator -= uiCrystalController.DynamicCoinControllerEventHandler;
        switch (coinType)
        {
            case DynamicCoinController.CoinType.Enzyme:
                dynamicCoinController.Delegator += uiEnzymeController.DynamicCoinControllerEventHandler;
                break;
            case DynamicCoinController.CoinType.Gold:
                dynamicCoinController.Delegator += uiGoldController.DynamicCoinControllerEventHandler;
                break;
            case DynamicCoinController.CoinType.Crystal:
                dynamicCoinController.Delegator += uiCrystalController.DynamicCoinControllerEventHandler;
                break;
        }
        // Every coin receives all three UI references, whatever its type.
        dynamicCoinController.uiCoinController = uiEnzymeController;
        dynamicCoinController.uiGoldController = uiGoldController;
        dynamicCoinController.uiCrystalController = uiCrystalController;

        coinList.Add(dynamicCoinController);

        return dynamicCoinController;
    }
    public DynamicCoinController Enzyme_Generate(Vector3 position, float amount, int amountExponent)
    {
        return Coin_Generate(DynamicCoinController.CoinType.Enzyme, position, amount, amountExponent);
    }
    public DynamicCoinController Gold_Generate(Vector3 position, float amount, int amountExponent)
    {
        return Coin_Generate(DynamicCoinController.CoinType.Gold, position, amount, amountExponent);
    }
    public DynamicCoinController Crystal_Generate(Vector3 position, float amount, int amountExponent)
    {
        return Coin_Generate(DynamicCoinController.CoinType.Crystal, position, amount, amountExponent);
    }
    /// <summary>
    /// True while at least one spawned coin has not yet sent ReleaseMe.
    /// </summary>
    public bool CheckActive()
    {
        if(coinList.Count > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns every pooled coin, clears that pool and the tracked list, then resets the pool
    /// manager's clone count. Its next Request then rebuilds the template and refills the pool two
    /// clones at a time.
    /// </summary>
    public void ReturnMemory()
    {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName("BattleDynamicEnzyme");
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Clear("BattleDynamicEnzyme", true);
        coinList.Clear();
        BlSingleton<DynamicCoinMemoryPoolManager>.Instance.Reset();
    }
}
