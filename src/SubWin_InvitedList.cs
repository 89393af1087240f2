/*
 * Sub-window whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class SubWin_InvitedList : UI_SubWindow {

	void Start () {
	}
	
	void Update () {
		
	}
}
