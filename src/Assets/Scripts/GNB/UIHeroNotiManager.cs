/*
 * Shows a vertical stack of hero notification tags, one per hero whose next upgrade is affordable
 * and not maxed. Awake binds each child tag to a hero identifier. Update rechecks every hero about
 * once a second, slides qualifying tags in and stacks them downward, and slides the rest out.
 * EventCallback hides a tag once its slide-out ends. m_outsidePosition keeps x at -100 while its y
 * is rewritten for each animation.
 */
using UnityEngine;

public class UIHeroNotiManager : MonoBehaviour
{
    private UIHeroNotiTag[] m_heroTagList = new UIHeroNotiTag[5];
    /// <summary>
    /// Starting at 1 makes the first Update run the check immediately.
    /// </summary>
    private float m_updateTimer = 1.0f;
    private Vector3 m_outsidePosition = new Vector3(-100, 0, 0);


    void Awake()
    {
        m_heroTagList = GetComponentsInChildren<UIHeroNotiTag>();

        // Set Hero Type
        for (int i = 0, max = BlSingleton<GNBDataManager>.Instance.heroUpgradeType.Length - 1; i < max; ++i)
        {
            m_heroTagList[i].gameObject.SetActive(false);
            m_heroTagList[i].HeroType = (HeroScriptData.Identifier)(i + 1);
        }
    }


    void Update()
    {
        m_updateTimer += Time.deltaTime;

        if (m_updateTimer > 1.0f)
        {
            Vector3 position = Vector3.zero;

            // '새로운 영웅이 있는지'하는 코드
            for (int i = 0, max = BlSingleton<GNBDataManager>.Instance.heroUpgradeType.Length - 1; i < max; ++i)
            {
                bool weaponMaxLevel = BlSingleton<GNBDataManager>.Instance.heroDataWeapon[i + 1].IsMaxLevel((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i + 1]);
                bool skillMaxLevel = BlSingleton<GNBDataManager>.Instance.heroDataSkill[i + 1].IsMaxLevel((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i + 1]);

                // Tables are read at i + 1, skipping entry 0. A tag qualifies only when enzyme
                // strictly exceeds the cost and the weapon or the skill is below max level.
                if (BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[i + 1] < BlSingleton<GameSaveDataManager>.Instance.resource.enzyme)
                {
                    // UI 감염기 만렙이거나 / UI 무기 만렙(바로 이전에 소스코드 참고) / 일단은 오픈 여부 / 파티에는 체크하지 않기로 함.
                    if (!weaponMaxLevel || !skillMaxLevel)
                    {
                        // Locked, unopened heroes are skipped without advancing the stacking
                        // cursor or reaching the hide branch.
                        if (BlSingleton<GNBDataManager>.Instance.heroUpgradeType[i + 1] == UIHeroLayer.UpgradeState.Unlock &&
                            !BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i])
                            continue;

                        // position is a running cursor. Each tag's centre sits half its height
                        // below the last edge, then the cursor passes the other half plus a
                        // 10-unit gap, so 40-high tags centre at -20 and -70.
                        position.y -= m_heroTagList[i].rectTransform.sizeDelta.y * 0.5f;

                        m_heroTagList[i].rectTransform.localPosition = position;

                        if (!m_heroTagList[i].gameObject.activeSelf)
                        {
                            m_heroTagList[i].gameObject.SetActive(true);

                            // Set Outside Position
                            m_heroTagList[i].UpgradeTypeImageList.SetImage((int)BlSingleton<GNBDataManager>.Instance.heroUpgradeType[i + 1], false);

                            // A newly shown tag starts at x -100 on its row and slides into place
                            // over 0.5 seconds.
                            m_outsidePosition.y = position.y;
                            m_heroTagList[i].rectTransform.localPosition = m_outsidePosition;

                            // Play Animation
                            m_heroTagList[i].SpriteAnimator.PlayImagePositionAnimation(0.5f, m_outsidePosition, position);
                        }
                        else
                            m_heroTagList[i].UpgradeTypeImageList.SetImage((int)BlSingleton<GNBDataManager>.Instance.heroUpgradeType[i + 1], false);

                        position.y -= 10.0f + m_heroTagList[i].rectTransform.sizeDelta.y * 0.5f;

                        continue;
                    }
                }

                if (!m_heroTagList[i].gameObject.activeSelf)
                    continue;

                // Set Outside Position
                m_outsidePosition.y = m_heroTagList[i].rectTransform.localPosition.y;

                m_heroTagList[i].SpriteAnimator.Callback += EventCallback;

                // Play Animation
                m_heroTagList[i].SpriteAnimator.PlayImagePositionAnimation(0.5f, m_heroTagList[i].rectTransform.localPosition, m_outsidePosition);
            }

            m_updateTimer = 0;
        }
    }


    /// <summary>
    /// Unsubscribing matters because the same animator later plays slide-ins, whose end would
    /// otherwise hide the tag again.
    /// </summary>
    private void EventCallback(UISpriteAnimator layer, UISpriteAnimator.EventAnimation eventAnimation)
    {
        switch (eventAnimation)
        {
            case UISpriteAnimator.EventAnimation.AnimationEnd:
                {
                    layer.gameObject.SetActive(false);
                    layer.Callback -= EventCallback;
                }
                break;
        }
    }
}
