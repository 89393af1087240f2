/*
 * Wall slot: at level 0 it requests the wall's build cost directly rather than the buildable list.
 * SlotClicked hides the base method, so a call through a VillageSlot reference runs the base
 * logic, and the empty Awake adds no listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallSlot : VillageSlot {


    // Use this for initialization
    void Awake()
    {

      
    }

    new public void SlotClicked()
    {
        if (building.level == 0)
        {
            BuildingHandler.Instance.SetSlot(this);

            BuildingHandler.Instance.GetRequiredResourcesForBuild((int)UI_Build_Button.BuildingType.Wall);
        }

        

        if (building.level > 0)
        {
            BuildingHandler.Instance.SetBuildingID(this);
            BuildingHandler.Instance.GetRequiredResourcesForUpgrade();
        }
    }
}
