/*
 * Static helpers that find scene objects by tag, caching the ScenePlayManager found on the object
 * tagged "Scene".
 */
using System;
using UnityEngine;


public class TZSceneHelper {
    private static ScenePlayManager m_scenePlayManager;

    public static ScenePlayManager Scene() {
        // The lookup runs only while the level named "ScenePlay" is loaded, so elsewhere this
        // returns null unless a manager was cached earlier.
        if(m_scenePlayManager == null && Application.loadedLevelName.CompareTo("ScenePlay") == 0) {
            m_scenePlayManager = GameObject.FindGameObjectWithTag("Scene").GetComponent<ScenePlayManager>();
        }

        return m_scenePlayManager;
    }

    public static GameObject SceneObject() {
        return SceneObject("Scene");
    }

    public static GameObject SceneObject(string sceneTag) {
        return GameObject.FindGameObjectWithTag(sceneTag);
    }
}
