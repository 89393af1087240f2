/*
 * Fetches the player's profile and stores it in userData, which the getters here and other
 * handlers read. GetProfileData runs on login success and does a full load; UpdateProfile is the
 * reload other handlers call after a change. Both use one coroutine. On status 200 it replaces
 * userData, raises onProfileData only for a full load and then onProfileDataUpdate every time.
 * Other replies go to MessageDispatcher.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Loads the player's profile after login and hands it to the windows that show it.
/// </summary>
public class ProfileHandler : MonoBehaviour
{
    private static ProfileHandler instance;

    public bool ShowDataOnConsole;

    /// <summary>
    /// Race is the 0-based faction index; clan rank 0 means no clan.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public int id;
        public string username;
        public string email;
        public int race;
        public int clan_rank;
        public int attack;
        public int defence;
        public int exp;
        public int diamond;
        public int rock;
        public int wood;
        public int iron;
        public int grain;
        public int gold;
        public int horse;
    }

    public UserData userData;

    public delegate void ProfileData();
    /// <summary>
    /// Raised after a full load (villages and build buttons listen).
    /// </summary>
    public static event ProfileData onProfileData;
    /// <summary>
    /// Raised after every load (the resource bar listens).
    /// </summary>
    public static event ProfileData onProfileDataUpdate;

    public static ProfileHandler Instance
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
        if (ProfileHandler.Instance == null)
            ProfileHandler.Instance = this;

        // Hooked to login here, so the first profile load follows each successful login; OnDestroy
        // unhooks it from the static event.
        LoginHandler.onLoginSuccess += GetProfileData;
    }

    private void OnDestroy()
    {
        LoginHandler.onLoginSuccess -= GetProfileData;
    }

    public void GetProfileData()
    {
        StartCoroutine(getProfile(true));
    }

    public void UpdateProfile()
    {
        StartCoroutine(getProfile(false));
    }

    public int GetRace()
    {
        return userData.race;
    }
    public int GetClanRank()
    {
        return userData.clan_rank;
    }
    public int GetUserID()
    {
        return userData.id;
    }
    public string GetEmail()
    {
        return userData.email;
    }
    public string GetUsername()
    {
        return userData.username;
    }
    public int GetAttack()
    {
        return userData.attack;
    }
    public int GetDefence()
    {
        return userData.defence;
    }
    public int GetExp()
    {
        return userData.exp;
    }
    public int GetDiamond()
    {
        return userData.diamond;
    }
    /// <summary>
    /// Returns the stored object itself, not a copy.
    /// </summary>
    public UserData GetUserData()
    {
        return userData;
    }

    IEnumerator getProfile(bool fullLoad)
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "user/profile");
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // userData is replaced whole, so the getters give the new values from here on, while
            // an object handed out earlier by GetUserData keeps the old ones.
            userData = JsonUtility.FromJson<UserData>(www.downloadHandler.text);

            // Full-load listeners run before update listeners. Example: after login both events
            // fire; after a market trade only onProfileDataUpdate fires, which still reloads the
            // clan.
            if (fullLoad && onProfileData != null)
                onProfileData();
            if (onProfileDataUpdate != null)
                onProfileDataUpdate();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
