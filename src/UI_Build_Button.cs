/*
 * Build menu button for one building type: whenever profile data arrives it shows that building's
 * sprite and name for the player's race from UI_Building, and when clicked it closes the enclosing
 * SubWinBuild and asks BuildingHandler for that type's build requirements.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_Build_Button : MonoBehaviour
{
    public Image imgBuilding;
    public Text txtTitle;
    public Text txtDescription;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(delegate { BuildingSelected(); });
        ProfileHandler.onProfileData += SetSprite;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static event from calling SetSprite on a destroyed button.
        ProfileHandler.onProfileData -= SetSprite;
    }

    void SetSprite()
    {
        // The enum cast to int indexes the faction's buildings list, so BuildingType order must
        // match that list's order.
        imgBuilding.sprite = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[(int)buildingType].image;
        txtTitle.text = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[(int)buildingType].name;
    }

    void BuildingSelected()
    {
        gameObject.GetComponentInParent<SubWinBuild>().Close();
        BuildingHandler.Instance.GetRequiredResourcesForBuild((int)buildingType);
    }

    public UI_Build_Button.BuildingType buildingType;
    public enum BuildingType
    {
        Archery,
        Barracks,
        Blacksmith,
        Farm,
        Main,
        Market,
        School,
        Shelter,
        Siegeworks,
        Stables,
        Stonecutter,
        Temple,
        Wall,
        Woodcutter
    }
}
