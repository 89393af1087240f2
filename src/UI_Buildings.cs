using System;
using UnityEngine;

/// <summary>
/// Pictures, insets and titles of the Timur buildings that UI_SlotManagers places.
/// </summary>
public class UI_Buildings : MonoBehaviour
{
    public static UI_Buildings instance;

    /// <summary>
    /// left and bottom are insets from the lower-left corner, right and top from the upper-right one.
    /// </summary>
    [Serializable]
    public class BuildingImage
    {
        public Sprite image;
        public float left, bottom, right, top;
        public string title;
        public string title_key;
    }

    [Serializable]
    public class Timur
    {
        public BuildingImage archery, barracks, blacksmith, farm, market, school, school2, shelter, siegeworks, stables, stonecutter;
    }

    public Timur timur;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }
}
