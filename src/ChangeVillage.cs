/*
 * Village selector button: SetButton stores an ID and a label, and each click passes that ID to
 * VillageHandler.Instance.SetActiveVillage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVillage : MonoBehaviour
{
    private int villageID;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    public void SetButton(int ID, string txtName)
    {
        // villageID stays 0 until this runs, so a click before SetButton selects village 0.
        villageID = ID;
        GetComponentInChildren<Text>().text = txtName;
    }

    void Clicked()
    {
        VillageHandler.Instance.SetActiveVillage(villageID);
    }
}
