using UnityEngine;
using System;
using System.Collections;

public class UIAwakenScene : MonoBehaviour
{
    private Animator m_animator;

    private bool isLoading = false;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

	private void Start ()
    {
	    BlSoundManager.Instance.Play(BlAudioSource.Type.BGM, "intro_cut(-4d).wav", 1f, false);
	}
	
	private void Update ()
    {
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Finish State") || Input.GetMouseButtonDown(0) && BlSingleton<GameSaveDataManager>.Instance.awaken.introSceneWatch)
        {
            if (isLoading == false)
            {
                BlSingleton<ZombieMemoryPoolManagerNew>.Instance.PrefabPrepareForStage((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
                StartCoroutine(LoadScenePlay());
            }
        }
	}

    private IEnumerator LoadScenePlay()
    {
        isLoading = true;
        BlSingleton<GameSaveDataManager>.Instance.awaken.introSceneWatch = true;
        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTier(1);
        UIInGameLoadingController.Show();
        AsyncOperation async = Application.LoadLevelAsync("ScenePlay");
        yield return async;
        UIInGameLoadingController.Hide();
        isLoading = false;
    }
}
