/*
 * Shows one building under construction with a countdown: SetStatusBuilding takes the remaining
 * time as the finish time minus the server's current time, Update then subtracts one second each
 * time more than a second of frame time has built up, and at zero the panel closes and UI_Building
 * places the finished building.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_BuildingStatus : MonoBehaviour
{
    public GameObject box;

    public Text txtCountdown;
    public Text txtBuilding;

    BuildingHandler.StatusBuildingObject statusBuilding;
    BuildingHandler.ServerTime serverTime;

    public bool TimerEnabled;
    DateTime start;
    DateTime finish;
    TimeSpan kalan;
    double kalanSaniye = 0;
    float tick = 0.0f;

    void Update()
    {
        if (TimerEnabled)
        {
            if (tick > 1f)
            {
                tick = 0f;
                Countdown();
            }
        }
        if (TimerEnabled)
        {
            tick += Time.deltaTime;
        }
    }

    public void Start()
    {
        serverTime = BuildingHandler.Instance.serverTime;
    }

    public void SetStatusBuilding(BuildingHandler.StatusBuildingObject param, BuildingHandler.ServerTime paramTime)
    {
        statusBuilding = param;
        // Example: server time 12:00:00 and finish 12:05:30 give 00:05:30; both strings are parsed
        // by Convert.ToDateTime using the current culture.
        start = System.Convert.ToDateTime(paramTime.time.date);
        finish = System.Convert.ToDateTime(statusBuilding.finish);
        kalan = finish.Subtract(start);

        txtCountdown.text = kalan.ToString();

        txtBuilding.text = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[param.type].name;
        TimerEnabled = true;

        box.SetActive(true);
    }

    void Countdown()
    {
        kalan = kalan.Subtract(new TimeSpan(0, 0, 0, 1));
        txtCountdown.text = kalan.ToString();
        if (kalan <= TimeSpan.Zero)
        {
            TimerEnabled = false;
            Close();
            UI_Building.Instance.Place(statusBuilding.position, statusBuilding.level, statusBuilding.type);
        }
    }

    public void Close()
    {
        kalan = TimeSpan.Zero;
        // Clearing TimerEnabled stops Update from ticking, so a closed panel does not reach the
        // Place call in Countdown.
        TimerEnabled = false;
        box.SetActive(false);
    }
}
