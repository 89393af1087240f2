/*
 * Premium store window with two panels, store and e-pin, shown one at a time. Opening the window
 * always shows the store and refreshes the diamond count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinPUS : UI_SubWindow
{
    public Text txtDiamonds;
    public GameObject panelStore, panelEPIN;

    public override void Open()
    {
        base.Open();

        OpenStorePage();
        txtDiamonds.text = ProfileHandler.Instance.GetDiamond().ToString();
    }

    public void OpenStorePage()
    {
        panelEPIN.SetActive(false);
        panelStore.SetActive(true);
    }
    public void OpenEpinPage()
    {
        panelStore.SetActive(false);
        panelEPIN.SetActive(true);
    }
}
