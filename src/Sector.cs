/*
 * Loads one rectangular block of world-map tiles from the server and paints it onto the `fields`
 * list. SetPosition (or SetPlayer, which centres on a player) stores the top-left corner and
 * starts the getData coroutine. getData fetches every tile from that corner to 17 columns right
 * and 14 rows down. It then walks the fields row by row, filling each with a sprite and tile data
 * from the reply, or with a blank tile. GetVisible and Destroy let a caller cull or remove the
 * whole block.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections.Generic;

public class Sector : MonoBehaviour {
    
    public List<Field> fields;

    /// <summary>
    /// Index into a field type's image variants, chosen from the tile level in getData.
    /// </summary>
    private int imgIndex;
    private Sprite spr;
    /// <summary>
    /// Top-left map coordinate of the block; y decreases downward through the rows.
    /// </summary>
    private int data_x, data_y;
    /// <summary>
    /// Cursor for the map coordinate of the field currently being filled in getData.
    /// </summary>
    private int temp_x, temp_y;
    /// <summary>
    /// Replaced wholesale by each successful reply; getData consumes its tile list from the front.
    /// </summary>
    public MapData mapData;
    private int k;

    public bool ShowDataOnConsole;

    public int GetX()
    {
        return data_x;
    }
    public int GetY()
    {
        return data_y;
    }
    public void SetPosition(int x, int y)
    {
        data_x = x;
        data_y = y;

        // The request spans 18 columns (x to x+17) and 15 rows (y down to y-14), matching the wrap
        // at temp_x - data_x == 17 in getData.
        StartCoroutine(getData(x, y, x + 17, y - 14));
    }
    public void SetPlayer(int x, int y)
    {
        // Offsets the corner so the player sits at column 8, row 7 of the block; player (100, 50)
        // gives corner (92, 57) and a request to (109, 43).
        SetPosition(x-8, y+7);
    }
    public bool GetVisible()
    {
        // True as soon as any field's renderer is visible; an empty list yields false.
        foreach (var item in fields)
        {
            if (item.GetComponent<Renderer>().isVisible)
                return true;
        }

        return false;
    }
    public void Destroy()
    {
        // The argument selects UnityEngine.Object.Destroy, not this parameterless method, so there
        // is no recursion.
        Destroy(gameObject);
    }
    IEnumerator getData(int x1, int y1, int x2, int y2)
    {
        mapData.map_datas.Clear();

        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "mapdata/" + x1 + "/" + y1 + "/" + x2 + "/" + y2);
        Debug.LogWarning(cfgConnection.Connection + "mapdata/" + x1 + "/" + y1 + "/" + x2 + "/" + y2);
        // Basic authentication built from the logged-in user's API credentials, as in the other
        // request coroutines.
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            mapData = JsonUtility.FromJson<MapData>(www.downloadHandler.text);

            temp_x = data_x;
            temp_y = data_y;
            // Walks fields in order while temp_x/temp_y track the map coordinate each field stands
            // for; a field with no tile in the reply gets a blank one.
            for (int i = 0; i < fields.Count; i++)
            {
                // Reply tiles are matched only at the head of the list. They must arrive in the
                // same order as the walk (x rising, then y falling), or a mismatched head tile is
                // never consumed and later fields stay blank.
                if (mapData.map_datas.Count > 0 && mapData.map_datas[0].x == temp_x && mapData.map_datas[0].y == temp_y)
                {
                    if (mapData.map_datas[0].type != (int)Field.FieldType.Player && mapData.map_datas[0].type != (int)Field.FieldType.Building)
                    {

                        // Level 1–4 gives variant 0, 5–7 gives 1 and 8 or more gives 2; level 6
                        // picks fieldTypes[1].
                        if (mapData.map_datas[0].level < 5)
                            imgIndex = 0;
                        else if (mapData.map_datas[0].level > 4 && mapData.map_datas[0].level < 8)
                            imgIndex = 1;
                        else if (mapData.map_datas[0].level > 7)
                            imgIndex = 2;

                        spr = WorldMapSlotManager.Instance.fields[mapData.map_datas[0].type].fieldTypes[imgIndex].image;
                    }
                    else if (mapData.map_datas[0].type == (int)Field.FieldType.Player)
                    {
                        // Player tiles use the first image of the village owner's race rather than
                        // a level-based variant.
                        spr = WorldMapSlotManager.Instance.raceImages[mapData.map_datas[0].detail.user_race].images[0].sprt;
                    }
                    else if (mapData.map_datas[0].type == (int)Field.FieldType.Building)
                    {
                        spr = WorldMapSlotManager.Instance.fields[(int)Field.FieldType.Building].fieldTypes[0].image;
                    }

                    fields[i].GetComponent<Field>().Set(spr, mapData.map_datas[0]);
                    // Removing the consumed tile exposes the next one for the following field.
                    mapData.map_datas.RemoveAt(0);

                }
                else
                {
                    spr = WorldMapSlotManager.Instance.fields[(int)Field.FieldType.Empty].fieldTypes[0].image;

                    // A blank tile still carries its coordinates so the field knows where it is.
                    FieldObject emptyField = new FieldObject();
                    emptyField.x = temp_x;
                    emptyField.y = temp_y;
                    
                    fields[i].GetComponent<Field>().Set(spr, emptyField);
                }

                // After the 18th column the cursor wraps to the left edge and moves one row down.
                if (temp_x - data_x == 17)
                {
                    temp_x = data_x;
                    temp_y--;
                }
                else
                {
                    temp_x++;
                }
            }
        }
        else
        {
            Debug.LogWarning(www.downloadHandler.text);
            // On failure the fields keep whatever they showed before.
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }

    }

    [System.Serializable]
    public class MapData
    {
        public List<FieldObject> map_datas;
    }
    [System.Serializable]
    public class FieldObject
    {
        public int id, type, x, y, level;
        public PlayerDetail detail;
    }
    [System.Serializable]
    public class PlayerDetail
    {
        public int village_id, user_id;
        public byte user_race;
        public float village_circle;
        public byte village_count;
        public bool village_shield;
        public string village_name, user_name;
    }
}
