/*
 * Generic base for components that can create themselves on a new GameObject and that keep a list
 * of BlComponentBase entries looked up by their Name. Lookups return the first entry whose Name
 * matches, and the list is emptied when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BlUnityObject<T> : MonoBehaviour where T : BlUnityObject<T>
{
    protected BlUnityObject() { }

    //////////////////////////////////////////////////
    //Create
    //////////////////////////////////////////////////
    public static T Create()
    {
        return Create(true);
    }

    public static T Create(bool bDestroyOnSceneChange)
    {
        GameObject gameObject = new GameObject();
        T t = gameObject.AddComponent<T>();

        // By default the object is destroyed on scene change; passing false keeps it across loads.
        if (!bDestroyOnSceneChange) GameObject.DontDestroyOnLoad(gameObject);

        return t;
    }

    //////////////////////////////////////////////////
    //Internal
    //////////////////////////////////////////////////
    private List<BlComponentBase> m_obbenorComponentList = new List<BlComponentBase>();

    //////////////////////////////////////////////////
    //ObbenorComponent
    //////////////////////////////////////////////////
    void OnDestroy()
    {
        // Only the list entries are dropped; nothing is called on the components themselves.
        ObbenorComponent_Remove();
    }

    public void ObbenorComponent_Add(BlComponentBase component)
    {
        m_obbenorComponentList.Add(component);
    }

    public BlComponentBase ObbenorComponent_Get(string obbenorComponentName)
    {
        BlComponentBase obbenorComponent = null;

        for (int i = 0, iMax = m_obbenorComponentList.Count; i < iMax; ++i)
        {
            if (m_obbenorComponentList[i].Name.Equals(obbenorComponentName))
            {
                obbenorComponent = m_obbenorComponentList[i];
                break;
            }
        }

        return obbenorComponent;
    }

    public A ObbenorComponent_Get<A>() where A : BlComponent<A>
    {
        // Relies on the entry's Name equalling A's type name. A matching entry of another type
        // makes the cast throw InvalidCastException.
        return (A)ObbenorComponent_Get(typeof(A).Name);
    }

    public int ObbenorComponent_Count()
    {
        return m_obbenorComponentList.Count;
    }

    public List<BlComponentBase> ObbenorComponent_Get()
    {
        // Returns the live list, so changes made by the caller alter this object's entries.
        return m_obbenorComponentList;
    }

    /// <summary>
    /// Removes only the first entry with this name.
    /// </summary>
    public void ObbenorComponent_Remove(string obbenorComponentName)
    {
        BlComponentBase component = ObbenorComponent_Get(obbenorComponentName);

        if (component != null) m_obbenorComponentList.Remove(component);
    }

    /// <summary>Remove all ObbenorComponent.</summary>
    public void ObbenorComponent_Remove()
    {
        while (m_obbenorComponentList.Count > 0) m_obbenorComponentList.RemoveAt(0);
    }
}
