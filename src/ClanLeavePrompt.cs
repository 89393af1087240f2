/*
 * Confirmation prompt for leaving the clan. Its backdrop panel follows the prompt's own enabled
 * state, and confirming calls ClanHandler.LeaveFromClan before hiding both.
 */
using UnityEngine;
public class ClanLeavePrompt : MonoBehaviour 
{
	public GameObject panel;
	void OnEnable()
	{
		panel.SetActive(true);
	}
	void OnDisable()
	{
		panel.SetActive(false);
	}
	public void ClosePrompt()
	{
		panel.SetActive(false);
		gameObject.SetActive(false);
	}
	public void Kick()
	{
		ClanHandler.Instance.LeaveFromClan();
		panel.SetActive(false);
		gameObject.SetActive(false);
	}
}
