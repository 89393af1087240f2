using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Toggles between the map (Win_Map) and the village (Win_Main), showing Image1/Status1 while status is true.
/// </summary>
public class SwitchButton : MonoBehaviour 
{
    public Sprite Image1;
    public Sprite Image2;
    public string Status1;
    public string Status2;
    public bool status = true;
    
    


    public void Start()
    {
        // Syncs the visuals with the serialized status at start without opening any window.
        if(!status)
        {
            this.GetComponentInChildren<Image>().sprite = Image2;
            this.GetComponentInChildren<Text>().text = Status2;
        }
        else
        {
            this.GetComponentInChildren<Image>().sprite = Image1;
            this.GetComponentInChildren<Text>().text = Status1;
        }
    }
    public void BtnClicked()
    {
        // Flips first, so true opens Win_Map and false opens Win_Main.
        status = !status;
        if (status)
        {
            WindowManager.Instance.Open((int)Windows.Win_Map);
            this.GetComponentInChildren<Image>().sprite = Image1;
            this.GetComponentInChildren<Text>().text = Status1;
        }
        else
        {
            WindowManager.Instance.Open((int)Windows.Win_Main);
            this.GetComponentInChildren<Image>().sprite = Image2;
            this.GetComponentInChildren<Text>().text = Status2;
        }
    }
}
