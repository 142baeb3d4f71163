/*
 * Runs a simple 2D sprite particle effect on Unity UI Images, with each particle a separate
 * GameObject holding a BlParticleCell. The four serializable classes carry min/max ranges that the
 * emitter samples when a particle is spawned. BlParticleEmitter is driven from outside: Start
 * resets it, then OnFixedUpdate is called each physics step to remove dead cells, spawn new ones
 * on a random interval, and end play once the owner's duration is reached. Each cell then moves,
 * scales, fades and rotates itself in its own FixedUpdate until its lifetime reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ranges sampled once per emission rather than per particle: the integer pairs go through the
/// inclusive-max form of Random.Range in the emitter.
/// </summary>
[Serializable]
public class BlParticleSystemEmissionLife
{
    public float lifeTimeMin = 1.0f;
    public float lifeTimeMax = 1.0f;
}

[Serializable]
public class BlParticleSystemEmissionGenerationCondition
{
    public float emitTimeIntervalMin = 1.0f;
    public float emitTimeIntervalMax = 1.0f;
    public int emitCountPerEmissionMin = 1;
    public int emitCountPerEmissionMax = 1;
    public int emitTotalCountLimitMin = 1;
    public int emitTotalCountLimitMax = 1;
}

[Serializable]
public class BlParticleSystemEmissionTransform
{
    public Vector2 positionMin;
    public Vector2 positionMax;
    public Vector3 rotationMin;
    public Vector3 rotationMax;
    public bool scaleWithFixedAspectRatio = true;
    public Vector2 scaleMin = BlVector2Helper.Create(1, 1);
    public Vector2 scaleMax = BlVector2Helper.Create(1, 1);
}

[Serializable]
public class BlParticleSystemEmissionOpacity
{
    public float opacityMin = 1.0f;
    public float opacityMax = 1.0f;
}

/// <summary>
/// One particle; its motion fields are filled in by BlParticleEmitter right after creation and then
/// integrated each physics step.
/// </summary>
public class BlParticleCell : MonoBehaviour
{
    public BlParticleSystem owner;
    public RectTransform rectTransform { get; private set; }
    public Image image { get; private set; }
    public float originalLifeTime;
    public float lifeTime;
    public Vector2 velocity;
    public Vector2 acceleration;
    public BlParticleSystemOpacityOverLifeTime.ValueType opacityChangeValueType;
    public float opacityOriginal;
    public float opacityChangeValue;
    public Vector3 rotationSpeed;
    public Vector3 scaleSpeed;
    public bool active;

    /// <summary>
    /// Builds the UI pieces in code, since the emitter creates the GameObject bare with only this
    /// component added.
    /// </summary>
    private void Awake()
    {
        rectTransform = gameObject.AddComponent<RectTransform>();
        gameObject.AddComponent<CanvasRenderer>();
        image = gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// The emitter calls this before it assigns lifeTime and the colour, and Unity calls it again
    /// before the cell's first FixedUpdate, so the second call is the one that records the emitted
    /// lifetime and alpha.
    /// </summary>
    public void Start()
    {
        active = true;
        originalLifeTime = lifeTime;
        opacityOriginal = image.color.a;
    }

    void FixedUpdate()
    {
        // An inactive cell does nothing and waits for the emitter to find it and destroy it.
        if (!active)
        {
            active = false;
            return;
        }
        lifeTime -= Time.fixedDeltaTime;
        // The cell still applies this last step's motion after running out, then stays frozen from
        // the next step on.
        if (lifeTime <= 0.0f)
        {
            lifeTime = 0.0f;
            active = false;
        }

        // Position moves by the current velocity before velocity is updated, so acceleration first
        // affects position on the following step.
        transform.localPosition = transform.localPosition + (velocity * Time.fixedDeltaTime).ToVector3();

        // Scale grows per second by scaleSpeed and each axis is clamped at zero so a shrinking
        // particle cannot flip.
        Vector2 changedScale = transform.localScale + scaleSpeed * Time.fixedDeltaTime;
        if (changedScale.x < 0.0f)
        {
            changedScale.x = 0.0f;
        }
        if (changedScale.y < 0.0f)
        {
            changedScale.y = 0.0f;
        }
        transform.localScale = changedScale;

        // Owner gravity is added to the cell's own random acceleration, both per second.
        velocity = velocity + acceleration * Time.fixedDeltaTime + owner.gravity * Time.fixedDeltaTime;

        // Percent mode sets alpha from the fraction of lifetime used: with opacityOriginal 1,
        // change -1 and 1 s left of 2 s, alpha is 1 + 0.5 × -1 = 0.5.
        if (opacityChangeValueType == BlParticleSystemOpacityOverLifeTime.ValueType.Percent)
        {
            image.color = BlColorHelper.Create(image.color.r, image.color.g, image.color.b, opacityOriginal + (1.0f - (lifeTime / originalLifeTime)) * opacityChangeValue);
        }
        else
        {
            // Otherwise opacityChangeValue is an alpha change per second added to the current
            // alpha.
            image.color = BlColorHelper.Create(image.color.r, image.color.g, image.color.b, image.color.a + opacityChangeValue * Time.fixedDeltaTime);
        }

        transform.localRotation = Quaternion.Euler(transform.rotation.eulerAngles + rotationSpeed * Time.fixedDeltaTime);
    }
}

/// <summary>
/// Spawns and tracks cells for one BlParticleSystem, reading all ranges from the owner on each
/// spawn so edits to the owner apply to later particles.
/// </summary>
public class BlParticleEmitter
{
    public BlParticleSystem owner;
    public float playTime;
    private float nextGenerationTime;
    public List<BlParticleCell> currentCellList = new List<BlParticleCell>();
    private int emitTotalCountLimit;
    private int emitTotalCount;
    public bool active;

    public void Start()
    {
        active = true;
        playTime = 0.0f;
        emitTotalCount = 0;
        // A minimum of zero or less leaves the limit at 0, which CellPoolRequest treats as
        // unlimited; the +1 makes the integer maximum inclusive, so 2..4 can give 2, 3 or 4.
        if (owner.emissionGenerationCondition.emitTotalCountLimitMin > 0)
        {
            emitTotalCountLimit = UnityEngine.Random.Range(owner.emissionGenerationCondition.emitTotalCountLimitMin, owner.emissionGenerationCondition.emitTotalCountLimitMax + 1);
        }
        else
        {
            emitTotalCountLimit = 0;
        }
        // Zero makes the first emission happen on the first OnFixedUpdate.
        nextGenerationTime = 0.0f;
        CellPoolReset();
    }

    /// <summary>
    /// Once inactive, every remaining cell is destroyed on each call.
    /// </summary>
    public void OnFixedUpdate()
    {
        if (!active)
        {
            CellPoolReset();
            return;
        }

        UpdateCellList();
        playTime += Time.fixedDeltaTime;
        // A duration of zero or less means the emitter never stops on its own.
        if (owner.duration > 0.0f && playTime >= owner.duration)
        {
            playTime = owner.duration;
            active = false;
        }
    }

    /// <summary>
    /// The float Random.Range here includes both ends, so equal min and max give a fixed interval.
    /// </summary>
    public void UpdateNextGenerationTime()
    {
        nextGenerationTime = playTime + UnityEngine.Random.Range(owner.emissionGenerationCondition.emitTimeIntervalMin, owner.emissionGenerationCondition.emitTimeIntervalMax);
    }

    public void UpdateCellList()
    {
        // Removing shifts later cells down by one, so i is stepped back to recheck the same index.
        for (int i = 0; i < currentCellList.Count; ++i)
        {
            BlParticleCell cell = currentCellList[i];
            if (!cell.active)
            {
                CellPoolReturn(cell);
                --i;
            }
        }

        if (nextGenerationTime <= playTime)
        {
            // One emission spawns this many cells, fewer if the total limit is hit, which stops
            // the loop.
            int count = UnityEngine.Random.Range(owner.emissionGenerationCondition.emitCountPerEmissionMin, owner.emissionGenerationCondition.emitCountPerEmissionMax + 1);
            for (; count > 0; --count)
            {
                BlParticleCell cell = CellPoolRequest();
                if (cell == null)
                {
                    break;
                }

                // Reset first so the values set below are not overwritten by Start.
                cell.Start();
                cell.transform.localPosition = BlVector2Helper.Create(UnityEngine.Random.Range(owner.emissionTransform.positionMin.x, owner.emissionTransform.positionMax.x),
                                                                                                        UnityEngine.Random.Range(owner.emissionTransform.positionMin.y, owner.emissionTransform.positionMax.y));

                Vector3 scale = BlVector3Helper.Create(UnityEngine.Random.Range(owner.emissionTransform.scaleMin.x, owner.emissionTransform.scaleMax.x),
                                                                UnityEngine.Random.Range(owner.emissionTransform.scaleMin.y, owner.emissionTransform.scaleMax.y),
                                                                1.0f);
                // Keeps the aspect of scaleMin: with scaleMin (2, 1) and a drawn x of 3, y becomes
                // 3 × 1 / 2 = 1.5.
                if (owner.emissionTransform.scaleWithFixedAspectRatio)
                {
                    scale.y = (scale.x * owner.emissionTransform.scaleMin.y) / owner.emissionTransform.scaleMin.x;
                }

                cell.transform.localScale = scale;
                cell.transform.localRotation = Quaternion.Euler(UnityEngine.Random.Range(owner.emissionTransform.rotationMin.x, owner.emissionTransform.rotationMax.x),
                                                                                    UnityEngine.Random.Range(owner.emissionTransform.rotationMin.y, owner.emissionTransform.rotationMax.y),
                                                                                    UnityEngine.Random.Range(owner.emissionTransform.rotationMin.z, owner.emissionTransform.rotationMax.z)); 
                // All cells get white tint so only the sprite colours show, with a random starting
                // alpha.
                cell.image.sprite = owner.spriteArray.GetRandomItem();
                cell.image.color = BlColorHelper.Create(1, 1, 1, UnityEngine.Random.Range(owner.emissionOpacity.opacityMin, owner.emissionOpacity.opacityMax));
                cell.lifeTime = UnityEngine.Random.Range(owner.emissionLife.lifeTimeMin, owner.emissionLife.lifeTimeMax);
                cell.velocity = BlVector2Helper.Create(UnityEngine.Random.Range(owner.physicsOverLifeTime.velocityMin.x, owner.physicsOverLifeTime.velocityMax.x),
                                                                UnityEngine.Random.Range(owner.physicsOverLifeTime.velocityMin.y, owner.physicsOverLifeTime.velocityMax.y)); 
                cell.acceleration = BlVector2Helper.Create(UnityEngine.Random.Range(owner.physicsOverLifeTime.accelerationMin.x, owner.physicsOverLifeTime.accelerationMax.x),
                                                                    UnityEngine.Random.Range(owner.physicsOverLifeTime.accelerationMin.y, owner.physicsOverLifeTime.accelerationMax.y));
                cell.rotationSpeed = BlVector3Helper.Create(UnityEngine.Random.Range(owner.transformOverLifeTime.rotationSpeedMin.x, owner.transformOverLifeTime.rotationSpeedMax.x),
                                                                    UnityEngine.Random.Range(owner.transformOverLifeTime.rotationSpeedMin.y, owner.transformOverLifeTime.rotationSpeedMax.y),
                                                                    UnityEngine.Random.Range(owner.transformOverLifeTime.rotationSpeedMin.z, owner.transformOverLifeTime.rotationSpeedMax.z));

                Vector3 scaleSpeed = BlVector3Helper.Create(UnityEngine.Random.Range(owner.transformOverLifeTime.scaleSpeedValueMin.x, owner.transformOverLifeTime.scaleSpeedValueMax.x),
                                                                 UnityEngine.Random.Range(owner.transformOverLifeTime.scaleSpeedValueMin.y, owner.transformOverLifeTime.scaleSpeedValueMax.y),
                                                                 0);
                // Same ratio rule as the starting scale, but taken from the scale speed range.
                if (owner.transformOverLifeTime.scaleWithFixedAspectRatio)
                {
                    scaleSpeed.y = (scaleSpeed.x * owner.transformOverLifeTime.scaleSpeedValueMin.y) / owner.transformOverLifeTime.scaleSpeedValueMin.x;
                }
                cell.scaleSpeed = scaleSpeed;

                cell.opacityChangeValueType = owner.opacityOverLifeTime.changeOpacityWith;
                cell.opacityChangeValue = UnityEngine.Random.Range(owner.opacityOverLifeTime.opacityChangeValueMin, owner.opacityOverLifeTime.opacityChangeValueMax);
                // The next interval counts from the current playTime, after the batch is spawned.
                cell.active = true;
            }
            UpdateNextGenerationTime();
        }
    }

    /// <summary>
    /// Despite the name, each request makes a new GameObject parented to the owner and counts it
    /// against the total limit.
    /// </summary>
    public BlParticleCell CellPoolRequest()
    {
        if (emitTotalCountLimit > 0 && emitTotalCount >= emitTotalCountLimit)
        {
            return null;
        }

        ++emitTotalCount;
        GameObject go = new GameObject();
        go.name = "BlParticleCell";
        BlParticleCell cell = go.AddComponent<BlParticleCell>();
        cell.transform.AttachTo(owner.transform);
        cell.owner = owner;
        currentCellList.Add(cell);

        return cell;
    }

    /// <summary>
    /// Destroys the GameObject instead of keeping it for reuse.
    /// </summary>
    public void CellPoolReturn(BlParticleCell cell)
    {
        currentCellList.Remove(cell);
        UnityEngine.Object.Destroy(cell.gameObject);
    }

    /// <summary>
    /// Always removes the first cell until the list is empty, since CellPoolReturn shrinks the list
    /// each time.
    /// </summary>
    public void CellPoolReset()
    {
        while (currentCellList.Count > 0)
        {
            CellPoolReturn(currentCellList.FirstItem());
        }
    }
}
