/*
 * Shows hourly resource, worker and horse gains from VillageHandler.HourlyRes, each with a sign in
 * front.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinResources : UI_SubWindow {

    public Text txtRock;
    public Text txtIron;
    public Text txtGold;
    public Text txtWood;
    public Text txtGrain;
    public Text txtWorker;
    public Text txtHorse;
	public void Init (VillageHandler.HourlyRes data) {
        txtRock.text = "+" + data.resources.rock;
        txtIron.text = "+" + data.resources.iron;
        txtGold.text = "+" + data.resources.gold;
        txtWood.text = "+" + data.resources.wood;
        // Grain is the only value whose sign is checked: -12 is shown as "-12", and 30 is shown as
        // "+30".
        if(data.resources.grain<0)
        {
            txtGrain.text = "-" + Mathf.Abs(data.resources.grain);

        }
        else
        {
            txtGrain.text = "+" + data.resources.grain;
        }
        txtWorker.text = "+" + data.worker;
        txtHorse.text = "+" + data.horse;
	}
	
	
}
