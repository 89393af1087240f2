// Stand-in for the Unity engine: the frame loop (the stand-in's own API), coroutines, Time, Input, Debug, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

public static class EngineLoop
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<Object> pendingDestroy = new();
    internal static readonly List<Task> requests = new();
    internal static int frameCount;

    public static float Step { get; set; } = 0.1f;

    // Paced: each frame lasts Step of real time, as Unity's frames follow the clock (the host); else frames run at once (tests).
    public static bool Paced { get; set; }
    static readonly Stopwatch frameClock = new();

    public static IEnumerable<GameObject> Roots => objects.Where(g => !g.destroyed && g.transform.parentT is null).ToList();

    // A request is pending until it is done and the coroutine waiting on it has taken its answer.
    public static bool Busy { get { requests.RemoveAll(r => r.IsCompleted); return requests.Count > 0 || coroutines.Any(c => c.WaitsOnRequest); } }

    public static void Frame()
    {
        frameClock.Restart();
        frameCount++;
        var behaviours = objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(c => c.live).ToArray();
        foreach (var c in behaviours)
            if (c.live && !c.started) { c.started = true; Messages.Send(c, "Start"); }
        // Only Start and Update are sent during a frame, unlike Unity, which also sends
        // FixedUpdate and LateUpdate.
        foreach (var c in behaviours)
            if (c.live && c.started) Messages.Send(c, "Update");
        foreach (var co in coroutines.ToArray())
            if (!co.done && co.Ready) co.Advance();
        coroutines.RemoveAll(co => co.done);
        // Trigger callbacks run once per frame here, after Update and coroutines, unlike Unity,
        // which runs them in its fixed-step physics phase before Update.
        Physics2D.FindTriggers();
        ApplyDestroys();
        Input.pressed.Clear();
        Time.time += Step;
        if (Paced) Thread.Sleep(Math.Max(0, (int)(Step * 1000 - frameClock.ElapsedMilliseconds)));
    }

    public static void Run(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / Step - 1e-4);
        for (int i = 0; i < frames; i++) Frame();
    }

    public static void RunUntilIdle(float realTimeoutSeconds = 30)
    {
        var clock = Stopwatch.StartNew();
        while (true)
        {
            Frame();
            if (!Busy) break;
            if (clock.Elapsed.TotalSeconds > realTimeoutSeconds)
                throw new TimeoutException("Web requests still in flight after " + realTimeoutSeconds + " s");
            Thread.Sleep(2);
        }
        Frame();
    }

    public static void Pause(bool paused)
    {
        foreach (var g in objects.ToArray())
            if (g.activeInHierarchy)
                foreach (var c in g.components.ToArray()) Messages.Send(c, "OnApplicationPause", typeof(bool), paused);
    }

    public static void Reset()
    {
        foreach (var g in objects) g.destroyed = true;
        foreach (var c in objects.SelectMany(g => g.components)) c.destroyed = true;
        foreach (var co in coroutines) co.done = true;
        objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); requests.Clear();
        Resources.entries.Clear(); Input.pressed.Clear(); Physics2D.touching.Clear();
        Camera.cached = null;
        EventSystems.EventSystem.current = null;
        Time.time = 0;
        frameCount = 0;
    }

    static void ApplyDestroys()
    {
        while (pendingDestroy.Count > 0)
        {
            var batch = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in batch) Apply(o);
        }
        objects.RemoveAll(g => g.destroyed);
    }

    static void Apply(Object o)
    {
        if (o.destroyed) return;
        switch (o)
        {
            case GameObject g: End(g); g.transform.Attach(null); break;
            case Transform: Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); break;
            case Component c: End(c); c.go.components.Remove(c); break;
            default: o.destroyed = true; break;
        }
    }

    static void End(GameObject g)
    {
        foreach (var c in g.components.ToArray()) End(c);
        foreach (var child in g.transform.children.ToArray()) End(child.go);
        g.destroyed = true;
    }

    static void End(Component c)
    {
        if (c.destroyed) return;
        if (c.live) { c.live = false; Messages.Send(c, "OnDisable"); }
        if (c is MonoBehaviour mb) mb.StopCoroutines();
        if (c.awoken) Messages.Send(c, "OnDestroy");
        c.destroyed = true;
    }
}

public sealed class Coroutine
{
    readonly MonoBehaviour owner;
    readonly Stack<IEnumerator> stack = new();
    object waitFor;
    int waitFrame;
    Coroutine waiter;
    internal bool done;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

    internal bool WaitsOnRequest => !done && waitFor is AsyncOperation or WWW;

    // Never in the frame it yielded; null -> next frame, a request -> once it is done, a coroutine -> once it ended.
    internal bool Ready => waitFrame < EngineLoop.frameCount && waitFor switch
    {
        AsyncOperation op => op.isDone,
        WWW www => www.isDone,
        Coroutine co => co.done,
        _ => true
    };

    internal void Advance()
    {
        try
        {
            while (!done)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) Finish();
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = top.Current;
                waitFrame = EngineLoop.frameCount;
                if (waitFor is Coroutine co && !co.done) co.waiter = this;
                return;
            }
        }
        catch (Exception e) { Messages.Log(e); Finish(); }
    }

    // As Unity: a coroutine waiting on this one goes on at once, in the same frame.
    void Finish()
    {
        done = true;
        owner.coroutines.Remove(this);
        if (waiter != null && !waiter.done && waiter.waitFor == this) { waiter.waitFor = null; waiter.Advance(); }
    }
}

public class AsyncOperation
{
    readonly Func<bool> check;
    internal AsyncOperation(Func<bool> check) => this.check = check;
    public bool isDone => check();
}

public static class Time
{
    /// <summary>
    /// Always Step here, unlike Unity, where it is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => EngineLoop.Step;
    public static float time { get; internal set; }
}

/// <summary>
/// Only six keys exist here, unlike Unity's KeyCode, which has many more with these same values.
/// </summary>
public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

public static class Input
{
    internal static readonly HashSet<KeyCode> pressed = new();
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    public static void Press(KeyCode key) => pressed.Add(key);
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(Text(message));
    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
    static string Text(object message) => message == null ? "Null" : message.ToString();
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> entries = new();
    /// <summary>
    /// Only objects given to Register are found, by exact name, unlike Unity, which loads assets
    /// from the Resources folders of the build.
    /// </summary>
    public static Object Load(string path) => entries.TryGetValue(path, out var o) ? o : null;
    public static void Register(string name, Object obj) => entries[name] = obj;
}
