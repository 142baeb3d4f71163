/*
 * Collects the UIDoubleText components under this object at Awake unless getListUseScript is off,
 * in which case the Inspector-assigned list is kept.
 */
using UnityEngine;

public class UIDoubleTextList : MonoBehaviour {

    public UIDoubleText[] list;

    public bool getListUseScript = true;

    // Use this for initialization
    void Awake()
    {
        if( getListUseScript == true )
        {
            list = GetComponentsInChildren<UIDoubleText>();
        }
    }
	
}
