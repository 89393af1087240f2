/*
 * Lists outgoing attacks. Opening the window asks AttackHandler for them, and SetAttackList
 * rebuilds one AttackItem per build_battles entry, giving each item the shared time value.
 */
using UnityEngine;
using UnityEngine.UI;


public class SubWin_AttackList : UI_SubWindow
{
    public GameObject prefabAttack;
    public Transform parent;

    public override void Open()
    {
        base.Open();
        AttackHandler.Instance.GetGoingAttackList();
    }

    public void SetAttackList(AttackHandler.AttackList data)
    {
        // Existing items are destroyed first so that repeated calls don't stack duplicates; Unity
        // removes them at the end of the frame.
        AttackItem[] prevItems = GetComponentsInChildren<AttackItem>();
        for (int i = 0; i < prevItems.Length; i++)
        {
            Destroy(prevItems[i].gameObject);
        }
        foreach (AttackHandler.AttackObject item in data.build_battles)
        {
            GameObject item_obj = Instantiate(prefabAttack, parent);
            item_obj.GetComponent<AttackItem>().SetData(item,data.time);
        }
    }
}
