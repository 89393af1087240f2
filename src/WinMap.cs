/*
 * Map window deriving from UI_Window; its enable and disable handlers are empty.
 */
using UnityEngine;

public class WinMap : UI_Window {

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }
    
}
