/*
 * Sub-window type that adds no members to UI_SubWindow.
 */
using UnityEngine;
using UnityEngine.UI;


public class SubWinSelectSection : UI_SubWindow {

}
