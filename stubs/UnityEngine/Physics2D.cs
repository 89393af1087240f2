// Stand-in for the Unity engine: 2D box colliders, trigger enters, Physics2D.Raycast, LayerMask and Ray.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    [field: SerializeField] public bool isTrigger { get; set; }
    internal virtual (Vector2 min, Vector2 max) Box => (transform.position, transform.position);
}

public class BoxCollider2D : Collider2D
{
    [field: SerializeField] public Vector2 size { get; set; } = new Vector2(1, 1);
    [field: SerializeField] public Vector2 offset { get; set; }

    internal override (Vector2 min, Vector2 max) Box
    {
        get
        {
            // The box ignores the object's scale and rotation, which Unity applies to a
            // BoxCollider2D's size and offset.
            Vector3 p = transform.position;
            float x = p.x + offset.x, y = p.y + offset.y, w = size.x / 2, h = size.y / 2;
            return (new Vector2(x - w, y - h), new Vector2(x + w, y + h));
        }
    }
}

public struct RaycastHit2D
{
    public Collider2D collider { get; internal set; }
    public float distance { get; internal set; }
}

public struct Ray
{
    public Vector3 origin, direction;
}

public struct LayerMask
{
    public static string[] layerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();

    public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(layerNames, layerName);

    public static int GetMask(params string[] layerNames)
    {
        int mask = 0;
        foreach (var n in layerNames)
            if (NameToLayer(n) is int layer && layer >= 0) mask |= 1 << layer;
        return mask;
    }
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new();

    static List<Collider2D> Active() => EngineLoop.objects.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.live).ToList();

    // The nearest active collider on the mask's layers that the ray meets within distance; an origin inside a box hits at 0.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
        if (len == 0) return hit;
        float dx = direction.x / len, dy = direction.y / len, best = float.PositiveInfinity;
        foreach (var c in Active())
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
            var (min, max) = c.Box;
            float t0 = 0, t1 = float.PositiveInfinity;
            if (!Slab(origin.x, dx, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, dy, min.y, max.y, ref t0, ref t1)) continue;
            if (t0 > distance || t0 >= best) continue;
            best = t0;
            hit = new RaycastHit2D { collider = c, distance = t0 };
        }
        return hit;
    }

    static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
    {
        if (d == 0) return o >= min && o <= max;
        float a = (min - o) / d, b = (max - o) / d;
        if (a > b) (a, b) = (b, a);
        t0 = Math.Max(t0, a);
        t1 = Math.Min(t1, b);
        return t0 <= t1;
    }

    // Once per new overlapping pair (at least one a trigger): OnTriggerEnter2D to the components of both objects.
    internal static void FindTriggers()
    {
        // Unity reports a trigger only when one of the two objects has a Rigidbody2D, and it also
        // sends OnTriggerStay2D and OnTriggerExit2D; here every overlapping pair counts and only
        // the enter message is sent.
        var all = Active();
        var boxes = all.Select(c => c.Box).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        var entered = new List<(Collider2D, Collider2D)>();
        for (int i = 0; i < all.Count; i++)
        {
            if (!all[i].isTrigger) continue;
            for (int j = 0; j < all.Count; j++)
            {
                if (j == i || all[j].isTrigger && j < i || ReferenceEquals(all[i].go, all[j].go)) continue;
                var (a, b) = (boxes[i], boxes[j]);
                if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y) continue;
                now.Add((all[i], all[j]));
                if (!touching.Contains((all[i], all[j])) && !touching.Contains((all[j], all[i]))) entered.Add((all[i], all[j]));
            }
        }
        touching = now;
        foreach (var (a, b) in entered) { Tell(a.go, b); Tell(b.go, a); }
    }

    static void Tell(GameObject g, Collider2D other)
    {
        if (!g.activeInHierarchy) return;
        foreach (var c in g.components.ToArray()) Messages.Send(c, "OnTriggerEnter2D", typeof(Collider2D), other);
    }
}
