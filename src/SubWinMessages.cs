/*
 * Conversation list window that requests the list when opened and rebuilds one UserItem row per
 * entry.
 */
using UnityEngine;

public class SubWinMessages : UI_SubWindow
{
    public GameObject prefabUser;
    public Transform parent;

    public override void Open()
    {
        base.Open();

        MessageHandler.Instance.ListMessages();
    }

    public void SetMessageList(MessageHandler.MessageList data)
    {
        // Clears existing rows first so repeated calls replace rather than append.
        UserItem[] users = GetComponentsInChildren<UserItem>();
        for (int i = 0; i < users.Length; i++)
        {
            Destroy(users[i].gameObject);
        }

        foreach (var item in data.messages)
        {
            GameObject go = Instantiate(prefabUser, parent);
            go.GetComponent<UserItem>().SetUser(item);
        }
    }
}
