using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The factions' soldier pictures and names, and the training buttons of the soldier types.
/// </summary>
public class UI_SoldierManager : MonoBehaviour
{
    private static UI_SoldierManager instance;

    [Serializable]
    public class Soldier
    {
        public Sprite image_c;
        public string name;
    }

    /// <summary>
    /// Soldiers are indexed by soldier type.
    /// </summary>
    [Serializable]
    public class Faction
    {
        public List<Soldier> Soldiers;
    }

    public List<Faction> Factions;

    /// <summary>
    /// Indexed by soldier type.
    /// </summary>
    public List<Button> btnSoldiers;

    public static UI_SoldierManager Instance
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
        if (UI_SoldierManager.Instance == null)
            UI_SoldierManager.Instance = this;
    }

    /// <summary>
    /// Only the soldier types the active village can train keep their button usable.
    /// </summary>
    public void SetBuildable(SoldierHandler.BuildableTroop buildable)
    {
        for (int i = 0; i < btnSoldiers.Count; i++)
        {
            btnSoldiers[i].interactable = buildable.buildable_soldiers.Contains(i);
        }
    }
}
