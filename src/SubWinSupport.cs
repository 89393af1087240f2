/*
 * Sub-window holding a parent object and an item prefab; its Init method has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinSupport : UI_SubWindow {

    public GameObject Parent;
    public GameObject prefabItem;
    
    
    public void Init()
    {
		
    }
}
