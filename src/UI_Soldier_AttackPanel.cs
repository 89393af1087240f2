/*
 * Attack panel row for one soldier type, filled through Init with a sprite, name and available
 * count.
 */
using UnityEngine;

public class UI_Soldier_AttackPanel : MonoBehaviour
{
    public UnityEngine.UI.Image soldierImage;
    public UnityEngine.UI.Text soldierCount;
    public UnityEngine.UI.Text soldierName;
    public UnityEngine.UI.InputField soldierSent;

    public enum SoldierType
    {
        Type0,
        Type1,
        Type2,
        Type3,
        Type4,
        Type5,
        Type6,
        Type7,
        Type8,
        Type9
    }

    // Soldier type

    public SoldierType soldierType;

    /// <summary>
    /// Init leaves soldierSent and soldierType untouched; those keep their Inspector or
    /// user-entered values.
    /// </summary>
    public void Init(Sprite img, string name, string count)
    {
        soldierImage.sprite = img;
        soldierName.text = name;
        soldierCount.text = count;
    }
}
