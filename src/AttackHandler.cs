/*
 * Fetches the active village's attack lists and the player's battle reports with authorized GET
 * requests run as coroutines. JsonUtility parses each reply into the nested serializable classes.
 * Results go to the attack or defence sub-window, or become rows instantiated from prefabs. A
 * status other than 200 hands the body to MessageDispatcher.HandleErrorMessage. getBattleResult is
 * a public IEnumerator, so callers must start it as a coroutine themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Reads the active village's going and coming attacks and the battle reports, and keeps the troops
/// chosen for the next attack.
/// </summary>
public class AttackHandler : MonoBehaviour
{
    private static AttackHandler instance;

    /// <summary>
    /// When true, each successful response body is logged before parsing.
    /// </summary>
    public bool ShowDataOnConsole;

    public SubWin_AttackList subWinAttackList;
    public SubWinDefenceList subWinDefenceList;

    public GameObject prefabReport;
    public Transform parentReport;

    public GameObject prefabSoldierReport;
    public Transform parentAttacker, parentDefender;

    /// <summary>
    /// Only stored by SetSoldierCount; nothing here reads it.
    /// </summary>
    public List<string> soldierCounts;

    /// <summary>
    /// Field names in these classes match the JSON keys, since JsonUtility maps by field name.
    /// </summary>
    [Serializable]
    public class TimeObject
    {
        public string date;
    }

    [Serializable]
    public class VillageObject
    {
        public string name;
    }

    [Serializable]
    public class AttackObject
    {
        public VillageObject attacking_village;
        public VillageObject defending_village;
        public string finish;
    }

    [Serializable]
    public class AttackList
    {
        public List<AttackObject> build_battles;
        public TimeObject time;
    }

    [Serializable]
    public class Report
    {
        public int id;
        public VillageObject attacking_village;
        public VillageObject defending_village;
        public string created_at;
    }

    [Serializable]
    public class ReportList
    {
        public List<Report> reports;
    }

    /// <summary>
    /// The soldier lists are indexed by soldier type; the pictures follow each side's race.
    /// </summary>
    [Serializable]
    public class BattleResult
    {
        public int attacker_race;
        public int defender_race;
        public List<int> attacker_soldiers, attacker_dead, defender_soldiers, defender_dead;
    }

    public static AttackHandler Instance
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

    private void Awake()
    {
        // The first AttackHandler to wake becomes Instance; later ones leave it unchanged.
        if (AttackHandler.Instance == null)
            AttackHandler.Instance = this;
    }

    public void GetGoingAttackList()
    {
        // The path is completed with the active village's id, e.g. id 7 requests "battle/going/7".
        StartCoroutine(getAttackList("battle/going/", false));
    }

    public void GetDefenceList()
    {
        // The same request with true, so the result goes to the defence list.
        StartCoroutine(getAttackList("battle/coming/", true));
    }

    public void GetAllAttack()
    {
        GetGoingAttackList();
        GetDefenceList();
    }

    public void GetResultList()
    {
        StartCoroutine(getResultList());
    }

    public void SetSoldierCount(List<string> counts)
    {
        soldierCounts = counts;
    }

    IEnumerator getAttackList(string path, bool defence)
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + path + VillageHandler.Instance.GetActiveVillage().id);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        // Waits until the request finishes before its status is read.
        yield return www.Send();

        // Only status 200 counts as success.
        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            AttackList data = JsonUtility.FromJson<AttackList>(www.downloadHandler.text);
            if (defence)
                subWinDefenceList.SetDefenceList(data);
            else
                subWinAttackList.SetAttackList(data);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    IEnumerator getResultList()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "report/list");
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            ReportList data = JsonUtility.FromJson<ReportList>(www.downloadHandler.text);
            // Old rows are removed before new ones are made, so repeated calls do not pile up
            // duplicates.
            foreach (ReportListItem item in parentReport.GetComponentsInChildren<ReportListItem>())
            {
                Destroy(item.gameObject);
            }
            foreach (Report report in data.reports)
            {
                GameObject go = Instantiate(prefabReport, parentReport);
                go.GetComponent<ReportListItem>().SetData(report);
            }
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// Opens the report detail with one row per soldier type for each side.
    /// </summary>
    public IEnumerator getBattleResult(int id)
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "report/detail/" + id);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            BattleResult result = JsonUtility.FromJson<BattleResult>(www.downloadHandler.text);
            // The detail window is opened before both sides' rows are filled.
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_ReportDetail);
            SetSoldierReport(parentAttacker, result.attacker_race, result.attacker_soldiers, result.attacker_dead);
            SetSoldierReport(parentDefender, result.defender_race, result.defender_soldiers, result.defender_dead);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// Makes one row per entry of total, with dead read at the same index and the picture taken
    /// from the race's soldier of that type; total [5, 0] and dead [2, 0] give rows "5"/"2" and
    /// "0"/"0".
    /// </summary>
    void SetSoldierReport(Transform parent, int race, List<int> total, List<int> dead)
    {
        foreach (UI_Soldier_Report item in parent.GetComponentsInChildren<UI_Soldier_Report>())
        {
            Destroy(item.gameObject);
        }
        for (int i = 0; i < total.Count; i++)
        {
            GameObject go = Instantiate(prefabSoldierReport, parent);
            go.GetComponent<UI_Soldier_Report>().SetData(UI_SoldierManager.Instance.Factions[race].Soldiers[i].image_c, total[i].ToString(), dead[i].ToString());
        }
    }
}
