/*
 * Displays the player's six resource counts: it rereads ProfileHandler's user data whenever
 * onProfileDataUpdate fires and can also apply signed deltas directly to the displayed numbers. A
 * static Instance points at the first instance that woke.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_Resources : MonoBehaviour
{
    public Text txtRock;
    public Text txtWood;
    public Text txtIron;
    public Text txtGrain;
    public Text txtGold;
    public Text txtHorse;

    public ProfileHandler.UserData userData;

    private static UI_Resources instance;
    public static UI_Resources Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {
        // Only the first instance becomes Instance; later ones keep their own text fields but
        // still subscribe to the update event.
        if (Instance == null)
        {
            Instance = this;
        }

        ProfileHandler.onProfileDataUpdate += this.SetResources;
    }

    void OnDestroy()
    {
        ProfileHandler.onProfileDataUpdate -= this.SetResources;
    }

    public void SetResources()
    {
        this.userData = ProfileHandler.Instance.GetUserData();

        txtRock.text = this.userData.rock.ToString();
        txtWood.text = this.userData.wood.ToString();
        txtIron.text = this.userData.iron.ToString();
        txtGrain.text = this.userData.grain.ToString();
        txtGold.text = this.userData.gold.ToString();
        txtHorse.text = this.userData.horse.ToString();
    }

    public void UpdateResources(int rock, int wood, int iron, int grain, int gold, int horse)
    {
        // Adds to the number currently shown rather than to userData, e.g. "120" with rock -30
        // becomes "90"; text that is not a valid integer makes Convert.ToInt32 throw.
        txtRock.text = (System.Convert.ToInt32(txtRock.text) + rock).ToString();
        txtWood.text = (System.Convert.ToInt32(txtWood.text) + wood).ToString();
        txtIron.text = (System.Convert.ToInt32(txtIron.text) + iron).ToString();
        txtGrain.text = (System.Convert.ToInt32(txtGrain.text) + grain).ToString();
        txtGold.text = (System.Convert.ToInt32(txtGold.text) + gold).ToString();
        txtHorse.text = (System.Convert.ToInt32(txtHorse.text) + horse).ToString();
    }
}
