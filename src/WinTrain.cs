/*
 * Training dialog. InitWindow shows a soldier's image, title and per-unit costs with a count of 1.
 * UpdateValues rescales the costs to the typed count, and Train sends the count to SoldierHandler
 * and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinTrain : UI_SubWindow {

    public InputField txtCount;
    public Image imgTitle;
    public Text    txtRock;
    public Text txtWood;
    public Text txtGrain;
    public Text txtIron;
    public Text txtHorse;

    public Text txtTitle;
    public Text txtDescription;

    List<int> req;
    public void Train()
    {
        // An empty, zero or negative count is refused; non-numeric text throws.
        if((txtCount.text == "" ? 0 : Convert.ToInt32(txtCount.text))<=0)
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

            SubWin_MsgBox.Instance.Init("Hatalı Asker Sayısı",Color.red);
        }
        else
        {
            // The raw text is passed on, not the parsed number.
            SoldierHandler.Instance.CreateTroop(txtCount.text);
            SubWindowManager.Instance.CloseActiveWindow();
        }
    }
    public void InitWindow(Sprite soldier,string keyTitle, List<int> res)
    {
        this.txtCount.text = "1";
        imgTitle.sprite = soldier;
        // req must hold at least six costs: indices 0 to 3 fill rock, wood, grain and iron, index
        // 5 fills horse, and index 4 is not shown.
        req = res;
        txtTitle.text = keyTitle;
        txtDescription.text = keyTitle;
        this.txtRock.text = req[0].ToString();
        this.txtWood.text = req[1].ToString();
        this.txtGrain.text = req[2].ToString();
        this.txtIron.text = req[3].ToString();
        this.txtHorse.text = req[5].ToString();
    }
    public void UpdateValues()
    {
        // Needs InitWindow to have set req first. For example, a count of 3 with a rock cost of 50
        // shows 150, and a blank count shows zeros.
        int count = this.txtCount.text == "" ? 0 : Convert.ToInt32(this.txtCount.text);


        this.txtRock.text = (req[0] * count).ToString();
        this.txtWood.text = (req[1] * count).ToString();
        this.txtGrain.text = (req[2] * count).ToString();
        this.txtIron.text = (req[3] * count).ToString();
        this.txtHorse.text = (req[5] * count).ToString();
    }
	
}
