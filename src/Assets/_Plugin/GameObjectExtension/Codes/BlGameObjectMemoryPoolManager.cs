/*
 * Singleton registry that holds named BlGameObjectMemoryPool instances and routes requests and
 * returns to them. Pools are found by a linear search on name, original GameObject or the
 * original's tag. Request and Clear(name) act only on the first match, so a second pool added
 * under the same name is never reached by them. Locked pools and their originals survive scene
 * loads, and Clear skips them unless ignoreLock is true. Returning only deactivates objects;
 * clones stay owned by their pool until it is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using VelmeTo;

public class BlGameObjectMemoryPoolManager : BlSingleton<BlGameObjectMemoryPoolManager>
{
    /// <summary>
    /// True if any pool holds this object as one of its clones; originals are not counted.
    /// </summary>
    public bool Exists(GameObject gameObjectToFind)
    {
        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].Exists(gameObjectToFind))
            {
                return true;
            }
        }

        return false;
    }

    public bool Exists(string poolName)
    {
        bool isExist = false;
        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].name.Equals(poolName))
            {
                isExist = true;
                break;
            }
        }
        return isExist;
    }

    /// <summary>
    /// No check is made for an existing pool with the same name; the new pool is appended after it.
    /// </summary>
    public void Add(GameObject originalGameObject, string poolName, bool locked = false)
    {
        BlGameObjectMemoryPool gameObjectMemoryPool = new BlGameObjectMemoryPool(originalGameObject, poolName);
        gameObjectMemoryPool.locked = locked;

        if (locked)
        {
            GameObject.DontDestroyOnLoad(originalGameObject);
        }

        memoryPoolList.Add(gameObjectMemoryPool);
    }

    /// <summary>
    /// Only the first pool with this name is considered. Removing it inside the loop is fine
    /// because the loop breaks straight after.
    /// </summary>
    public void Clear(string poolName, bool ignoreLock)
    {
        for (int i = 0; i < memoryPoolList.Count; ++i)
        {
            BlGameObjectMemoryPool gameObjectMemoryPool = memoryPoolList[i];
            if (gameObjectMemoryPool.name.Equals(poolName))
            {
                if (gameObjectMemoryPool.locked == false || ignoreLock)
                {
                    gameObjectMemoryPool.DestoryAllObjects(ignoreLock);
                    memoryPoolList.Remove(gameObjectMemoryPool);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Stepping i back after a removal makes the loop look again at the pool that shifted into slot
    /// i. For example, with locked flags [false, true] the first pool is removed, i returns to 0,
    /// and the locked pool is kept.
    /// </summary>
    public void Clear(bool ignoreLock)
    {
        for (int i = 0; i < memoryPoolList.Count; ++i)
        {
            BlGameObjectMemoryPool gameObjectMemoryPool = memoryPoolList[i];
            if (gameObjectMemoryPool.locked == false || ignoreLock)
            {
                gameObjectMemoryPool.DestoryAllObjects(ignoreLock);
                memoryPoolList.Remove(gameObjectMemoryPool);
                --i;
            }
        }
    }

    BlGameObjectMemoryPool GetMemoryPoolWithName(string originalGameObjectName)
    {
        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].name == originalGameObjectName)
            {
                return memoryPoolList[i];
            }
        }

        return null;
    }

    public GameObject GetOriginalObject(string originalGameObjectName)
    {
        BlGameObjectMemoryPool memory_pool = GetMemoryPoolWithName(originalGameObjectName);
        if (memory_pool != null)
        {
            return memory_pool.originalGameObject;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns 0 both for an unknown name and for a pool that has no clones yet.
    /// </summary>
    public int GetCloneCount(string originalGameObjectName)
    {
        BlGameObjectMemoryPool memory_pool = GetMemoryPoolWithName(originalGameObjectName);
        if (memory_pool == null)
        {
            return 0;
        }
        else
        {
            return memory_pool.CloneObjectCount();
        }
    }

    public GameObject Request(string originalGameObjectName)
    {
        return Request(originalGameObjectName, false);
    }

    /// <summary>
    /// Returns null when no pool has this name.
    /// </summary>
    public GameObject Request(string originalGameObjectName, bool forceGenerateNewGameObject)
    {
        GameObject gameObject = null;

        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].name.Equals(originalGameObjectName))
            {
                gameObject = memoryPoolList[i].Request(forceGenerateNewGameObject);
                break;
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Matches pools by their original object rather than by name, and never forces a new clone.
    /// </summary>
    public GameObject Request(GameObject originalGameObject)
    {
        GameObject gameObject = null;

        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].originalGameObject == originalGameObject)
            {
                gameObject = memoryPoolList[i].Request();
                break;
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Picks the first pool whose original carries this tag, so with several such pools the others
    /// are never used.
    /// </summary>
    public GameObject RequestWithTag(string tag)
    {
        GameObject gameObject = null;

        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].originalGameObject.tag.Equals(tag))
            {
                gameObject = memoryPoolList[i].Request();
                break;
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Deactivates the object without looking up its pool, which is also all that a pool's own
    /// Return does.
    /// </summary>
    public void Return(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void Return(List<GameObject> gameObjectList)
    {
        if (gameObjectList == null)
        {
            return;
        }

        for (int i = 0, iMax = gameObjectList.Count; i < iMax; ++i)
        {
            Return(gameObjectList[i]);
        }
    }

    public void Return()
    {
        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            memoryPoolList[i].Return();
        }
    }

    /// <summary>
    /// Unlike Request, this returns every pool with a matching name, not just the first.
    /// </summary>
    public void ReturnWithName(string poolName)
    {
        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].name == poolName)
            {
                memoryPoolList[i].Return();
            }
        }
    }

    /// <summary>
    /// Deactivates the clones of every pool whose original has this tag.
    /// </summary>
    public void ReturnWithTag(string tag)
    {
        for (int i = 0, iMax = memoryPoolList.Count; i < iMax; ++i)
        {
            if (memoryPoolList[i].originalGameObject.tag == tag)
            {
                memoryPoolList[i].Return();
            }
        }
    }

    static bool initialized = false;
    void Awake()
    {
        if (initialized == false)
        {
            initialized = true;
        }
    }

    void OnDestroy()
    {
    }

    List<BlGameObjectMemoryPool> memoryPoolList = new List<BlGameObjectMemoryPool>();
}
