/*
 * Reloads the string and guide tables in turn, then asynchronously loads ScenePlay once both
 * reloads finish.
 */
using Facebook.Unity;
using UnityEngine;

public class SceneDataAsync : MonoBehaviour
{
  System.Collections.IEnumerator Start()
  {

    yield return StartCoroutine(BlSingleton<StringDataTable>.Instance.Reload());
    yield return StartCoroutine(BlSingleton<GuideDataTable>.Instance.Reload());
    yield return Application.LoadLevelAsync("ScenePlay");
  }

}
