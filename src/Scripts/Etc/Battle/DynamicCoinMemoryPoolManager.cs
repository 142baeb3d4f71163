/*
 * Keeps the shared pool of coin objects named BattleDynamicEnzyme in
 * BlGameObjectMemoryPoolManager, and records the template's original scale and sorting layer so
 * DynamicCoinManager can restore them on each reuse. Initialize builds and prewarms the pool once,
 * and Request hands out an activated object. Reset, called from DynamicCoinManager.ReturnMemory,
 * drops the template so the pool is rebuilt by later requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicCoinMemoryPoolManager : BlSingleton<DynamicCoinMemoryPoolManager>
{
    public GameObject dynamicCoinPrefab;
    public Sprite[] spriteArray;
    public Vector3 coinOriginalScale;
    public string originalLayerName;
    GameObject originalObject;
    /// <summary>
    /// Number of clones counted as made. Request tops the pool up while this is below
    /// minimumCloneTarget, which is 90.
    /// </summary>
    public int cloneCount = 0;
    int minimumCloneTarget = 90;
    public void Initialize(GameObject dynamicCoinPrefab, Sprite[] spriteArray)
    {
        this.dynamicCoinPrefab = dynamicCoinPrefab;
        this.spriteArray = spriteArray;
        // The pool is built only once; if it already exists, only the prefab and sprite references
        // are replaced.
        if (false == BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("BattleDynamicEnzyme"))
        {
            GameObject gameObject = Instantiate(this.dynamicCoinPrefab) as GameObject;
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, "BattleDynamicEnzyme", true);
            coinOriginalScale = gameObject.transform.localScale;
            originalLayerName = gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName;
            originalObject = gameObject;



            // Prewarm: 90 clones are requested together so each is a distinct object, then all are
            // returned, leaving 90 idle clones and a deactivated template.
            List<GameObject> gameList = new List<GameObject>();
            for (int i = minimumCloneTarget; i > 0; i--)
            {
                GameObject tempObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(gameObject);
                gameList.Add(tempObject);
            }

            for (int i = gameList.Count, j = 0; j < i; j++)
            {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(gameList[j]);
            }
            gameObject.SetActive(false);
        }
        // Set even when the pool already existed, so Request adds nothing until Reset.
        cloneCount = minimumCloneTarget;

    }
    public GameObject Request()
    {
        // After Reset, each request adds two clones, so starting from 0 it takes 45 requests to
        // reach 90 and stop.
        if (cloneCount < minimumCloneTarget)
        {
            AddClone();
            AddClone();
        }
        GameObject originalGameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("BattleDynamicEnzyme");
        originalGameObject.SetActive(true);
        return originalGameObject;
    }
    void AddClone()
    {
        // A cloneCount of 0 means Reset dropped the template, so a fresh one is instantiated,
        // registered and measured before cloning.
        if (0 == cloneCount)
        {
            GameObject gameObject = Instantiate(dynamicCoinPrefab) as GameObject;
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, "BattleDynamicEnzyme", true);
            coinOriginalScale = gameObject.transform.localScale;
            originalLayerName = gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName;
            originalObject = gameObject;
            originalObject.SetActive(false);
        }
        // Requesting and then immediately returning leaves one more idle clone in the pool.
        GameObject tempObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(originalObject);
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(tempObject);

        cloneCount++;
    }
    public void Reset()
    {
        originalObject = null;
        cloneCount = 0;
    }
}
