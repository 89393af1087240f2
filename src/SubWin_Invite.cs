/*
 * Sub-window holding a parent object and an invite prefab reference, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWin_Invite : UI_SubWindow {

	public GameObject Parent;
	public GameObject PrefabInvite;
}
