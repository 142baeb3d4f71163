/*
 * Base component that forwards Unity's lifecycle messages to virtual On* hooks. The hooks run only
 * while the object is active in the hierarchy, and the update hooks are skipped while paused
 * unless CallUpdateWhenPaused is set. Each instance registers with BlMonoBehaviourObjectManager,
 * which pushes the global pause state in through UpdateValid.
 */
using UnityEngine;

public class BlMonoBehaviourObject : MonoBehaviour
{
    protected virtual void OnAwake() { }
    protected virtual void OnRelease() { }
    protected virtual void OnUpdate() { }
    protected virtual void OnStart() { }
    protected virtual void OnFixedUpdate() { }
    protected virtual void OnLateUpdate() { }
    protected virtual void OnTouch() { }
    protected virtual void OnUpdatePause() { }
    protected virtual void OnUpdateResume() { }

    BlGameObjectPauseProcessor pauseProcessor;
    bool updateValid = true;
    bool touchValid = true;

    void Awake()
    {
        GameObjectValid = true;

        // Must exist before Register, because Register calls UpdateValid, which may call into the
        // pause processor when the manager is paused.
        pauseProcessor = new BlGameObjectPauseProcessor(gameObject);

        CallUpdateWhenPaused = false;

        // Valid() is checked first so that reading Instance after the manager is destroyed does
        // not create a new one.
        if (BlMonoBehaviourObjectManager.Valid())
        {
            BlMonoBehaviourObjectManager.Instance.Register(this);
        }

        // Runs after registration, so a subclass already sees the manager's pause state, and
        // OnUpdatePause may already have run.
        OnAwake();
    }

    void OnDestroy()
    {
        // OnRelease runs before GameObjectValid is cleared, so Active() still works inside it.
        OnRelease();

        GameObjectValid = false;

        if (BlMonoBehaviourObjectManager.Valid())
        {
            BlMonoBehaviourObjectManager.Instance.Unregister(this);
        }
    }

    void Start()
    {
        if (Active())
        {
            OnStart();
        }
    }

    void Update()
    {
        if (Active())
        {
            if (CallUpdateWhenPaused || UpdateValid())
            {
                OnUpdate();
            }

            // Touch handling ignores the pause state and depends only on TouchValid.
            if (touchValid)
            {
                OnTouch();
            }
        }
    }

    void FixedUpdate()
    {
        if (Active())
        {
            if (CallUpdateWhenPaused || UpdateValid())
            {
                OnFixedUpdate();
            }
        }
    }

    void LateUpdate()
    {
        if (Active())
        {
            if (CallUpdateWhenPaused || UpdateValid())
            {
                OnLateUpdate();
            }
        }
    }

    public bool GameObjectValid { get; private set; }
    public bool CallUpdateWhenPaused { get; set; }

    public bool Active()
    {
        if (GameObjectValid == false)
        {
            return false;
        }

        return gameObject.activeInHierarchy;
    }

    public void Active(bool active)
    {
        if (GameObjectValid == false)
        {
            return;
        }

        gameObject.SetActive(active);
    }

    public bool UpdateValid()
    {
        return updateValid;
    }

    /// <summary>
    /// Hooks fire only on a change: true to false pauses, false to true resumes, and setting the
    /// current value again does nothing.
    /// </summary>
    public void UpdateValid(bool updateValid)
    {
        if (updateValid == false && this.updateValid == true)
        {
            pauseProcessor.OnUpdatePause();
            OnUpdatePause();
        }
        else if (updateValid == true && this.updateValid == false)
        {
            pauseProcessor.OnUpdateResume();
            OnUpdateResume();
        }

        this.updateValid = updateValid;
    }

    public bool TouchValid()
    {
        return touchValid;
    }

    public void TouchValid(bool touchValid)
    {
        this.touchValid = touchValid;
    }
}
