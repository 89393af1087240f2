/*
 * Holds editor-assigned display data for the build menu: one MonoBehaviour with three serializable
 * faction groups, each declaring fourteen building entries that pair a Sprite with a title and
 * description. Unity's serializer shows the nested [Serializable] classes as foldouts in the
 * Inspector and fills them from scene or prefab data, so the values live in assets rather than in
 * code. The build buttons and status panels in this document take their sprites and names from
 * UI_Building.Instance.factions, not from here.
 */
using UnityEngine;

/// <summary>
/// Pure data component with no methods; each faction is reached by its field name and each building
/// by its own field, so adding a building means adding both a nested class and a field in every
/// faction that needs it.
/// </summary>
public class UI_BuildMenuImages : MonoBehaviour
{
    // Timur
    [System.Serializable]
    public class Timur
    {
        /// <summary>
        /// Every entry class below has the same shape but is its own type, so entries of different
        /// buildings cannot share one array or list and code must name each field explicitly.
        /// </summary>
        [System.Serializable]
        public class Archery
        {
            /// <summary>
            /// Sprite reference set in the Inspector; it stays null until an asset is assigned
            /// there.
            /// </summary>
            public Sprite image;
            /// <summary>
            /// Only Timur entries carry a key string; the Ottoman and Mongol entries have just
            /// image, title and description, so any lookup by key works for this faction alone.
            /// </summary>
            public string key;
            /// <summary>
            /// Title and description are plain serialized strings, entered per building in the
            /// Inspector.
            /// </summary>
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Barracks
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Blacksmith
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Farm
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class MainBuilding
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Market
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class School
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        /// <summary>
        /// Timur's fourteen entries use Cami in the slot where Ottoman and Mongol declare School2,
        /// so the three groups differ in one building type, not just in data.
        /// </summary>
        [System.Serializable]
        public class Cami
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Shelter
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class SiegeWorks
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Stables
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class StoneCutter
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Woodcutter
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Wall
        {
            public Sprite image;
            public string key;
            public string title;
            public string description;
        }

        /// <summary>
        /// Field declaration order sets the Inspector layout only; it lists wall before woodcutter
        /// even though the nested classes above declare Woodcutter first.
        /// </summary>
        public Archery archery;
        public Barracks barracks;
        public Blacksmith blacksmith;
        public Farm farm;
        /// <summary>
        /// Named mainbuilding here, while UI_Build_Button.BuildingType calls the same slot Main;
        /// nothing maps enum values onto these fields.
        /// </summary>
        public MainBuilding mainbuilding;
        public Market market;
        public School school;
        /// <summary>
        /// Sits at index 7, between school and shelter; BuildingType has no Cami value and puts
        /// Temple at index 11, so enum indices cannot be used to walk these fields.
        /// </summary>
        public Cami cami;
        public Shelter shelter;
        public SiegeWorks siegeworks;
        public Stables stables;
        public StoneCutter stonecutter;
        public Wall wall;
        public Woodcutter woodcutter;
    }

    // Ottoman
    [System.Serializable]
    public class Ottoman
    {
        /// <summary>
        /// Ottoman entries drop the key field and otherwise mirror Timur's layout; moving data
        /// between the two needs a field-by-field copy because the types are unrelated.
        /// </summary>
        [System.Serializable]
        public class Archery
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Barracks
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Blacksmith
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Farm
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class MainBuilding
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Market
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class School
        {
            public Sprite image;
            public string title;
            public string description;
        }

        /// <summary>
        /// Separate type from School, so its sprite and texts are set independently.
        /// </summary>
        [System.Serializable]
        public class School2
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Shelter
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class SiegeWorks
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Stables
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class StoneCutter
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Woodcutter
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Wall
        {
            public Sprite image;
            public string title;
            public string description;
        }

        /// <summary>
        /// One field per nested class, fourteen in all; Unity serializes them because each
        /// referenced class carries [System.Serializable].
        /// </summary>
        public Archery archery;
        public Barracks barracks;
        public Blacksmith blacksmith;
        public Farm farm;
        public MainBuilding mainbuilding;
        public Market market;
        public School school;
        /// <summary>
        /// school2 sits where the Timur group has cami, keeping both groups at fourteen fields
        /// each.
        /// </summary>
        public School2 school2;
        public Shelter shelter;
        public SiegeWorks siegeworks;
        public Stables stables;
        public StoneCutter stonecutter;
        public Wall wall;
        public Woodcutter woodcutter;
    }

    // Mongol
    [System.Serializable]
    public class Mongol
    {
        /// <summary>
        /// Mongol repeats the Ottoman layout exactly, with the same fourteen entry names and no key
        /// field, yet none of its types are interchangeable with Ottoman's.
        /// </summary>
        [System.Serializable]
        public class Archery
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Barracks
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Blacksmith
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Farm
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class MainBuilding
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Market
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class School
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class School2
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Shelter
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class SiegeWorks
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Stables
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class StoneCutter
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Woodcutter
        {
            public Sprite image;
            public string title;
            public string description;
        }

        [System.Serializable]
        public class Wall
        {
            public Sprite image;
            public string title;
            public string description;
        }

        /// <summary>
        /// Same field order as the Ottoman group, so the two factions line up in the Inspector row
        /// for row.
        /// </summary>
        public Archery archery;
        public Barracks barracks;
        public Blacksmith blacksmith;
        public Farm farm;
        public MainBuilding mainbuilding;
        public Market market;
        public School school;
        public School2 school2;
        public Shelter shelter;
        public SiegeWorks siegeworks;
        public Stables stables;
        public StoneCutter stonecutter;
        public Wall wall;
        public Woodcutter woodcutter;
    }

    /// <summary>
    /// Faction groups are public fields so the Inspector can edit them; each is populated by the
    /// serializer from saved scene or prefab data when the component loads.
    /// </summary>
    public Timur timur;
    /// <summary>
    /// Declared Mongol before Ottoman, unlike the class order above; as with the building fields,
    /// this only affects Inspector layout.
    /// </summary>
    public Mongol mongol;
    public Ottoman ottoman;
}
