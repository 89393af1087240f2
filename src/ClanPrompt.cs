/*
 * Confirmation prompt for removing a member: Init stores the ID and shows an upper-cased message
 * naming them, and Kick passes that ID to ClanHandler.KickUserFromClan, then hides the prompt and
 * its panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClanPrompt : MonoBehaviour
{
	public GameObject panel;
	public Text msg;
	private int kickID;
	public void Init(string nick, int id)
	{
		kickID = id;
		msg.text = nick.ToUpper() + " BİRLİKTEN ÇIKARILACAK ONAYLIYOR MUSUNUZ?";
		panel.SetActive(true);
	}
	public void ClosePrompt()
	{
		panel.SetActive(false);
		gameObject.SetActive(false);
	}
	public void Kick()
    {
		ClanHandler.Instance.KickUserFromClan(kickID);
		panel.SetActive(false);
		gameObject.SetActive(false);
	}
}
