/*
 * Keeps clones of one original GameObject so they can be handed out again instead of being
 * instantiated each time. A clone is free while it is inactive in the hierarchy. Request takes the
 * first free clone or instantiates a new one into the list, activates it, and calls
 * AwakeFromGameObjectMemoryPool on its BlGameObjectMemoryPoolInterface component if it has one.
 * Return only deactivates, so clones stay in the list until DestoryAllObjects destroys them.
 */
using UnityEngine;
using System.Collections.Generic;
using VelmeTo;

public class BlGameObjectMemoryPool
{
    public BlGameObjectMemoryPool(GameObject originalGameObject, string poolName)
    {
        this.originalGameObject = originalGameObject;
        this.name = poolName;
    }

    public GameObject originalGameObject { get; private set; }
    public string name { get; private set; }
    /// <summary>
    /// When true, clones made afterwards survive scene loads, and DestoryAllObjects(false) returns
    /// without destroying anything.
    /// </summary>
    public bool locked { get; set; }

    public int CloneObjectCount()
    {
        return gameObjectList.Count;
    }

    public bool Exists(GameObject gameObjectToFind)
    {
        for (int i = 0, iMax = gameObjectList.Count; i < iMax; ++i)
        {
            if (gameObjectList[i] == gameObjectToFind)
            {
                return true;
            }
        }

        return false;
    }

    public GameObject Request()
    {
        return Request(false);
    }

    /// <summary>
    /// Passing true skips the search for a free clone, so the pool grows by one on each such call.
    /// </summary>
    public GameObject Request(bool forceGenerateNewGameObject)
    {
        GameObject targetGameObject = null;

        if (!forceGenerateNewGameObject)
        {
            targetGameObject = InactiveObject();
        }

        if (targetGameObject == null)
        {
            targetGameObject = GenerateEmptyObject();
            targetGameObject.SetActive(true);

            BlGameObjectMemoryPoolInterface gameObjectMemoryPoolInterface = targetGameObject.GetComponent<BlGameObjectMemoryPoolInterface>();
            if (gameObjectMemoryPoolInterface != null)
            {
                gameObjectMemoryPoolInterface.AwakeFromGameObjectMemoryPool();
            }
        }
        else
        {
            targetGameObject.SetActive(true);

            BlGameObjectMemoryPoolInterface gameObjectMemoryPoolInterface = targetGameObject.GetComponent<BlGameObjectMemoryPoolInterface>();
            if (gameObjectMemoryPoolInterface != null)
            {
                gameObjectMemoryPoolInterface.AwakeFromGameObjectMemoryPool();
            }
        }

        targetGameObject.SetActive(true);

        return targetGameObject;
    }

    /// <summary>
    /// Any GameObject passed in is just deactivated, and whether it belongs to this pool is not
    /// checked.
    /// </summary>
    public void Return(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void Return()
    {
        for (int i = 0, iMax = gameObjectList.Count; i < iMax; ++i)
        {
            Return(gameObjectList[i]);
        }
    }

    public void DestoryAllObjects(bool ignoreLock)
    {
        if (locked && ignoreLock == false)
        {
            return;
        }

        for (int i = 0, iMax = gameObjectList.Count; i < iMax; ++i)
        {
            GameObject.Destroy(gameObjectList[i]);
        }

        gameObjectList.Clear();
    }

    /// <summary>
    /// Instantiate copies the active state, so the original is activated first to get an active
    /// clone. The original is then left inactive whatever it was before, and the clone waits
    /// inactive until Request activates it.
    /// </summary>
    GameObject GenerateEmptyObject()
    {
        originalGameObject.SetActive(true);
        GameObject gameObject = GameObject.Instantiate(originalGameObject) as GameObject;
        originalGameObject.SetActive(false);

        if (locked)
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }

        gameObject.SetActive(false);

        gameObjectList.Add(gameObject);

        return gameObject;
    }

    /// <summary>
    /// Returns the first clone with activeInHierarchy false, or null. A clone under an inactive
    /// parent counts as free even if it is itself active.
    /// </summary>
    GameObject InactiveObject()
    {
        GameObject gameObject = null;

        for (int i = 0, size = gameObjectList.Count; i < size; ++i)
        {
            if (gameObjectList[i].activeInHierarchy == false)
            {
                gameObject = gameObjectList[i];
                break;
            }
        }

        return gameObject;
    }

    List<GameObject> gameObjectList = new List<GameObject>();
}
