/*
 * Drives one battle skill icon through None, Show and Disappear states while sliding it toward
 * targetPosition. Each frame it checks that HeroSkillEffectBoard still lists its skill type,
 * advances a timer, and either moves the icon or, once it has arrived, plays a short flash on the
 * Effect child. In Show, the Mask child's fill tracks elapsed time against the board's remaining
 * time. At full fill the icon slides back to its start x and returns to None, which
 * SkillIconManager watches for to recycle it. Infinity icons never fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIconController : BlMonoBehaviourObject 
{
    public GameObject skillIcon;
    public HeroSkill.Type type;
    public State state;
    public float totalPlayTime;
    public float currentPlayTime;
    public Vector2 beginPosition;
    public Vector2 targetPosition;
    public float currentEffectPlayedTime;

    bool effectFinished;
    bool infinity;
    /// <summary>
    /// Length in seconds of the flash played once the icon reaches its target.
    /// </summary>
    float effectTotalPlayTime = 0.5f;

    Image imageEffect;
    Image imageMask;

    public Image image
    {
        get;
        private set;
    }

    public RectTransform rectTransform
    {
        get;
        private set;
    }

    protected override void OnAwake()
    {
        image = GetComponent<Image>();
        // Expects child objects named "Effect" and "Mask", each with an Image component.
        imageEffect = gameObject.transform.FindChild("Effect").gameObject.GetComponent<Image>();
        imageMask = transform.FindChild("Mask").GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
    }

    void UpdatePosition()
    {
        // Each axis moves independently at 300 units per second and is clamped so it never
        // overshoots. For example, moving from y 100 toward 103 with a 0.016 s frame gives a step
        // of 4.8, reaching 104.8, which is pulled back to 103.
        float speed = 300.0f;

        if (targetPosition.y > transform.position.y)
        {
            transform.position = transform.position.MoveY(speed * Time.deltaTime);

            if (transform.position.y > targetPosition.y)
            {
                transform.position = BlVector2Helper.Create(transform.position.x, targetPosition.y);
            }
        }
        else if (targetPosition.y < transform.position.y)
        {
            transform.position = transform.position.MoveY(-speed * Time.deltaTime);

            if (transform.position.y < targetPosition.y)
            {
                transform.position = BlVector2Helper.Create(transform.position.x, targetPosition.y);
            }
        }

        if (targetPosition.x > transform.position.x)
        {
            transform.position = transform.position.MoveX(speed * Time.deltaTime);

            if (transform.position.x > targetPosition.x)
            {
                transform.position = BlVector2Helper.Create(targetPosition.x, transform.position.y);
            }
        }
        else if (targetPosition.x < transform.position.x)
        {
            transform.position = transform.position.MoveX(-speed * Time.deltaTime);

            if (transform.position.x < targetPosition.x)
            {
                transform.position = BlVector2Helper.Create(targetPosition.x, transform.position.y);
            }
        }
    }

    /// <summary>
    /// Returns true while the icon's x and y still differ from targetPosition, that is, while it is
    /// still moving.
    /// </summary>
    bool ArrivedAtTargetPosition()
    {
        if (targetPosition != transform.position.ToVector2())
        {
            return true;
        }

        return false;
    }

    protected override void OnUpdate()
    {
        // When the board no longer lists this skill, the icon drops straight to None and the
        // manager hides it on its next update.
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(type) == false)
        {
            State_Set(State.None);
            return;
        }

        currentPlayTime += Time.deltaTime;

        // Because UpdateEffect sits in the else branch, the flash only advances after the icon
        // reaches its target.
        if (ArrivedAtTargetPosition())
        {
            UpdatePosition();
        }
        else
        {
            UpdateEffect();
        }

        switch (state)
        {
            case State.Show:
                if (infinity == false)
                {
                    float remainingTime = BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.RemainingTime(type);
                    {
                        // Keeps the fill in step with the board. With totalPlayTime 10,
                        // currentPlayTime 2 and 5 s remaining, 5 < 8, so currentPlayTime jumps to
                        // 5 and the fill becomes 0.5. This adjustment only ever moves time
                        // forward.
                        if (remainingTime < totalPlayTime - currentPlayTime)
                        {
                            currentPlayTime = totalPlayTime - remainingTime;
                        }
                    }

                    float fillAmount = currentPlayTime / totalPlayTime;
                    {
                        // State_Set resets currentPlayTime to 0, so the clamped value of 1 is what
                        // stays on the mask.
                        if (fillAmount >= 1.0f)
                        {
                            fillAmount = 1.0f;
                            State_Set(State.Disappear);
                        }
                    }

                    imageMask.fillAmount = fillAmount;
                }
                break;

            case State.Disappear:
                // The Disappear target is beginPosition.x, the x where the icon appeared; reaching
                // it ends the icon.
                if (transform.position.x >= beginPosition.x)
                {
                    State_Set(State.None);
                }
                break;
        }
    }

    public void Activate(Sprite sprite, float totalPlayTime)
    {
        infinity = false;
        image.sprite = sprite;
        this.totalPlayTime = totalPlayTime;
        State_Set(State.Show);

        // Captured after State_Set, from wherever the caller placed the icon before activating it;
        // Disappear slides back to this x.
        beginPosition = transform.position.ToVector2();
    }

    public void ActivateInfinityIcon(Sprite sprite)
    {
        // Activate clears infinity, so the flag must be set afterwards. The Show branch skips
        // timing for infinity icons, so they leave only when the board drops the skill or
        // Disappear is requested.
        Activate(sprite, -1);

        infinity = true;
        imageMask.fillAmount = 0.0f;
    }

    public enum State
    {
        None,
        Show,
        Disappear,
    }

    public void State_Set(State newState)
    {
        switch (state)
        {
            case State.Show:
                break;

            case State.Disappear:
                break;
        }

        state = newState;
        // Every state change restarts currentPlayTime.
        currentPlayTime = 0.0f;

        switch (state)
        {
            case State.Show:
                imageMask.fillAmount = 0.0f;
                effectFinished = false;
                currentEffectPlayedTime = 0.0f;
                ShowEffect();

                break;

            case State.Disappear:
                // Only x changes on disappearing; y stays at the icon's current slot.
                targetPosition = BlVector2Helper.Create(beginPosition.x, transform.position.y);
                break;
        }
    }

    public void PushToTop()
    {
        // Shifts the target up one slot, which is 1.2 icon heights; UpdatePosition then slides the
        // icon there over the following frames.
        targetPosition = targetPosition.MoveY(rectTransform.sizeDelta.y * 1.2f);
    }

    public void PushToBottom()
    {
        targetPosition = targetPosition.MoveY(-rectTransform.sizeDelta.y * 1.2f);
    }

    public void EffectOpacity(float opacity)
    {
        imageEffect.color = BlColorHelper.Create(imageEffect.color, opacity);
    }

    void UpdateEffect()
    {
        if (effectFinished == false)
        {
            currentEffectPlayedTime += Time.deltaTime;

            if (currentEffectPlayedTime >= effectTotalPlayTime)
            {
                effectFinished = true;
                HideEffect();
            }
            else
            {
                // The argument sweeps from 0 to 180 as currentEffectPlayedTime goes from 0 to 0.5
                // s.
                EffectOpacity(BlMath.SinWithDegree(currentEffectPlayedTime / effectTotalPlayTime * 180f));

            }
        }
    }

    void ShowEffect()
    {
        currentEffectPlayedTime = 0.0f;
        EffectOpacity(0.0f);
    }

    public void HideEffect()
    {
        EffectOpacity(0.0f);
    }
}
