/*
 * Checks typed gold and horse amounts before passing them to MarketHandler, showing a red message
 * box for empty or non-positive input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WinMarket : UI_SubWindow {

    public InputField txtGold;
    

    public InputField txtHorse;
    public Dropdown typeRes;

    public void TradeGold()
    {
        if(txtGold.text!=string.Empty)
        {

            // Zero fails this check just as a negative value does. Non-numeric text makes
            // Convert.ToInt32 throw a FormatException, and valid text is parsed twice.
            if(Convert.ToInt32(txtGold.text)>0)
            {
                // typeRes.value is the dropdown's selected index, passed as the resource type.
                MarketHandler.Instance.TradeGold(Convert.ToInt32(txtGold.text), typeRes.value);

            }
            else
            {
                SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

                SubWin_MsgBox.Instance.Init("Altın Değeri - Olamaz", Color.red);
            }
        }
        else
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

            SubWin_MsgBox.Instance.Init("Altın Değeri Boş Bırakılamaz",Color.red);
        }
        
    }
    public void TradeHorse()
    {
        if (txtHorse.text != string.Empty)
        {
            // Same rules as for gold: zero or negative is refused, and the amount is sent without
            // a resource type.
            if (Convert.ToInt32(txtHorse.text) > 0)
            {
                MarketHandler.Instance.TradeHorse(Convert.ToInt32(txtHorse.text));
            }
            else
            {
                SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

                SubWin_MsgBox.Instance.Init("At Değeri - Olamaz",Color.red);
            }
        }
        else
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

            SubWin_MsgBox.Instance.Init("At Değeri Boş Bırakılamaz",Color.red);
        }

    }
}
