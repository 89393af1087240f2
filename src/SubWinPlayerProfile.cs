using UnityEngine;
using UnityEngine.UI;

public class SubWinPlayerProfile : UI_SubWindow
{
    /// <summary>
    /// Profile card for another player's village field, with actions to invite them to a clan or
    /// send troops.
    /// </summary>
    public Image imgVillage;
    public Text txtUsername, txtVillage, txtAttackPoint, txtDefencePoint;
    public Button btnInvite;

    public Field fieldUser;

    public void Init(Field field)
    {
        // Stored so SendClanInvite can use the user later; Init must run before either action.
        fieldUser = field;

        txtUsername.text = field.fieldData.detail.user_name;
        txtVillage.text = field.fieldData.detail.village_name + " (" + field.fieldData.x + "|" + field.fieldData.y + ")";
        // The attack label is cleared rather than filled.
        txtAttackPoint.text = string.Empty;

        imgVillage.sprite = field.sprite;

        // Invite is offered only when the viewer is a clan Admin or Leader and the field's owner
        // is someone else.
        if ((ProfileHandler.Instance.GetClanRank() == (int)ClanRanks.Admin || ProfileHandler.Instance.GetClanRank() == (int)ClanRanks.Leader) && ProfileHandler.Instance.GetUserID() != fieldUser.fieldData.detail.user_id)
        {
            btnInvite.gameObject.SetActive(true);
        }
        else
        {
            btnInvite.gameObject.SetActive(false);
        }

    }
    public void SendClanInvite()
    {
        ClanHandler.Instance.SendUserInvite(fieldUser.fieldData.detail.user_id);
    }
    public void SendSoldier()
    {
        // The profile window is closed before the send-troop window opens.
        SubWindowManager.Instance.CloseActiveWindow();
        SubWindowManager.Instance.Open((int)SubWindows.SubWin_SendTroop);
    }
}
