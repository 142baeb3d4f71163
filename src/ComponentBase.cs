/*
 * Component base classes whose generic Create spawns a GameObject carrying T. The object survives
 * scene loads and is tied to an owning MonoBehaviour.
 */
using UnityEngine;

/// <summary>
/// The self-referencing constraint lets Create return the concrete subclass type.
/// </summary>
public abstract class BlComponent<T> : BlComponentBase where T : BlComponent<T>
{
    // the mono object who owns this component
    private MonoBehaviour m_unityObjectOwner;
    public MonoBehaviour Owner
    {
        get { return m_unityObjectOwner; }
        set { m_unityObjectOwner = value; }
    }

    public static T Create( MonoBehaviour owner )
    {
        var gameObject = new GameObject();
        var instance = gameObject.AddComponent<T>();
        GameObject.DontDestroyOnLoad( gameObject );
        // This sets the component's own Name property to the class name; the GameObject's name is
        // not changed.
        instance.Name = typeof(T).Name;
        instance.Owner = owner;
        return instance;
    }
}

public abstract class BlComponentBase : MonoBehaviour
{
    private string componentName;
    public string Name
    {
        get { return componentName; }
        set { componentName = value; }
    }
}
