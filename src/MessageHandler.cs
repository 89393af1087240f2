/*
 * Drives the private message windows. ReadMessage stores the other user, and both reading and
 * replying use that stored user, so a reply goes to the conversation opened last. A successful
 * list fills the messages sub-window. A successful read opens the single-conversation sub-window
 * and fills it, and a successful send starts a new read so the reply appears. Non-200 replies go
 * to MessageDispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Lists the player's conversations, reads one and replies in it.
/// </summary>
public class MessageHandler : MonoBehaviour
{
    private static MessageHandler instance;

    public bool ShowDataOnConsole;

    public SubWinMessages subWinMessages;
    public SubWinMessage subWinMessage;

    /// <summary>
    /// Conversation partner chosen last. readMessage and sendMessage take its id, and GetOtherUser
    /// returns it.
    /// </summary>
    ClanHandler.UserObject otherUser;

    /// <summary>
    /// One conversation: the other user and how many of their messages are unread.
    /// </summary>
    [Serializable]
    public class User
    {
        public ClanHandler.UserObject user;
        public int unread;
    }

    [Serializable]
    public class MessageList
    {
        public List<User> messages;
    }

    /// <summary>
    /// s_id is the sender's user id.
    /// </summary>
    [Serializable]
    public class Message
    {
        public int s_id;
        public string message;
    }

    [Serializable]
    public class MessagesClass
    {
        public List<Message> messages;
    }

    public static MessageHandler Instance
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
        if (MessageHandler.Instance == null)
            MessageHandler.Instance = this;
    }

    public void ListMessages()
    {
        StartCoroutine(listMessages());
    }

    public void ReadMessage(ClanHandler.UserObject user)
    {
        otherUser = user;
        StartCoroutine(readMessage());
    }

    public ClanHandler.UserObject GetOtherUser()
    {
        return otherUser;
    }

    public void sendReply(string text)
    {
        StartCoroutine(sendMessage(text));
    }

    IEnumerator listMessages()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "message/list");
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // The parsed list goes straight to the window; nothing is kept here.
            subWinMessages.SetMessageList(JsonUtility.FromJson<MessageList>(www.downloadHandler.text));
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    IEnumerator readMessage()
    {
        // Example: opening the conversation with user 42 requests message/read/42.
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "message/read/" + otherUser.id);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // The conversation window is opened first, then SetMessages fills it.
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_Message);
            subWinMessage.SetMessages(JsonUtility.FromJson<MessagesClass>(www.downloadHandler.text));
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// A sent reply reloads the conversation.
    /// </summary>
    IEnumerator sendMessage(string text)
    {
        WWWForm form = new WWWForm();
        // The receiver id comes from the stored partner, not from the caller.
        form.AddField("user_id", otherUser.id);
        form.AddField("message", text);

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "message/send", form);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            // The re-read fetches the whole conversation again, including the new reply, and opens
            // its sub-window again.
            StartCoroutine(readMessage());
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
