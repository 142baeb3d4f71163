/*
 * Same lazy singleton pattern as BlSingleton, but T derives from BlMonoBehaviourObject. Adding it
 * runs that class's Awake, which registers it with the object manager while the manager is valid.
 */
using UnityEngine;

public abstract class BlSingletonMonoBehaviourObject<T> : BlMonoBehaviourObject where T : BlSingletonMonoBehaviourObject<T>
{
    static T s_instance;
    static object s_lock = new object();

    protected BlSingletonMonoBehaviourObject() { }

    public static T Instance
    {
        get
        {
            lock (s_lock)
            {
                if (s_instance == null)
                {
                    GameObject gameObject = new GameObject();
                    s_instance = gameObject.AddComponent<T>();
                    s_instance.name = typeof(T).Name;

                    DontDestroyOnLoad(gameObject);
                }

                return s_instance;
            }
        }
    }
}
