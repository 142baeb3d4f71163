/*
 * Singleton that tracks every registered BlMonoBehaviourObject and pauses or resumes them all
 * together through UpdateValid.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlMonoBehaviourObjectManager : BlSingleton<BlMonoBehaviourObjectManager>
{
    List<BlMonoBehaviourObject> objectList = new List<BlMonoBehaviourObject>();

    public bool updateValid = true;

    /// <summary>
    /// Cleared in OnDestroy and never set back, so once the manager is gone Valid() stays false and
    /// objects stop using Instance.
    /// </summary>
    static bool valid = true;
    public static bool Valid()
    {
        return valid;
    }

    void OnDestroy()
    {
        valid = false;
    }

    public void Register(BlMonoBehaviourObject blMonoBehaviourObject)
    {
        CheckValid();

        // A newly registered object takes on the current pause state straight away, before it
        // joins the list.
        blMonoBehaviourObject.UpdateValid(updateValid);

        objectList.AddIfDoesNotContain(blMonoBehaviourObject);
    }

    public void Unregister(BlMonoBehaviourObject blMonoBehaviourObject)
    {
        CheckValid();

        objectList.Remove(blMonoBehaviourObject);
    }

    public void UpdateValid(bool updateValid)
    {
        CheckValid();

        for (int i = 0, iMax = objectList.Count; i < iMax; ++i)
        {
            objectList[i].UpdateValid(updateValid);
        }

        this.updateValid = updateValid;
    }

    public bool UpdateValid()
    {
        CheckValid();

        return updateValid;
    }

    /// <summary>
    /// Only logs an error when the manager is already destroyed; the calling method still carries
    /// on.
    /// </summary>
    void CheckValid()
    {
        if (Valid() == false)
        {
            Debug.LogError("BlMonoBehaviourObjectManager's instance has already been destroyed. Check BlMonoBehaviourObjectManager.Valid() before call any other methods!");
        }
    }
}
