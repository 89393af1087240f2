/*
 * Holds a build preview reference and accepts a string selection.
 */
using UnityEngine;


public class UI_BuildMenu : MonoBehaviour
{
	public UI_Build_Preview build_preview;

    public void Select(string selection)
    {


	}
}
