/*
 * Checks how many of each soldier type the player wants to send and hands the counts to
 * AttackHandler. Opening the window asks VillageHandler for the active village's details.
 * SetSoldierList fills each soldiers entry with the race's image, name and available total.
 * SetSoldierCount checks every entry with CheckSoldier; on success it stores the counts as
 * strings, closes this window and opens the attack-type window, and otherwise it shows a red
 * message box without closing the active window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Troop selection before an attack; soldiers are filled in from the inspector.
/// </summary>
public class SubWinSendTroop : UI_SubWindow {

    private static SubWinSendTroop instance;
    public List<UI_Soldier_AttackPanel> soldiers;
    public List<string> soldierCount;

    public static SubWinSendTroop Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }

	
	public override void Open()
	{
		base.Open();
        VillageHandler.Instance.GetActiveVillageDetail();
    }

    public void  SetSoldierCount()
	{
        if(CheckSoldier())
        {
            // Blank entries become "0", so the list holds one string per soldiers entry, in the
            // same order.
            soldierCount = soldiers.ConvertAll(soldier => soldier.soldierSent.text == "" ? "0" : soldier.soldierSent.text);
            AttackHandler.Instance.SetSoldierCount(soldierCount);
            SubWindowManager.Instance.CloseActiveWindow();
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_AttackType);
        }
        else
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

            SubWin_MsgBox.Instance.Init("Hatalı Asker Sayısı", Color.red);

        }
    }
    /// <summary>
    /// Each sent count must lie between 0 and the available count. Convert.ToInt32 throws on
    /// non-numeric text; empty text counts as 0.
    /// </summary>
    public bool CheckSoldier()
    {
        for(int i=0;i< soldiers.Count; i++)
        {
            int sent = soldiers[i].soldierSent.text == "" ? 0 : Convert.ToInt32(soldiers[i].soldierSent.text);
            if (sent < 0 || sent > Convert.ToInt32(soldiers[i].soldierCount.text))
            {
                return false;
            }
        }
        return true;
    }

    public void SetSoldierList(List<int> totalCount)
    {
        for (int i = 0; i < totalCount.Count ; i++)
        {
            // Entry i takes the image and name of soldier i of the player's race, so totalCount
            // must not be longer than soldiers or than the race's soldier list.
            soldiers[i].Init(UI_SoldierManager.Instance.Factions[ProfileHandler.Instance.GetRace()].Soldiers[i].image_c, UI_SoldierManager.Instance.Factions[ProfileHandler.Instance.GetRace()].Soldiers[i].name, totalCount[i].ToString());
        }
    }
	
}
