/*
 * Handles the active village's workers on one map field. GetResourcesWorker stores the field,
 * reads its worker counts and opens the field window with them. The send and take-back calls then
 * post to that stored field, so a field must be chosen first. A successful move reloads the active
 * village's details, and non-200 replies go to MessageDispatcher.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends the active village's workers to a resource field of the map and takes them back.
/// </summary>
public class ResourcesHandler : MonoBehaviour
{
    private static ResourcesHandler instance;

    public bool ShowDataOnConsole;

    public SubWinFieldProfile subWinFieldProfile;

    /// <summary>
    /// Field chosen last; both the count request and the worker moves use its GetID.
    /// </summary>
    Field selectedField;

    /// <summary>
    /// working_workers are the village's workers on the field, avaible its idle ones.
    /// </summary>
    [Serializable]
    public class ResourcesWorkerObject
    {
        public int working_workers;
        public int avaible;
    }

    public static ResourcesHandler Instance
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
        if (ResourcesHandler.Instance == null)
            ResourcesHandler.Instance = this;
    }

    public void GetResourcesWorker(Field field)
    {
        selectedField = field;
        StartCoroutine(getResourcesWorker());
    }

    public void SendWorkerToResources(string count)
    {
        // count is passed on as text from the caller and posted as the total field without being
        // parsed here.
        StartCoroutine(sendWorker("resources/send_worker", count));
    }

    public void TakeBackWorkerFromResources(string count)
    {
        StartCoroutine(sendWorker("resources/back_worker", count));
    }

    IEnumerator getResourcesWorker()
    {
        // Example: village 5 and field 12 request resources/workers/5/12.
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "resources/workers/" + VillageHandler.Instance.GetActiveVillage().id + "/" + selectedField.GetID());
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            ResourcesWorkerObject res = JsonUtility.FromJson<ResourcesWorkerObject>(www.downloadHandler.text);
            // The window is opened, then Init receives the counts and the field.
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_FieldProfile);
            subWinFieldProfile.Init(res, selectedField);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// The village's worker count is reloaded after the move.
    /// </summary>
    IEnumerator sendWorker(string path, string count)
    {
        WWWForm form = new WWWForm();
        // The active village is read when the form is built, so a village switch after the field
        // window opened changes which village the workers are moved for.
        form.AddField("village_id", VillageHandler.Instance.GetActiveVillage().id);
        form.AddField("field_id", selectedField.GetID());
        form.AddField("total", count);

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + path, form);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            VillageHandler.Instance.GetActiveVillageDetail();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
