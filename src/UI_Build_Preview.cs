/*
 * Preview panel that copies a given sprite, title and description into its image and two text
 * fields, keeping no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Build_Preview : MonoBehaviour
{
    public Image preview;
    public Text title;
    public Text desc;

    public void Show(Sprite spr_preview, string str_title, string str_desc)
    {
        preview.sprite = spr_preview;
        title.text = str_title;
        desc.text = str_desc;
    }
}
