/*
 * Reads and changes the player's clan through the server. GetClan runs on every profile update and
 * starts two independent requests: one rebuilds the member rows under parentMember, the other
 * rebuilds the invitation items in the invite sub-window. Create, leave, kick and invite share one
 * POST coroutine that runs a callback only on status 200. Create and leave close the window and
 * reload the profile, which raises the update event and so reloads the clan. Kicking removes the
 * row stored by SetKickPrompt, so the prompt must be set before the kick is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Keeps the player's clan and its members, and the clan invitations the player holds; reloaded with
/// every profile update.
/// </summary>
public class ClanHandler : MonoBehaviour
{
    private static ClanHandler instance;

    public bool ShowDataOnConsole;

    public GameObject prefabMember;
    public Transform parentMember;
    public ClanPrompt clanPrompt;
    public SubWin_Invite subWinInvite;

    /// <summary>
    /// Row of the member whose kick is pending: set by SetKickPrompt, destroyed when the kick
    /// succeeds.
    /// </summary>
    UI_ClanMember kickMember;

    [Serializable]
    public class UserObject
    {
        public int id;
        public string username;
    }

    [Serializable]
    public class ClanObject
    {
        public int id;
        public string name;
        public string short_name;
        public string description;
    }

    /// <summary>
    /// The clan is empty (id 0) while the player is in none.
    /// </summary>
    [Serializable]
    public class ClanData
    {
        public ClanObject clan;
        public List<UserObject> members;
    }

    [Serializable]
    public class Invitation
    {
        public int id;
        public ClanObject clan;
    }

    [Serializable]
    public class InvitationList
    {
        public List<Invitation> invitations;
    }

    /// <summary>
    /// Last clan reply; the name, short name and description getters read it, so they give the
    /// values from the latest successful getClan.
    /// </summary>
    public ClanData clanData;

    public static ClanHandler Instance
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
        if (ClanHandler.Instance == null)
            ClanHandler.Instance = this;

        // Hooked to the static profile update event, so every profile load, full or partial,
        // refreshes clan and invitations. OnDestroy unhooks it, since the static event would
        // otherwise keep a reference to this handler and go on calling it after it is destroyed.
        ProfileHandler.onProfileDataUpdate += GetClan;
    }

    private void OnDestroy()
    {
        ProfileHandler.onProfileDataUpdate -= GetClan;
    }

    public void GetClan()
    {
        // The two requests run side by side; neither waits for the other, and either can fail
        // alone.
        StartCoroutine(getClan());
        StartCoroutine(getInvitations());
    }

    public string GetClanName()
    {
        return clanData.clan.name;
    }
    public string GetShortName()
    {
        return clanData.clan.short_name;
    }
    public string GetClanDescription()
    {
        return clanData.clan.description;
    }

    public void CreateClan(string clanName, string shortName, string description)
    {
        WWWForm form = new WWWForm();
        form.AddField("name", clanName);
        form.AddField("short_name", shortName);
        form.AddField("description", description);
        // On success CloseAndReload runs, and the profile reload it starts brings the new clan
        // back through GetClan.
        StartCoroutine(sendClanCall("clan/create", form, CloseAndReload));
    }

    public void LeaveFromClan()
    {
        // An empty form is posted; only the authorization header identifies the player.
        StartCoroutine(sendClanCall("clan/leave", new WWWForm(), CloseAndReload));
    }

    public void KickUserFromClan(int userID)
    {
        WWWForm form = new WWWForm();
        form.AddField("user_id", userID);
        // On success only the stored row is destroyed; the member list is not re-read.
        StartCoroutine(sendClanCall("clan/kick", form, () => Destroy(kickMember.gameObject)));
    }

    public void SendUserInvite(int userID)
    {
        WWWForm form = new WWWForm();
        form.AddField("user_id", userID);
        // A null callback means nothing happens on success beyond the request itself.
        StartCoroutine(sendClanCall("clan/invitation/send", form, null));
    }

    /// <summary>
    /// The row is kept so it can go once the kick is confirmed.
    /// </summary>
    public void SetKickPrompt(int userID, string username, UI_ClanMember member)
    {
        kickMember = member;
        // Shows the confirmation prompt with the member's name and id; the kick itself is a
        // separate KickUserFromClan call.
        clanPrompt.gameObject.SetActive(true);
        clanPrompt.Init(username, userID);
    }

    /// <summary>
    /// Creating or leaving a clan closes its window and reloads the profile, and with it the clan.
    /// </summary>
    void CloseAndReload()
    {
        SubWindowManager.Instance.CloseActiveWindow();
        ProfileHandler.Instance.UpdateProfile();
    }

    IEnumerator sendClanCall(string path, WWWForm form, Action onSuccess)
    {
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + path, form);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            Debug.Log(www.downloadHandler.text);

            // The callback runs only after status 200; on any other status the UI stays as it was
            // and the error goes to the dispatcher.
            if (onSuccess != null)
                onSuccess();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// The leader sees a kick button on every other member's row, the others the rank icon.
    /// </summary>
    IEnumerator getClan()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "clan/detail");
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            clanData = JsonUtility.FromJson<ClanData>(www.downloadHandler.text);

            // The old rows are collected before any new one is made, so only rows from the
            // previous load are destroyed.
            foreach (UI_ClanMember item in parentMember.GetComponentsInChildren<UI_ClanMember>())
            {
                Destroy(item.gameObject);
            }
            // The rank comes from the last loaded profile: rank 3 (Leader) turns delete mode on,
            // rank 2 (Admin) or 1 does not.
            bool leader = ProfileHandler.Instance.GetClanRank() == (int)ClanRanks.Leader;
            foreach (UserObject member in clanData.members)
            {
                UI_ClanMember row = Instantiate(prefabMember, parentMember).GetComponent<UI_ClanMember>();
                row.SetMember(member);
                row.DeleteMode(leader && member.id != ProfileHandler.Instance.GetUserID());
            }
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    IEnumerator getInvitations()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "clan/invitation/list");
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            InvitationList data = JsonUtility.FromJson<InvitationList>(www.downloadHandler.text);

            // Same clear-then-rebuild as the member list, under the invite sub-window's parent.
            foreach (ClanInviteItem item in subWinInvite.Parent.GetComponentsInChildren<ClanInviteItem>())
            {
                Destroy(item.gameObject);
            }
            foreach (Invitation invitation in data.invitations)
            {
                GameObject go = Instantiate(subWinInvite.PrefabInvite, subWinInvite.Parent.transform);
                // Each item gets the invitation id together with the clan's name, short name and
                // id.
                go.GetComponent<ClanInviteItem>().Init(invitation.id, invitation.clan.name, invitation.clan.short_name, invitation.clan.id);
            }
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
