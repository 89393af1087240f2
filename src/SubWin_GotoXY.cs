/*
 * Moves the world map to typed coordinates, or starts a village search by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SubWin_GotoXY : UI_SubWindow {

    public InputField txtX;
    public InputField txtY;
    public InputField txtVillage;

    public void Goto()
    {
        // Empty or non-numeric coordinates are refused.
        if(int.TryParse(txtX.text, out int x) && int.TryParse(txtY.text, out int y))
        {
            WorldMapHandler.Instance.GotoPos(x, y);
        }
        else
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);
            SubWin_MsgBox.Instance.Init("Koordinat Değeri Hatalı",Color.red);
        }
        // Runs on both paths, so the active window is closed even after the error box opens.
        SubWindowManager.Instance.CloseActiveWindow();
    }

    public void SearchName()
    {
        // An empty name sends no search.
        if(txtVillage.text !=string.Empty)
        {
            VillageHandler.Instance.SeachVillage(txtVillage.text);
        }
    }
}
