/*
 * Own-profile window that reloads every field from ProfileHandler and ClanHandler on each open.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinProfil : UI_SubWindow
{
    public InputField valueEmail, valueNameSurname, valueRace, valueClan, valueClanRank, valueAttackPoint, valueDefencePoint, valueExpPoint;

    public override void Open()
    {
        base.Open();

        valueEmail.text = ProfileHandler.Instance.GetEmail();
        valueNameSurname.text = ProfileHandler.Instance.GetUsername();
        // Race and clan rank are shown as their raw numbers.
        valueRace.text = ProfileHandler.Instance.GetRace().ToString();
        valueClan.text = ClanHandler.Instance.GetClanName();
        valueClanRank.text = ProfileHandler.Instance.GetClanRank().ToString();
        valueAttackPoint.text = ProfileHandler.Instance.GetAttack().ToString();
        valueDefencePoint.text = ProfileHandler.Instance.GetDefence().ToString();
        valueExpPoint.text = ProfileHandler.Instance.GetExp().ToString();
    }
}
