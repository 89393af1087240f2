/*
 * Sub-window type with an empty per-frame Update and no other behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinChat : UI_SubWindow
{

    void Update()
    {

    }
}
