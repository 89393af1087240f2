/*
 * Stops at the first code field shorter than four characters and shows a red message box.
 * Otherwise it joins the first four fields with hyphens and buys diamonds with the result.
 */
using UnityEngine;
using UnityEngine.UI;
public class EpinPage : MonoBehaviour
{
    public System.Collections.Generic.List<InputField> txtEpins;

    public void SendEpinData()
    {
        foreach (InputField data in txtEpins)
        {
            if (data.text.Length < 4)
            {
                SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);
                SubWin_MsgBox.Instance.Init("EPIN HATALI", Color.red);
                return;
            }
        }
        // txtEpins needs at least four entries; any fields past the fourth are checked but not
        // sent.
        PremiumHandler.Instance.BuyDiamonds(txtEpins[0].text + "-" + txtEpins[1].text + "-" + txtEpins[2].text + "-" + txtEpins[3].text);
    }
}
