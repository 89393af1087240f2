// Stand-in for the Unity engine: assets (Sprite, AudioClip), renderers, the camera, Animator and AudioSource.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

public class Sprite : Object { }

public class AudioClip : Object { }

public class Renderer : Component
{
    // Visible when the object's position lies inside the main camera's orthographic view (with half a unit of margin).
    public bool isVisible => Camera.main is Camera cam && cam && gameObject.activeInHierarchy &&
        Math.Abs(transform.position.x - cam.transform.position.x) <= cam.orthographicSize * cam.aspect + 0.5f &&
        Math.Abs(transform.position.y - cam.transform.position.y) <= cam.orthographicSize + 0.5f;
}

public class SpriteRenderer : Renderer
{
    [field: SerializeField] public Sprite sprite { get; set; }
    [field: SerializeField] public Color color { get; set; } = Color.white;
}

public class Camera : Behaviour
{
    internal static Camera cached;

    [field: SerializeField] public float orthographicSize { get; set; } = 7.5f;
    [field: SerializeField] public float aspect { get; set; } = 16 / 9f;
    /// <summary>
    /// Fixed at 1920 x 1080 whatever the aspect, unlike Unity, where these give the width and
    /// height of the camera's pixel rectangle on screen.
    /// </summary>
    public int pixelWidth => 1920;
    public int pixelHeight => 1080;

    // The first active camera on a GameObject named "Main Camera" (Unity goes by the MainCamera tag).
    public static Camera main => cached != null && cached.live && cached.name == "Main Camera" ? cached
        : cached = EngineLoop.objects.Where(g => g.name == "Main Camera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.live);

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 c = transform.position;
        return new Vector3((position.x - c.x) / (2 * orthographicSize * aspect) * pixelWidth + pixelWidth / 2f,
                           (position.y - c.y) / (2 * orthographicSize) * pixelHeight + pixelHeight / 2f, position.z - c.z);
    }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new();
    /// <summary>
    /// Any name is stored and read back here, unlike Unity, which warns when the controller has no
    /// parameter of that name.
    /// </summary>
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
}

public class AudioSource : Behaviour
{
    [SerializeField] float m_Volume = 1;
    [field: SerializeField] public AudioClip clip { get; set; }
    public float volume { get => m_Volume; set => m_Volume = Math.Clamp(value, 0, 1); }

    public void Play() => Tell("plays", clip);
    public void PlayOneShot(AudioClip clip) => Tell("plays once", clip);

    void Tell(string what, AudioClip c)
    {
        if (!live) { Debug.LogWarning("Can not play a disabled audio source"); return; }
        if (c != null) Console.Out.WriteLine("Audio: " + what + " " + c.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
    }
}
