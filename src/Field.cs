/*
 * Draws one world-map tile from a Sector.FieldObject and lets the player select it. Set has to be
 * called to load the tile's data. It swaps the sprite, and for player tiles it spawns a scaled
 * circle, an optional shield and a clickable name label on the Overlay object, which Update keeps
 * pinned to the tile's screen position. Resource tiles get a level badge instead. Clicks on the
 * tile or on the label both go to WorldMapHandler.SelectField, and destroying the tile also
 * destroys its label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Field : MonoBehaviour
{
    /// <summary>
    /// The code compares these values with fieldData.type as ints, so their order sets the codes:
    /// Empty is 0, Player is 6 and Building is 7.
    /// </summary>
    public enum FieldType
    {
        Empty,
        Farm,
        Gold,
        Iron,
        Rock,
        Wood,
        Player,
        Building
    }

    public Sprite sprite;
    public Sector.FieldObject fieldData;

    private GameObject circle, shield, level;
    private GameObject item;
    

    private void OnMouseDown()
    {
        // Clicks that land on UI are ignored, and only Farm through Wood tiles can be selected
        // here. Player tiles are selected through their label's button instead.
        if (!EventSystem.current.IsPointerOverGameObject() && fieldData.type != (int)FieldType.Player && fieldData.type != (int)FieldType.Building && fieldData.type != (int)FieldType.Empty)
        {
            WorldMapHandler.Instance.SelectField(this);
        }
    }

    private void OnMouseEnter()
    {
    }

    void OnMouseExit()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    public void ResetPos()
    {
        RemoveCircle();
    }
    public void RemoveCircle()
    {
        Destroy(circle);
        Destroy(shield);
    }
    public void RemoveShield()
    {
        Destroy(shield);
    }

    /// <summary>
    /// This hides object.GetType with a same-named method that returns the int type code, not a
    /// System.Type.
    /// </summary>
    public int GetType()
    {
        return fieldData.type;
    }
    public int GetLevel()
    {
        return fieldData.level;
    }
    public int GetID()
    {
        return fieldData.id;
    }

    public int GetX()
    {
        return fieldData.x;
    }

    public int GetY()
    {
        return fieldData.y;
    }

    public void Set(Sprite sprt, Sector.FieldObject parData)
    {
        // The previous level badge is removed first so that repeated Set calls do not stack
        // badges.
        Destroy(level);

        fieldData = parData;

        sprite = sprt;
        GetComponent<SpriteRenderer>().sprite = sprt;

        if (parData.type == (int)FieldType.Player)
        {
            Destroy(circle);
            circle = Instantiate(Resources.Load("Circle"), transform) as GameObject;

            circle.transform.localPosition = Vector3.zero;
            // The circle grows with village_circle; a value of 2 gives a scale of 3.2 on x and y.
            circle.transform.localScale = new Vector3(fieldData.detail.village_circle+1.2f, fieldData.detail.village_circle+1.2f, 1);

            Destroy(item);
            // The label is parented to Overlay rather than to the tile, so it is placed in screen
            // space and has to be destroyed separately in OnDestroy.
            item = Instantiate(Resources.Load("Player"), GameObject.Find("Overlay").transform) as GameObject;
            item.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            item.GetComponentInChildren<Text>().text = parData.detail.user_name+" ("+parData.detail.village_count+")";
            item.GetComponent<Button>().onClick.AddListener(Select);
            if (shield != null)
            {
                Destroy(shield);
            }
            if (fieldData.detail.village_shield)
            {
                shield = Instantiate(Resources.Load("Shield"), transform) as GameObject;
                shield.transform.localPosition = Vector3.zero;
            }
            
            // Picks one of three race images by village count: below 5 uses images[0], 5 to 7 uses
            // images[1], and 8 or more uses images[2]. For example, 6 villages gives images[1].
            if (fieldData.detail.village_count < 5)
            {
                sprite = WorldMapSlotManager.Instance.raceImages[fieldData.detail.user_race].images[0].sprt;
                GetComponent<SpriteRenderer>().sprite = WorldMapSlotManager.Instance.raceImages[fieldData.detail.user_race].images[0].sprt;
            }
            else if (fieldData.detail.village_count > 4 && fieldData.detail.village_count < 8)
            {
                sprite = WorldMapSlotManager.Instance.raceImages[fieldData.detail.user_race].images[1].sprt;
                GetComponent<SpriteRenderer>().sprite = WorldMapSlotManager.Instance.raceImages[fieldData.detail.user_race].images[1].sprt;
            }
            else if (fieldData.detail.village_count > 7)
            {
                sprite = WorldMapSlotManager.Instance.raceImages[fieldData.detail.user_race].images[2].sprt;
                GetComponent<SpriteRenderer>().sprite = WorldMapSlotManager.Instance.raceImages[fieldData.detail.user_race].images[2].sprt;
            }
        }

        if (parData.type != (int)FieldType.Player && parData.type != (int)FieldType.Empty && parData.type != (int)FieldType.Building ) {
            level = Instantiate(Resources.Load("Level"), transform) as GameObject;
            // The badge sits at the tile's upper-left, and ImgLevel needs the level to be at least
            // 1.
            level.transform.localPosition = new Vector3(-0.5f, 0.5f, 0);
            level.GetComponent<ImgLevel>().SetLevel(fieldData.level);
        }
        
    }
    void Update()
    {
        if (item != null)
        {
            // The label is re-projected every frame so that it follows the tile when the camera
            // moves.
            item.transform.position = Camera.main.WorldToScreenPoint(transform.position);
        }
    }

    public void Select()
    {
        WorldMapHandler.Instance.SelectField(this);
    }
    private void OnDestroy()
    {
        Destroy(item);
    }

}
