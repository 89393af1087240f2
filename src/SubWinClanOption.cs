/*
 * A sub window whose behaviour all comes from UI_SubWindow.
 */
using UnityEngine;

public class SubWinClanOption : UI_SubWindow {

}
