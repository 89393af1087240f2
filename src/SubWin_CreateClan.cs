/*
 * Passes the three clan fields' text, unchecked, to ClanHandler.CreateClan.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWin_CreateClan : UI_SubWindow {

	public InputField txtClanName;
	public InputField txtClanshort;
	public InputField txtClanDesc;

	public void CreateClan()
	{
		ClanHandler.Instance.CreateClan(this.txtClanName.text, this.txtClanshort.text, this.txtClanDesc.text);
	}
}
