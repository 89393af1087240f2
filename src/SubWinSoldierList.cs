/*
 * Sub-window type that adds no members to UI_SubWindow.
 */
using UnityEngine;

public class SubWinSoldierList : UI_SubWindow {
	
}
