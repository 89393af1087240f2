/*
 * Shows one search result as the village name followed by the owner's username, and on GoToVillage
 * moves the world map to that village's coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillageSearchItem : MonoBehaviour
{
    public Text txtVillage;
    private VillageHandler.SearchVillage village;

    public void Set(VillageHandler.SearchVillage data)
    {
        village = data;
        txtVillage.text = data.name + "(" + data.username+")";
    }

    public void GoToVillage()
    {
        WorldMapHandler.Instance.GotoPos(village.map_data.x,village.map_data.y);
    }
}
