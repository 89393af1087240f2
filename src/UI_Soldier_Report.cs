/*
 * Battle report row that shows a soldier sprite with its total and dead counts as given strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Soldier_Report : MonoBehaviour
{
    public Image imgSoldier;
    public Text txtTotal;
    public Text txtDead;

    public void SetData(Sprite img, string total, string dead)
    {
        imgSoldier.sprite = img;
        txtTotal.text = total;
        txtDead.text = dead;
    }
}
