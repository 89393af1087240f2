/*
 * Sub-window that asks AttackHandler for the result list each time it opens.
 */
using UnityEngine;

public class SubWinReportList : UI_SubWindow {
	
	public override void Open()
	{
        base.Open();
        AttackHandler.Instance.GetResultList();
    }
}
