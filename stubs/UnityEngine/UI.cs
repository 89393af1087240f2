// Stand-in for the Unity engine: the UI components (all MonoBehaviours, their state in serialized fields).
using System;

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    [SerializeField] string m_Text = "";
    public string text { get => m_Text; set => m_Text = value ?? ""; }
    [field: SerializeField] public Color color { get; set; } = Color.white;
}

public class InputField : MonoBehaviour
{
    [SerializeField] string m_Text = "";
    public string text { get => m_Text; set => m_Text = value ?? ""; }
}

public class Image : MonoBehaviour
{
    [SerializeField] float m_FillAmount = 1;
    [field: SerializeField] public Sprite sprite { get; set; }
    [field: SerializeField] public Color color { get; set; } = Color.white;
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Math.Clamp(value, 0, 1); }
}

public class Button : MonoBehaviour
{
    [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }

    [SerializeField] ButtonClickedEvent m_OnClick = new();
    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    [field: SerializeField] public bool interactable { get; set; } = true;

    // A click as the player makes it: only an active, enabled and interactable button reacts (as Unity's Press).
    public void Click() { if (live && interactable) onClick.Invoke(); }
}

public class Toggle : MonoBehaviour { [field: SerializeField] public bool isOn { get; set; } }

public class Dropdown : MonoBehaviour { [field: SerializeField] public int value { get; set; } }
