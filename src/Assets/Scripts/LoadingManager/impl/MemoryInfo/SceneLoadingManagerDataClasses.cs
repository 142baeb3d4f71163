using UnityEngine;

#region CLASSDEF::SceneLoadingManagerMemoryInfo : 메모리 정보
/**
 * @class	SceneLoadingManagerMemoryInfo  : 메모리 정보
 * @date	2017/10/06
 * @brief	메모리 정보
 */
#endregion
[System.Serializable]
public class SceneLoadingManagerMemoryInfoZombie
{
   public GameObject basePrefab;
   public GameObject dustPrefab;
}

/// <summary>
/// Serializable so the prefab and sprites can be assigned in the Unity Inspector.
/// </summary>
[System.Serializable]
public class SceneLoadingManagerMemoryInfoDynamicCoin
{
   public GameObject   dynamicCoinPrefab;
   public Sprite[]     spriteArray;
}

[System.Serializable]
public class SceneLoadingManagerMemoryInfoTapEffect
{
   public GameObject prefab;
}

#region CLASSDEF::SceneLoadingManagerResourcesForTutorial : 튜토리얼 리소스
/**
 * @class	SceneLoadingManagerResourcesForTutorial : 튜토리얼 리소스
 * @date	2017/11/24
 * @brief	튜토리얼 리소스
 */
#endregion
[System.Serializable]
public class SceneLoadingManagerResourcesForTutorial
{
   public Font   fontForTutorial;
   public Sprite spriteFinger;
}

#region CLASSDEF::SceneLoadingManagerResourceForBossWarningManager : 보스 경고 매니저 리소스
/**
 * @class	SceneLoadingManagerResourceForBossWarningManager : 보스 경고 매니저 리소스
 * @date	2017/11/30
 * @brief	보스 경고 매니저 리소스
 */
#endregion
[System.Serializable]
public class SceneLoadingManagerResourceForBossWarningManager
{
   public GameObject bossWarningAnimationPrefab;
}
