/*
 * A main window whose background sprite is picked by index from the Backgrounds array.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinMain : UI_Window
{
	public Sprite[] Backgrounds;
	public Image img;


	void OnEnable()
	{
		
	}
	public void SetBackground(int value)
	{
		img.sprite = Backgrounds [value];
	}
}
