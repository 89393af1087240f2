/*
 * Base for animated sub-windows: opening and hiding toggle the Animator's Visible flag, while
 * closing also clears focus on the SubWindowManager first.
 */
using UnityEngine;

public class UI_SubWindow : MonoBehaviour {

	// Use this for initialization
	protected virtual void Awake () {
	
	}

    protected virtual void Display(bool value)
    {
        // Requires an Animator with a bool parameter named Visible.
        GetComponent<Animator>().SetBool("Visible", value);
    }
    public virtual void Open()
    {
        Debug.Log(gameObject.name + ":Open");
        Display(true);

    }
    public virtual void Close()
    {
        SubWindowManager.Instance.setFocus(false);
        Debug.Log(gameObject.name + ":Close");
        Display(false);
    }

    public virtual void Hide()
    {
        Debug.Log(gameObject.name + ":Hide");
        Display(false);
    }
	
}
