/*
 * Talks to the server about construction in the active village. A slot is chosen first through
 * SetSlot or SetBuildingID, and that stored slot supplies the position for build and upgrade calls
 * and the slot whose upgrade requirements are asked for. Requirement replies open the
 * upgrade/build sub-window and fill it. A successful build or upgrade closes the active window,
 * then re-reads the construction status and the profile. Each request is a coroutine that sends
 * the login's Basic authorization header and passes any non-200 reply body to MessageDispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Builds and upgrades the buildings in the active village's slots and follows the running construction.
/// </summary>
public class BuildingHandler : MonoBehaviour
{
    private static BuildingHandler instance;

    /// <summary>
    /// When set, each successful reply body is written to the Unity console before it is parsed.
    /// </summary>
    public bool ShowDataOnConsole;

    public SubWin_UpgBuild subWinUpgBuild;
    public UI_BuildingStatus buildingStatus;

    /// <summary>
    /// The last construction status, with the server's time it was read at.
    /// </summary>
    public ServerTime serverTime;

    /// <summary>
    /// Slot chosen by the UI. Build, upgrade and upgrade-requirement calls read its slotID and
    /// building, so one of the two setters must run before them.
    /// </summary>
    VillageSlot selectedSlot;

    [Serializable]
    public class BuildingsObject
    {
        public int level;
        public int type;
    }

    /// <summary>
    /// structures holds [type, level] of the building needed first, or nothing; time is in seconds.
    /// </summary>
    [Serializable]
    public class BuildRequirementResources
    {
        public List<int> structures;
        public int time;
        public List<int> resources;
    }

    [Serializable]
    public class StatusBuildingObject
    {
        public int position;
        public int level;
        public int type;
        public string finish;
    }

    [Serializable]
    public class ServerTime
    {
        public List<StatusBuildingObject> buildings;
        public AttackHandler.TimeObject time;
    }

    public static BuildingHandler Instance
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
        // Only the first BuildingHandler to wake becomes Instance; a later one keeps running as a
        // plain component but is never reached through Instance.
        if (BuildingHandler.Instance == null)
            BuildingHandler.Instance = this;
    }

    public void SetSlot(VillageSlot slot)
    {
        selectedSlot = slot;
    }

    public void SetBuildingID(VillageSlot slot)
    {
        selectedSlot = slot;
    }

    public void GetBuildable()
    {
        SubWindowManager.Instance.Open((int)SubWindows.SubWin_Build);
    }

    public void GetRequiredResourcesForBuild(int buildingType)
    {
        // Requirements for a new building depend only on its type, and the false flag makes the
        // reply fill the window in build mode.
        StartCoroutine(getRequirements("building/requirements/" + buildingType, buildingType, false));
    }

    public void GetRequiredResourcesForUpgrade()
    {
        // Upgrade requirements are asked per village and slot: village 7, slot 3 gives
        // building/upgrade_requirements/7/3. The slot's current building type is handed on to
        // InitForUpgrade.
        StartCoroutine(getRequirements("building/upgrade_requirements/" + VillageHandler.Instance.GetActiveVillage().id + "/" + selectedSlot.slotID, selectedSlot.building.type, true));
    }

    public void SendBuildCall(int buildingType)
    {
        // The build form carries village, slot position and building type; the upgrade form below
        // carries only village and position.
        WWWForm form = new WWWForm();
        form.AddField("village_id", VillageHandler.Instance.GetActiveVillage().id);
        form.AddField("position", selectedSlot.slotID);
        form.AddField("type", buildingType);
        StartCoroutine(sendBuilding("building/build", form));
    }

    public void UpgradeBuilding()
    {
        WWWForm form = new WWWForm();
        form.AddField("village_id", VillageHandler.Instance.GetActiveVillage().id);
        form.AddField("position", selectedSlot.slotID);
        StartCoroutine(sendBuilding("building/upgrade", form));
    }

    public void GetStatusBuilding()
    {
        StartCoroutine(getStatusBuilding(VillageHandler.Instance.GetActiveVillage().id));
    }

    IEnumerator getRequirements(string path, int buildingType, bool upgrade)
    {
        // The request url is the configured server base followed by the given path.
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + path);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        // The coroutine pauses here, and the lines after it run only once the reply has arrived.
        yield return www.Send();

        // Only status 200 counts as success; the body of any other reply goes to
        // MessageDispatcher.
        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            BuildRequirementResources res = JsonUtility.FromJson<BuildRequirementResources>(www.downloadHandler.text);
            // The sub-window is opened first and then filled, and the upgrade flag decides whether
            // InitForUpgrade or InitForBuild reads the requirements.
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_UpgBuilding);
            if (upgrade)
                subWinUpgBuild.InitForUpgrade(res, buildingType);
            else
                subWinUpgBuild.InitForBuild(res, buildingType);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// A started construction closes the window and shows its countdown; the resources spent show in the bar.
    /// </summary>
    IEnumerator sendBuilding(string path, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + path, form);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // The status and profile reloads each start their own coroutine, so their replies can
            // arrive in either order.
            SubWindowManager.Instance.CloseActiveWindow();
            GetStatusBuilding();
            ProfileHandler.Instance.UpdateProfile();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    IEnumerator getStatusBuilding(int villageID)
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "building/status/" + villageID);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // The whole reply replaces serverTime, so its time always belongs to the list it was
            // read with.
            serverTime = JsonUtility.FromJson<ServerTime>(www.downloadHandler.text);
            // Only the first listed construction is shown; an empty list hides the status panel
            // instead.
            if (serverTime.buildings.Count > 0)
                buildingStatus.SetStatusBuilding(serverTime.buildings[0], serverTime);
            else
                buildingStatus.Close();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
