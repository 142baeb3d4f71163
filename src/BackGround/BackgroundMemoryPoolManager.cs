/*
 * A singleton dust pool built on the generic game-object pool. On Awake it instantiates the
 * "dust02" resource as a template, registers it under "Barricade Dust" and pre-creates 50 copies.
 * It then deactivates the template. Requests are tracked in a list so one overload can hand
 * everything back at once.
 */
using UnityEngine;
using System.Collections.Generic;


public class BackgroundMemoryPoolManager : BlSingleton<BackgroundMemoryPoolManager>
{
    public GameObject dustPrefab;

    private GameObject dust;
    private List<GameObject> dustObjectList = new List<GameObject>();


    private void Awake()
    {
        Initialize(50);
    }


    public void CallAwake() { }


    public void Initialize(int initPoolCount)
    {
        GameObject dustPrefab = GameObject.Instantiate(Resources.Load("dust02"), Vector3.zero, Quaternion.identity) as GameObject;

        List<GameObject> initDustList = new List<GameObject>();


        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(dustPrefab, "Barricade Dust", true);


        // Keeps the template alive across scene loads, since the pool's entry refers to it.
        DontDestroyOnLoad(dustPrefab);


        // Every copy is requested before any is returned, so none is handed out twice within the
        // loop.
        for (int i = initPoolCount; i > 0; --i)
        {
            GameObject dust = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(dustPrefab);


            initDustList .Add(dust);


            dust.name = "Barricade Dust";
        }


        for (int i = 0, count = initDustList.Count; i < count; ++i)
        {
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(initDustList[i]);
        }


        dustPrefab.SetActive(false);
    }


    public GameObject DustRequest()
    {
        GameObject dustObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("Barricade Dust");


        dustObjectList.Add(dustObject);


        return dustObject;
    }


    /// <summary>
    /// Untracks the object before pooling it, so a later return-all does not return it again.
    /// </summary>
    public void DustReturn(GameObject dustObject)
    {
        dustObjectList.Remove(dustObject);


        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(dustObject);
    }


    public void DustReturn()
    {
        // i holds the count and j walks the list.
        for (int i = dustObjectList.Count, j = 0; j < i; ++j)
        {
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(dustObjectList[j]);
        }


        // Cleared after the loop because pooling an object does not remove it from this list.
        dustObjectList.Clear();
    }


    public void Return()
    {
        DustReturn();
    }
}
