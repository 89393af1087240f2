/*
 * Building slot that routes clicks by the building's level. At level 0 it registers itself and
 * requests the buildable list; above 0 it becomes the upgrade target and requests upgrade costs.
 * The listener is added only when a Button is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillageSlot : MonoBehaviour {

    public BuildingHandler.BuildingsObject building;

    public int slotID;

    // Use this for initialization
    void Awake () {

        if (GetComponent<Button>() != null)
        {
            GetComponent<Button>().onClick.AddListener(SlotClicked);
        }


    }

    public void SlotClicked()
    {
        if (building.level == 0)
        {
            BuildingHandler.Instance.SetSlot(this);
            BuildingHandler.Instance.GetBuildable();
        }

        if(building.level>0)
        {
            BuildingHandler.Instance.SetBuildingID(this);
            BuildingHandler.Instance.GetRequiredResourcesForUpgrade();
        }
    }
}
