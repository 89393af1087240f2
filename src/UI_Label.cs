/*
 * Shows a title and level text pair; the label hides itself on start and reappears only when a
 * level is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Label : MonoBehaviour {

	public Text txt_title;
	public Text txt_level;

	// Use this for initialization
	void Start () {
        transform.gameObject.SetActive(false);
	}
    public void SetTitle(string title)
    {
        txt_title.text = title;
	}
    public void SetLevel(int level)
    {
        txt_level.text = level.ToString();
        transform.gameObject.SetActive(true);
    }
	
}
