/*
 * Fills one battle report row with the two village names and a date, and opens that report's
 * detail when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReportListItem : MonoBehaviour {

    public Text txtAttacker, txtDefender, txtDate;


    private System.DateTime date;
    private AttackHandler.Report report;

    public void SetData(AttackHandler.Report data)
    {
        report = data;
        txtAttacker.text = data.attacking_village.name;
        txtDefender.text = data.defending_village.name;
        // created_at is parsed with the current culture and shown in that culture's short date
        // format; an unparsable string throws.
        date = System.Convert.ToDateTime(data.created_at);
        txtDate.text = date.ToShortDateString();
    }

    public void GetDetail()
    {
        // The coroutine runs on this row, so it stops if the row is deactivated or destroyed.
        StartCoroutine(AttackHandler.Instance.getBattleResult(report.id));
    }

}
