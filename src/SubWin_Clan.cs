/*
 * When opened, shows the player's clan name, short name and description, and sets button state
 * from the player's clan rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWin_Clan : UI_SubWindow {

    public Text txtClanName;
    public Text txtClanDescription;

    public Button btnKick;
    public Button btnColeader;
    public Button btnAddEnemy;
    public Button btnAddMember;
    public Button btnExit;

    /// <summary>
    /// Ranks run from 1 to 3; a rank outside that range matches no case and leaves every button
    /// unchanged.
    /// </summary>
    enum memberProperties
    {
        NormalUser=1,
        CoLeader,
        Leader
    }

    public override void Open()
    {
        base.Open();
        int memberRank = ProfileHandler.Instance.GetClanRank();
        // Only the Leader rank changes anything: it makes the kick button interactable, while the
        // other ranks leave all buttons as they were.
        switch (memberRank)
        {
            case (int)memberProperties.NormalUser:
                {                   
                    break;
                }
            case (int)memberProperties.CoLeader:
                {
                    break;
                }
            case (int)memberProperties.Leader:
                {
                    btnKick.interactable = true;
                    break;
                }
        }


        // Displayed as the name followed by the short name in parentheses.
        txtClanName.text = ClanHandler.Instance.GetClanName() + "(" + ClanHandler.Instance.GetShortName() + ")";
        txtClanDescription.text = ClanHandler.Instance.GetClanDescription();
    }
}
