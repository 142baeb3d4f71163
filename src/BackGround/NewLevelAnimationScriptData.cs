/*
 * Caches this object's RectTransform and Animator at Awake and exposes them read-only; each is
 * null if that component is missing.
 */
using UnityEngine;


public class NewLevelAnimationScriptData : BlMonoBehaviourObject
{
    public RectTransform rectTransform { get { return _rectTransform; } }
    private RectTransform _rectTransform;

    public Animator animator { get { return _animator; } }
    private Animator _animator;


    protected override void OnAwake()
    {
        base.OnAwake();


        _rectTransform = GetComponent<RectTransform>();
        _animator = GetComponent<Animator>();
    }
}
