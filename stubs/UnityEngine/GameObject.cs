// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, Transform and the messages Unity sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    public int layer { get; set; }

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        // Every object gets a RectTransform here, while Unity gives a plain Transform to objects
        // outside UI.
        transform = new RectTransform { go = this };
        components.Add(transform);
        EngineLoop.objects.Add(this);
    }

    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parentT is null || transform.parentT.go.activeInHierarchy);

    public void SetActive(bool value) { activeSelf = value; Refresh(); }

    // Brings every component below here in line with its active state: Awake, OnEnable, OnDisable.
    internal void Refresh()
    {
        foreach (var c in components.ToArray()) c.Refresh();
        foreach (var child in transform.children.ToArray()) child.go.Refresh();
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T GetComponentInChildren<T>() => Collect(new List<T>(), true).FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => Collect(new List<T>(), false).ToArray();

    // Depth first, self first, only objects active in the hierarchy (as Unity without includeInactive).
    List<T> Collect<T>(List<T> found, bool firstOnly)
    {
        if (!activeInHierarchy) return found;
        found.AddRange(components.OfType<T>());
        foreach (var child in transform.children)
            if (!firstOnly || found.Count == 0) child.go.Collect(found, firstOnly);
        return found;
    }

    public T GetComponentInParent<T>() => GetComponent<T>() is T c ? c : transform.parentT is null ? default : transform.parentT.go.GetComponentInParent<T>();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        var c = (Component)Serial.New(type);
        c.go = this;
        Serial.FillFields(c);
        components.Add(c);
        c.Refresh();
        return c;
    }

    /// <summary>
    /// Only whole names are matched here, while Unity also reads a name containing '/' as a path
    /// down the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    // Unity sends no messages to inactive objects; a disabled component still gets them.
    public void SendMessage(string methodName)
    {
        // A method name that no component has is silently ignored here, while Unity by default
        // logs an error that the message has no receiver.
        if (!activeInHierarchy) return;
        foreach (var c in components.ToArray()) Messages.Send(c, methodName);
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, live, started;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go?.name; set => go.name = value; }

    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

    internal virtual bool IsEnabled => true;

    internal void Refresh()
    {
        if (destroyed) return;
        if (!awoken && go.activeInHierarchy) { awoken = true; Messages.Send(this, "Awake"); }
        bool on = awoken && IsEnabled && go.activeInHierarchy;
        if (on && !live) { live = true; Messages.Send(this, "OnEnable"); }
        else if (!on && live) { live = false; Messages.Send(this, "OnDisable"); }
        if (!go.activeInHierarchy && this is MonoBehaviour mb) mb.StopCoroutines();
    }
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    public bool enabled { get => m_Enabled; set { m_Enabled = value; if (go != null) Refresh(); } }
    internal override bool IsEnabled => m_Enabled;
}

public class MonoBehaviour : Behaviour
{
    internal readonly List<Coroutine> coroutines = new();

    // Runs the routine up to its first yield now, as Unity does; the frame loop resumes it.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (destroyed || !go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        var co = new Coroutine(this, routine);
        coroutines.Add(co);
        EngineLoop.coroutines.Add(co);
        co.Advance();
        return co;
    }

    internal void StopCoroutines()
    {
        foreach (var co in coroutines) co.done = true;
        coroutines.Clear();
    }
}

public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent { get => parentT; set => SetParent(value); }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // As in Unity, SetParent (and parent =) keep the world position unless told otherwise.
    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        var world = position;
        Attach(parent);
        if (worldPositionStays) position = world;
        go.Refresh();
    }

    internal void Attach(Transform p)
    {
        parentT?.children.Remove(this);
        (parentT = p)?.children.Add(this);
    }

    public Vector3 position
    {
        // World position here is just the parents' positions added up, ignoring their scale and
        // rotation, which Unity applies when it maps localPosition to world space.
        get => parentT is null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT is null ? value : value - parentT.position;
    }
}

public class RectTransform : Transform
{
    public Vector2 offsetMin { get; set; }
    public Vector2 offsetMax { get; set; }
}

// Finds a message on the most derived class that declares it (public or not) and sends it; exceptions are logged, as Unity does.
internal static class Messages
{
    static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new();
    const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static MethodInfo Find(Type type, string name, Type argType)
    {
        if (cache.TryGetValue((type, name, argType), out var m)) return m;
        for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Select(p => p.ParameterType)
                .SequenceEqual(argType == null ? Type.EmptyTypes : new[] { argType }));
        return cache[(type, name, argType)] = m;
    }

    internal static void Send(Component c, string name, Type argType = null, object arg = null)
    {
        if (c is not MonoBehaviour mb || c.destroyed) return;
        var m = Find(c.GetType(), name, argType);
        if (m == null) return;
        try { if (m.Invoke(c, argType == null ? null : new[] { arg }) is IEnumerator routine) mb.StartCoroutine(routine); }
        catch (TargetInvocationException e) { Log(e.InnerException); }
    }

    internal static void Log(Exception e) =>
        Debug.LogError(e.GetType().Name + ": " + e.Message + " (at " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
}
