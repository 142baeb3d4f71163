/*
 * Manages a single loading overlay held in a static field. The overlay is created on demand from a
 * prefab under the first Canvas found and is shown or hidden by toggling its active state. Show
 * and Hide both create it if it does not exist yet.
 */
using UnityEngine;

public static class UIInGameLoadingController
{
    public static GameObject ingameLoadingObject = null;

    public static void CreateInGameLoadingObject()
    {
        if (ingameLoadingObject != null)
            return;

        ingameLoadingObject = (MonoBehaviour.Instantiate(BlResourcesLoader.Instance.Load("UIInGameLoading.prefab")) as GameObject);
        // A Canvas must exist in the scene when this runs.
        Canvas nowCanvas = MonoBehaviour.FindObjectOfType<Canvas>();
        ingameLoadingObject.transform.SetParent(nowCanvas.transform, false);
        ingameLoadingObject.transform.localPosition = Vector3.zero;
    }

    public static void DestroyInGameLoadingObject()
    {
        if (ingameLoadingObject == null)
            return;

        MonoBehaviour.Destroy(ingameLoadingObject);
        ingameLoadingObject = null;
    }

    public static void Show()
    {
        SetActive(true);
    }
    public static void Hide()
    {
        SetActive(false);
    }

    private static void SetActive(bool show)
    {
        if (ingameLoadingObject == null)
            CreateInGameLoadingObject();

        if (show)
            ingameLoadingObject.transform.SetAsLastSibling();

        ingameLoadingObject.SetActive(show);
    }
}
