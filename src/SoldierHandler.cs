using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Handles the soldier flow of the active village: it loads the per-type resource requirements
/// after login and lists the soldier counts for the send-troop window. It also opens the training
/// window for a chosen type and posts training orders. selectedSoldier links SetSelectedTroop to
/// sendCreateTroop, so a type must be chosen before CreateTroop is called. Every request uses Basic
/// authentication from LoginHandler's login data. On a non-200 reply the server text goes to
/// MessageDispatcher, except in getTroopRequirements, which only logs it.
/// </summary>
public class SoldierHandler : MonoBehaviour {

    public bool ShowDataOnConsole;

    private static SoldierHandler instance;
    public WinTrain subWinTrain;
    public SubWinSendTroop subWinSendTroop;
    public Text txtWorker;
    private int targetVillageID;
    private float tick;
    /// <summary>
    /// Set from SubWinPUS, not here: unused.
    /// </summary>
    public float time = 15f;

    /// <summary>
    /// Filled by getTroopRequirements; one list per soldier type, s0 to s9, read by
    /// GetSelectedTroopData.
    /// </summary>
    public TroopResourcesReqData troopResourcesRequirements;
    BuildableTroop buildableTroop;
    VillageHandler.VillagesObject activeVillage;
    UI_SoldierManager soldierManager;

    /// <summary>
    /// Soldier type chosen in SetSelectedTroop and sent as soldier_type by sendCreateTroop.
    /// </summary>
    int selectedSoldier;

    /// <summary>
    /// Reused between calls: cleared and refilled so index n holds the count of soldier type n.
    /// </summary>
    List<int> soldierCounts = new List<int>();

    public static SoldierHandler Instance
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

    #region Unity Methods
    private void Awake()
    {
        // The first instance to wake becomes the singleton; later ones keep running but never
        // replace it.
        if (SoldierHandler.Instance == null)
            SoldierHandler.Instance = this;

        soldierManager = GetComponent<UI_SoldierManager>();
        // Requirements are fetched on every successful login; OnDestroy removes the handler so a
        // destroyed instance is not called.
        LoginHandler.onLoginSuccess += GetTroopResourcesData;
    }
    private void OnDestroy()
    {
        LoginHandler.onLoginSuccess -= GetTroopResourcesData;
    }
    void Update()
    {

    }
    #endregion

    public void SetTargetVillage(int villageID)
    {
        // Kept for the send-troop window that opens right after.
        targetVillageID = villageID;
        SubWindowManager.Instance.Open((int)SubWindows.SubWin_SendTroop);

    }
    public void UpdateSoldiers()
    {
        soldierCounts.Clear();
        // Reads the active village at call time, so the list reflects its latest s0–s9 values.
        activeVillage = VillageHandler.Instance.GetActiveVillage();
        soldierCounts.Add(activeVillage.s0);
        soldierCounts.Add(activeVillage.s1);
        soldierCounts.Add(activeVillage.s2);
        soldierCounts.Add(activeVillage.s3);
        soldierCounts.Add(activeVillage.s4);
        soldierCounts.Add(activeVillage.s5);
        soldierCounts.Add(activeVillage.s6);
        soldierCounts.Add(activeVillage.s7);
        soldierCounts.Add(activeVillage.s8);
        soldierCounts.Add(activeVillage.s9);

        subWinSendTroop.SetSoldierList(soldierCounts);
    }
    public void CreateTroop(string paramSoldierCount)
    {
        StartCoroutine(sendCreateTroop(paramSoldierCount));
    }
    public void SetSelectedTroop(int TroopType)
    {
        selectedSoldier = TroopType;
        SubWindowManager.Instance.Open((int)SubWindows.SubWin_Train);
        // Image and name come from the faction matching the player's race, indexed by the chosen
        // type; the third argument is that type's resource requirement list.
        subWinTrain.InitWindow(UI_SoldierManager.Instance.Factions[ProfileHandler.Instance.GetRace()].Soldiers[selectedSoldier].image_c, UI_SoldierManager.Instance.Factions[ProfileHandler.Instance.GetRace()].Soldiers[selectedSoldier].name, GetSelectedTroopData(selectedSoldier));
    }
    public void GetSoldierProperties()
    {
        StartCoroutine(getSoldierProperties());
    }
    private List<int> GetSelectedTroopData(int troopType)
    {
        switch (troopType)
        {
            case 0:
                return troopResourcesRequirements.s0;
            case 1:
                return troopResourcesRequirements.s1;
            case 2:
                return troopResourcesRequirements.s2;
            case 3:
                return troopResourcesRequirements.s3;
            case 4:
                return troopResourcesRequirements.s4;
            case 5:
                return troopResourcesRequirements.s5;
            case 6:
                return troopResourcesRequirements.s6;
            case 7:
                return troopResourcesRequirements.s7;
            case 8:
                return troopResourcesRequirements.s8;
            case 9:
                return troopResourcesRequirements.s9;
            // Any type outside 0–9 falls back to the requirements of type 0.
            default:
                return troopResourcesRequirements.s0;
        }
    }
    public void GetTroopResourcesData()
    {
        StartCoroutine(getTroopRequirements());
    }
    public void GetBuildableSoldier()
    {
        // The village id is read when the call is made, not when the reply arrives.
        StartCoroutine(getBuildableTroop(VillageHandler.Instance.GetActiveVillage().id));
    }

    IEnumerator sendCreateTroop(string soldierCount)
    {
        WWWForm form = new WWWForm();
        form.AddField("village_id", VillageHandler.Instance.GetActiveVillage().id.ToString());
        // Uses the type stored by SetSelectedTroop, not a parameter.
        form.AddField("soldier_type", selectedSoldier);
        form.AddField("total", soldierCount);

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "soldier/generate", form);
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            // After a successful order both the village detail and the profile are re-requested so
            // counts and resources refresh.
            VillageHandler.Instance.GetActiveVillageDetail();
            ProfileHandler.Instance.UpdateProfile();
            // Worker label is adjusted locally: text "120" with count "30" becomes "90". Both
            // strings must parse as integers, or Convert.ToInt32 throws FormatException.
            txtWorker.text = (System.Convert.ToInt32(txtWorker.text) - System.Convert.ToInt32(soldierCount)).ToString();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
    IEnumerator getTroopRequirements()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "soldier/requirements");
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // Overwrites the previous requirements; on failure the old values stay in place.
            troopResourcesRequirements = JsonUtility.FromJson<TroopResourcesReqData>(www.downloadHandler.text);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
        }
    }
    IEnumerator getBuildableTroop(int villageID)
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "village/buildable_soldiers/" + villageID.ToString());
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            buildableTroop = JsonUtility.FromJson<BuildableTroop>(www.downloadHandler.text);

            // Hands the parsed list of buildable types to the UI soldier manager for display.
            UI_SoldierManager.Instance.SetBuildable(buildableTroop);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
    IEnumerator getSoldierProperties()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "soldier/properties/");
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            // The body is only echoed to the console; nothing is parsed or stored.
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
    [System.Serializable]
    public class TroopResourcesReqData
    {
        /// <summary>
        /// JsonUtility maps the reply keys s0 to s9 onto these lists by name.
        /// </summary>
        public List<int>
                 s0,
                 s1,
                 s2,
                 s3,
                 s4,
                 s5,
                 s6,
                 s7,
                 s8,
                 s9;
    }
    [System.Serializable]
    public class BuildableTroop
    {
        /// <summary>
        /// Soldier types the village can currently build, as sent by the server.
        /// </summary>
        public List<int> buildable_soldiers;
    }
}
