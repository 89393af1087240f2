/*
 * Sub-window type that adds no members to UI_SubWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinSelectRace : UI_SubWindow {

}
