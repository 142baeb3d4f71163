/*
 * Collects the UIImageText components under this object at Awake unless getListUseScript is off,
 * in which case the Inspector-assigned list is kept.
 */
using UnityEngine;

public class UIImageTextList : MonoBehaviour
{

    public UIImageText[] list;

    public bool getListUseScript = true;

    // Use this for initialization
    void Awake()
    {
        if( getListUseScript == true )
        {
            list = GetComponentsInChildren<UIImageText>();
        }
    }

}
