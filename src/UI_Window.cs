using UnityEngine;

/// <summary>
/// Base class of the full-screen windows that WindowManager switches between.
/// </summary>
public class UI_Window : MonoBehaviour
{
}
