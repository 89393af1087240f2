/*
 * Clan member row that shows a username, hands its stored member id and name to ClanHandler's kick
 * prompt, and in delete mode swaps the rank icon for the kick button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ClanMember : MonoBehaviour
{
    ClanHandler.UserObject userDetails;
    public Button btnKick;

    public Image imgRank;

    public void SelectMember()
    {
    }

    public void SetMember(ClanHandler.UserObject member)
    {
        userDetails = member;
        GetComponentInChildren<Text>().text = member.username;
    }

    public void KickFromClan()
    {
        ClanHandler.Instance.SetKickPrompt(userDetails.id, userDetails.username, this);
    }

    public void DeleteMode(bool param)
    {
        btnKick.gameObject.SetActive(param);
        imgRank.gameObject.SetActive(!param);
    }
}
