using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites of the world map: field pictures by field type and level step, village pictures by race and size.
/// </summary>
public class WorldMapSlotManager : MonoBehaviour
{
    private static WorldMapSlotManager instance;

    [Serializable]
    public class FieldImage
    {
        public Sprite image;
    }

    /// <summary>
    /// fieldTypes holds the pictures for levels 0-4, 5-7 and 8 and above.
    /// </summary>
    [Serializable]
    public class FieldSprites
    {
        public List<FieldImage> fieldTypes;
    }

    [Serializable]
    public class RaceImage
    {
        public Sprite sprt;
    }

    /// <summary>
    /// images holds the pictures for fewer than 5, 5-7 and 8 or more villages.
    /// </summary>
    [Serializable]
    public class RaceSprites
    {
        public List<RaceImage> images;
    }

    /// <summary>
    /// Indexed by Field.FieldType.
    /// </summary>
    public List<FieldSprites> fields;
    /// <summary>
    /// Indexed by race.
    /// </summary>
    public List<RaceSprites> raceImages;

    public static WorldMapSlotManager Instance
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
        if (WorldMapSlotManager.Instance == null)
            WorldMapSlotManager.Instance = this;
    }
}
