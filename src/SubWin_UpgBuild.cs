/*
 * Fills one building dialog for either construction or an upgrade. Each Init method rewires the
 * single button to Build or Upgrade, shows the race's building image and name, formats the
 * duration and copies the resource costs into txtRes. Build sends the stored building type to
 * BuildingHandler. Upgrade passes no arguments, so BuildingHandler must already know which
 * building to upgrade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class SubWin_UpgBuild : UI_SubWindow {
    public Button btnBuild;
    public Image imgBuilding;
    public Text txtMainTitle;
    public Text txtTitle;
    public Text txtDescription;
    public Text txtStructure;
    public Text txtTime;
    public Text[] txtRes;
    TimeSpan time;
    DateTime dateTime;
    BuildingHandler.BuildRequirementResources requiredRes;
    int buildingType;
    int selectedSlot;
    int hour, min, sec;
    public void InitForBuild(BuildingHandler.BuildRequirementResources res, int paramType)
    {
        Debug.Log("InitForBuild");
        buildingType = paramType;

        // Listeners are cleared before one is added, so reopening the dialog never leaves both
        // Build and Upgrade attached.
        btnBuild.onClick.RemoveAllListeners();
        btnBuild.onClick.AddListener(Build);

        imgBuilding.sprite = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[buildingType].image;

        string bname = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[buildingType].name;

        txtTitle.text = bname;
        txtDescription.text = bname;

        if (res.structures.Count > 0)
        {
            // structures holds the required building's index at position 0 and its required level
            // at position 1.
            string sname = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[res.structures[0]].name;
            txtStructure.text = sname + " SEVİYE " + res.structures[1].ToString() + " GEREKLİ"; 
        }
        else
        {
            txtStructure.text = string.Empty;
        }


        this.btnBuild.GetComponentInChildren<Text>().text = "İNŞA ET";



        // res.time is a count of seconds, split into h:m:s without zero padding. For example, 3725
        // gives min 62 and hour 1, then min 2 and sec 5, shown as "1:2:5".
        sec = res.time;
        min = res.time / 60;
        hour = min / 60;
        min = (min - (hour * 60));
        sec = (sec - ((hour * 60 * 60) + (min * 60)));

        txtTime.text = hour.ToString() + ":" + min.ToString() + ":" + sec.ToString();
       
        // txtRes needs at least as many entries as res.resources, matched by index.
        for(int i=0;i< res.resources .Count;i++)
        {
            txtRes[i].text = res.resources[i].ToString();
        }
    }
    public void InitForUpgrade(BuildingHandler.BuildRequirementResources res,int buildingType)
    {
        Debug.Log("InitForUpgrade");
        btnBuild.onClick.RemoveAllListeners();
        btnBuild.onClick.AddListener(Upgrade);

        imgBuilding.sprite = UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[buildingType].image;

        string bname= UI_Building.Instance.factions[ProfileHandler.Instance.GetRace()].buildings[buildingType].name;

        txtTitle.text = bname;
        txtDescription.text = bname;

        // Upgrades show no structure requirement, which clears any requirement left over from a
        // build.
        this.txtStructure.text = string.Empty;
        this.btnBuild.GetComponentInChildren<Text>().text = "YÜKSELT";

        sec = res.time;
        min = res.time / 60;
        hour = min / 60;
        min = (min - (hour * 60));
        sec = (sec - ((hour * 60 * 60) + (min * 60)));

        txtTime.text = hour.ToString() + ":" + min.ToString() + ":" + sec.ToString();
        for (int i = 0; i < res.resources.Count; i++)
        {
            txtRes[i].text = res.resources[i].ToString();
        }
       


    }

    public void Upgrade()
    {
        BuildingHandler.Instance.UpgradeBuilding();
        
    }
    public void Build()
    {
        BuildingHandler.Instance.SendBuildCall(buildingType);
    }


}
