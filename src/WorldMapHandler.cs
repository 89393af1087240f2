using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the world map out in sectors of 18 x 15 fields and opens what a selected field offers.
/// </summary>
public class WorldMapHandler : MonoBehaviour
{
    private static WorldMapHandler instance;

    public GameObject prefabSector;
    public Transform mapParent;
    public SubWinPlayerProfile subWinPlayerProfile;

    Field selectedField;
    List<Sector> sectors = new List<Sector>();

    public static WorldMapHandler Instance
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
        if (WorldMapHandler.Instance == null)
            WorldMapHandler.Instance = this;
    }

    public void SetPos(VillageHandler.PositionObject position)
    {
        GotoPos(position.x, position.y);
    }

    /// <summary>
    /// Drops the sectors shown so far and lays one out with the spot inside it, under the camera.
    /// </summary>
    public void GotoPos(int x, int y)
    {
        foreach (Sector sector in sectors)
        {
            sector.Destroy();
        }
        sectors.Clear();

        Camera.main.transform.position = new Vector3(x, y, Camera.main.transform.position.z);
        Sector first = CreateSector(x - 8, y + 7);
        first.SetPlayer(x, y);
    }

    /// <summary>
    /// Lays out the sector on that side of the given one; a field's map coordinates are its world position.
    /// </summary>
    public void NewSector(Sector sector, Detector.Directions direction)
    {
        int x = sector.GetX();
        int y = sector.GetY();

        switch (direction)
        {
            case Detector.Directions.Left:
                x -= 18;
                break;
            case Detector.Directions.Right:
                x += 18;
                break;
            case Detector.Directions.Top:
                y += 15;
                break;
            case Detector.Directions.Bottom:
                y -= 15;
                break;
        }

        CreateSector(x, y).SetPosition(x, y);
    }

    Sector CreateSector(int x, int y)
    {
        GameObject go = Instantiate(prefabSector, mapParent);
        go.transform.position = new Vector3(x, y, 0);
        Sector sector = go.GetComponent<Sector>();
        sectors.Add(sector);
        return sector;
    }

    /// <summary>
    /// A village opens its player's profile; a resource field opens the workers there.
    /// </summary>
    public void SelectField(Field field)
    {
        selectedField = field;

        if (field.GetType() == (int)Field.FieldType.Player)
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_OtherVillageProfile);
            subWinPlayerProfile.Init(field);
        }
        else
        {
            ResourcesHandler.Instance.GetResourcesWorker(field);
        }
    }

    public Field GetSelectedField()
    {
        return selectedField;
    }
}
