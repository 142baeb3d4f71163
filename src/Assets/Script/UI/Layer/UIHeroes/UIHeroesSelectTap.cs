/*
 * Base for one hero selection tab. Awake caches its button, and Start reads whether the subclass's
 * hero is unlocked from save data, indexing the opened flags by the hero enum's integer value,
 * before each step calls its subclass hook.
 */
using UnityEngine;

public abstract class UIHeroesSelectTap : MonoBehaviour 
{

    protected UIHeroesSelectTapButton m_selectButton;
    protected bool m_bUnlocked;

    public UIHeroesSelectTapButton SelectButton { get { return m_selectButton; } }
    public bool IsUnlocked { get { return m_bUnlocked; } }
    protected abstract HeroScriptData.Identifier HeroType();
    protected virtual void OnAwake()
    { }

    protected virtual void OnStart()
    { }

    public virtual void UpdateInfo()
    { }

    void Awake()
    {
        m_selectButton = GetComponentInChildren<UIHeroesSelectTapButton>();

        OnAwake();
    }

    void Start()
    {
        m_bUnlocked = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)HeroType()];

        OnStart();
    }
}
