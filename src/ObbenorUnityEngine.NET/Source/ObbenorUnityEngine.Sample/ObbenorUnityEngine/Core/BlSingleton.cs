/*
 * The first read of Instance creates a GameObject named after T, adds T to it and keeps it across
 * scene loads.
 */
using UnityEngine;

public abstract class BlSingleton<T> : MonoBehaviour where T : BlSingleton<T>
{
    private static T s_instance;
    private static object s_lock = new object();

    protected BlSingleton() { }

    public static T Instance
    {
        get
        {
            lock (s_lock)
            {
                // Unity's equality makes a destroyed instance compare equal to null, so reading
                // Instance afterwards builds a new one.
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
