using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The factions' building pictures and names, and the village slots the buildings stand in.
/// </summary>
public class UI_Building : MonoBehaviour
{
    private static UI_Building instance;

    [Serializable]
    public class Building
    {
        public Sprite image;
        public string name;
    }

    /// <summary>
    /// buildings follows the UI_Build_Button.BuildingType order.
    /// </summary>
    [Serializable]
    public class Faction
    {
        public List<Building> buildings;
    }

    public List<Faction> factions;

    /// <summary>
    /// Indexed by slot position.
    /// </summary>
    public List<VillageSlot> slots;

    public static UI_Building Instance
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
        if (UI_Building.Instance == null)
            UI_Building.Instance = this;
    }

    /// <summary>
    /// Puts the building into the slot at that position with the picture of the player's faction; level 0 leaves it empty.
    /// </summary>
    public void Place(int position, int level, int type)
    {
        VillageSlot slot = slots[position];
        slot.building.level = level;
        slot.building.type = type;
        slot.GetComponent<Image>().sprite = level > 0 ? factions[ProfileHandler.Instance.GetRace()].buildings[type].image : null;
    }
}
