/*
 * A sub window that adds a list of button images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SubWinBuild : UI_SubWindow {
    public List<Image> buttons;
}
