/*
 * Loads the player's villages and the active village's details from the game server, and pushes
 * them into the UI and other handlers. When ProfileHandler raises its profile event, the village
 * list is fetched, the switch buttons are filled and the first village is activated. Activation
 * starts requests for hourly rates and village detail, and asks the building, map, soldier and
 * attack handlers to refresh. Every request coroutine waits for the response and, on a non-200
 * code, hands the body to MessageDispatcher instead of parsing it. The detail response replaces
 * the active village, and its eleven position/level string pairs are placed as buildings in slot
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using UnityEngine.UI;

public class VillageHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only by the first handler to wake, so a later instance never replaces it.
    /// </summary>
    private static VillageHandler instance;

    [Serializable]
    public class VillageData
    {
        /// <summary>
        /// List order defines the indices used by SetActiveVillage and the change-village buttons.
        /// </summary>
        public List<VillagesObject> villages;
    }

    [Serializable]
    public class VillagesObject
    {
        public int id;
        public int user_id;
        public int map_data_id;
        public string name;
        public int worker;
        public int resource_workers;
        public int s0;
        public int s1;
        public int s2;
        public int s3;
        public int s4;
        public int s5;
        public int s6;
        public int s7;
        public int s8;
        public int s9;

        /// <summary>
        /// The p and l fields are read as eleven slot pairs in getActiveVillageDetail and converted
        /// to int there, so they must hold numeric text or be empty.
        /// </summary>
        public string p0;
        public string p1;
        public string p2;
        public string p3;
        public string p4;
        public string p5;
        public string p6;
        public string p7;
        public string p8;
        public string p9;
        public string p10;

        public string l0;
        public string l1;
        public string l2;
        public string l3;
        public string l4;
        public string l5;
        public string l6;
        public string l7;
        public string l8;
        public string l9;
        public string l10;

        /// <summary>
        /// Passed to WorldMapHandler.SetPos when this village is activated.
        /// </summary>
        public PositionObject map_data;
    }

    [Serializable]
    public class PositionObject
    {
        public int id;
        public int x;
        public int y;
    }

    [Serializable]
    public class VillageDetailData
    {
        public VillagesObject village;
    }

    /// <summary>
    /// First points at an entry of villageData.villages, then is replaced by the detail response's
    /// object, so the two can differ after detail loads.
    /// </summary>
    private VillagesObject activeVillage;
    public VillageData villageData;
    public VillageDetailData villageDetailData;

    public SearchVillages searchVillages;
    [Serializable]
    public struct SearchVillages
    {
        public List<SearchVillage> villages;
    }
    [Serializable]
    public struct SearchVillage
    {
        public int id;
        public string name;
        public string username;
        public PositionObject map_data;
    }

    public static VillageHandler Instance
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

    public HourlyRes hourlyData;
    [Serializable]
    public struct HourlyRes
    {
        public int horse;
        public int worker;
        public ResourcesData resources;
    }

    [Serializable]
    public struct ResourcesData
    {
        public float grain;
        public float gold;
        public float iron;
        public float rock;
        public float wood;
    }

    public RequirementObject req;
    [Serializable]
    public struct RequirementObject
    {
        public List<int> requirements;
    }
    public SubWinCreateVillage subWinNew;
    /// <summary>
    /// The subscription runs even on an instance that did not become Instance, so every copy reacts
    /// to profile data.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        ProfileHandler.onProfileData += GetVillages;
    }

    /// <summary>
    /// Unsubscribing keeps the static event from calling GetVillages on a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        ProfileHandler.onProfileData -= GetVillages;
    }

    public WinResources subWinRes;
    /// <summary>
    /// villageID is a list index, not the server id; for example SetActiveVillage(1) picks the
    /// second village, and an index past the end throws. Each coroutine builds its URL before its
    /// first yield, so both use this list entry's id. The handler calls below run at once, before
    /// either response arrives.
    /// </summary>
    public void SetActiveVillage(int villageID)
    {
        activeVillage = villageData.villages[villageID];

        GetHourlyResources();
        GetActiveVillageDetail();

        BuildingHandler.Instance.GetStatusBuilding();

        WorldMapHandler.Instance.SetPos(activeVillage.map_data);

        SoldierHandler.Instance.GetBuildableSoldier();
        SoldierHandler.Instance.UpdateSoldiers();

        AttackHandler.Instance.GetGoingAttackList();
        AttackHandler.Instance.GetDefenceList();
    }

    public VillagesObject GetActiveVillage()
    {
        return activeVillage;
    }

    public VillagesObject ActiveVillage
    {
        get
        {
            return activeVillage;
        }
    }

    public void GetVillages()
    {
        StartCoroutine(getVillages());
    }

    public void GetActiveVillageDetail()
    {
        StartCoroutine(getActiveVillageDetail());
    }

    public void SetNewVillage()
    {
        StartCoroutine(getRequirementForNextVillage());
    }

    public void GetHourlyResources()
    {
        StartCoroutine(getHourlyResources());
    }

    /// <summary>
    /// The flag is not read; this overload opens the resources sub-window first and then requests
    /// the rates like the parameterless one.
    /// </summary>
    public void GetHourlyResources(bool openWindow)
    {
        SubWindowManager.Instance.Open((int)SubWindows.SubWin_Resources);
        StartCoroutine(getHourlyResources());
    }

    public void SetNewVillageName(string name)
    {
        StartCoroutine(sendBuildVillage(name));
    }

    public void SeachVillage(string villageName)
    {
        StartCoroutine(searchVillage(villageName));
    }

    /// <summary>
    /// Rows created by the last search, kept so the next search can destroy them.
    /// </summary>
    public List<VillageSearchItem> villageSearchItem;
    public Transform parentSearch;
    public GameObject prefabSearch;

    private IEnumerator getVillages()
    {

        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "user/villages");
        // Basic auth: the ASCII bytes of "api_key:api_secret" are Base64-encoded after the "Basic
        // " prefix.
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));

        www.downloadHandler = new DownloadHandlerBuffer();

        // Suspends the coroutine until the request finishes; the response is read only after this.
        yield return www.Send();

        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
            // set directly

            villageData = JsonUtility.FromJson<VillageData>(www.downloadHandler.text);
            // Shows one button per village. For example, with 5 buttons and 3 villages, buttons
            // 0–2 are shown and labelled with index and name, and 3–4 are hidden. Villages beyond
            // the button count get no button.
            for (int i = 0; i < btnChangeVillage.Count; i++)
            {
                btnChangeVillage[i].gameObject.SetActive(i < villageData.villages.Count);
                if (i < villageData.villages.Count)
                    btnChangeVillage[i].SetButton(i, villageData.villages[i].name);
            }
            // An empty village list makes this throw, because index 0 does not exist.
            SetActiveVillage(0);
        }
    }

    private IEnumerator searchVillage(string name)
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "village/search/" + name);
        // add auth header
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));

        www.downloadHandler = new DownloadHandlerBuffer();

        yield return www.Send();

        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
            // set directly

            searchVillages = JsonUtility.FromJson<SearchVillages>(www.downloadHandler.text);
            // The null check skips rows Unity has already destroyed elsewhere.
            foreach (VillageSearchItem item in villageSearchItem)
            {
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }
            // Cleared after destroying, so the list holds only this search's rows.
            villageSearchItem.Clear();

            foreach (SearchVillage village in searchVillages.villages)
            {
                // Each result gets a new row under parentSearch, is filled with its data and is
                // recorded for the next cleanup.
                GameObject v=Instantiate(prefabSearch,parentSearch);
                v.GetComponent<VillageSearchItem>().Set(village);
                villageSearchItem.Add(v.GetComponent<VillageSearchItem>());
            }
        }
    }

    private IEnumerator getRequirementForNextVillage()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "village/requirements");
        // add auth header
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));

        www.downloadHandler = new DownloadHandlerBuffer();

        yield return www.Send();

        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
            // set directly

            req = JsonUtility.FromJson<RequirementObject>(www.downloadHandler.text);

            // The window is opened before Init receives the requirements list.
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_CreateVillage);
            subWinNew.Init(req.requirements);
        }
    }

    private IEnumerator getHourlyResources()
    {
        // Reads the active village's id, so a village must have been activated first or this
        // throws.
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "village/hourly_resources_rate/" + GetActiveVillage().id);
        // add auth header
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));

        www.downloadHandler = new DownloadHandlerBuffer();

        yield return www.Send();

        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
            // set directly

            hourlyData = JsonUtility.FromJson<HourlyRes>(www.downloadHandler.text);
            subWinRes.Init(hourlyData);
        }
    }

    public Text txtWorkerCount;

    public Text txtVillageName;

    private IEnumerator getActiveVillageDetail()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "village/detail/" + GetActiveVillage().id.ToString());
        // Logs without the ShowDataOnConsole check, unlike the other requests.
        Debug.Log(GetActiveVillage().id.ToString());
        // add auth header
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);

        www.downloadHandler = new DownloadHandlerBuffer();

        yield return www.Send();

        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
            // set directly

            villageDetailData = JsonUtility.FromJson<VillageDetailData>(www.downloadHandler.text);
            // From here on the detail object is the active village, so later reads see the
            // server's fresh values.
            activeVillage = villageDetailData.village;


            txtWorkerCount.text = activeVillage.worker.ToString();

            // Without clearing, each call would add eleven more entries and the loop would place
            // stale slots again.
            BuildingLevels.Clear();
            BuildingPositions.Clear();

            // Pairs are appended in slot order p0/l0 through p10/l10, so index i in both lists is
            // slot i.
            BuildingPositions.Add(villageDetailData.village.p0);
            BuildingLevels.Add(villageDetailData.village.l0);

            BuildingPositions.Add(villageDetailData.village.p1);
            BuildingLevels.Add(villageDetailData.village.l1);

            BuildingPositions.Add(villageDetailData.village.p2);
            BuildingLevels.Add(villageDetailData.village.l2);

            BuildingPositions.Add(villageDetailData.village.p3);
            BuildingLevels.Add(villageDetailData.village.l3);

            BuildingPositions.Add(villageDetailData.village.p4);
            BuildingLevels.Add(villageDetailData.village.l4);

            BuildingPositions.Add(villageDetailData.village.p5);
            BuildingLevels.Add(villageDetailData.village.l5);

            BuildingPositions.Add(villageDetailData.village.p6);
            BuildingLevels.Add(villageDetailData.village.l6);

            BuildingPositions.Add(villageDetailData.village.p7);
            BuildingLevels.Add(villageDetailData.village.l7);

            BuildingPositions.Add(villageDetailData.village.p8);
            BuildingLevels.Add(villageDetailData.village.l8);

            BuildingPositions.Add(villageDetailData.village.p9);
            BuildingLevels.Add(villageDetailData.village.l9);

            BuildingPositions.Add(villageDetailData.village.p10);
            BuildingLevels.Add(villageDetailData.village.l10);

            // Place receives level then position. For example, l3 = "2" and p3 = "5" give Place(3,
            // 2, 5), while an empty string in either gives Place(3, 0, 0). A null string passes
            // the check and Convert.ToInt32 turns it into 0; non-numeric text throws
            // FormatException.
            for (int i = 0; i < BuildingPositions.Count; i++)
            {
                if (BuildingLevels[i] != "" && BuildingPositions[i] != "")
                {
                    UI_Building.Instance.Place(i, Convert.ToInt32(BuildingLevels[i]), Convert.ToInt32(BuildingPositions[i]));
                }
                else
                    UI_Building.Instance.Place(i, 0, 0);
            }

            // Soldier data is refreshed again after the detail replaces the active village.
            SoldierHandler.Instance.UpdateSoldiers();
        }
    }

    private IEnumerator sendBuildVillage(string villageName)
    {

        // The build position comes from the field currently selected on the world map.
        WWWForm form = new WWWForm();
        form.AddField("x", WorldMapHandler.Instance.GetSelectedField().GetX());
        form.AddField("y", WorldMapHandler.Instance.GetSelectedField().GetY());
        form.AddField("name", villageName);

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "village/build", form);

        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);

        www.downloadHandler = new DownloadHandlerBuffer();

        yield return www.Send();

        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }

            // Reads the selection again after the response, so the map moves to whatever field is
            // selected when the request completes.
            WorldMapHandler.Instance.GotoPos(WorldMapHandler.Instance.GetSelectedField().GetX(), WorldMapHandler.Instance.GetSelectedField().GetY());
        }
    }

    /// <summary>
    /// Gates logging of response bodies for every request except the detail request.
    /// </summary>
    public bool ShowDataOnConsole;

    /// <summary>
    /// Indexed in step with villageData.villages; button i activates village i.
    /// </summary>
    public List<ChangeVillage> btnChangeVillage;

    /// <summary>
    /// Parallel lists rebuilt on each detail load, one entry per slot from 0 to 10.
    /// </summary>
    public List<string> BuildingPositions;
    public List<string> BuildingLevels;
}
