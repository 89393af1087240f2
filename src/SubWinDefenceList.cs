/*
 * A window that requests the defence list on opening and rebuilds one DefendItem row per build
 * battle.
 */
using UnityEngine;

public class SubWinDefenceList : UI_SubWindow {

    public GameObject prefabDefence;
    public Transform parent;

    public override void Open()
    {
        base.Open();

        AttackHandler.Instance.GetDefenceList();
    }

    public void SetDefenceList(AttackHandler.AttackList data)
    {

        
        // Existing rows are destroyed first so a repeated call does not duplicate entries.
        DefendItem[] items = GetComponentsInChildren<DefendItem>();
        for (int i = 0; i < items.Length; i++)
        {
            Destroy(items[i].gameObject);
        }

        foreach (var item in data.build_battles)
        {
            GameObject go = Instantiate(prefabDefence, parent);
            // Every row receives the same shared time value from the list.
            go.GetComponent<DefendItem>().SetData(item, data.time);
        }
    }
}
