/*
 * Lets a MonoBehaviour call GetAllComponentsInHierarchy<T> directly by forwarding to the
 * same-named call on its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BlMonoBehaviourExtension
{
    public static List<T> GetAllComponentsInHierarchy<T>(this MonoBehaviour thisMonoBehaviour)
    {
        return thisMonoBehaviour.gameObject.GetAllComponentsInHierarchy<T>();
    }
}
