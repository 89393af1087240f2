// Stand-in for the Unity engine: Object (fake null, Instantiate, Destroy) and the serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

public class Object
{
    string objectName = "";
    internal bool destroyed;

    public virtual string name { get => objectName; set => objectName = value; }

    // Unity's fake null: a destroyed object compares equal to null and is false as a bool.
    static bool IsNull(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static Object Instantiate(Object original) => Clone(original, null, false);
    public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, true);
    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true);

    public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.pendingDestroy.Add(obj); }

    static Object Clone(Object original, Transform parent, bool underParent)
    {
        if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject source = original as GameObject ?? (original as Component)?.gameObject;
        // An object that is neither a game object nor a component gets a shallow member-by-member
        // copy here, sharing lists and nested objects with the original, while Unity makes a
        // serialized copy.
        if (source == null) { var copy = (Object)original.MemberwiseClone(); copy.name += "(Clone)"; return copy; }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component from, Component to)>();
        GameObject root = CloneTree(source, map, pairs);
        foreach (var (from, to) in pairs) Serial.CopyFields(from, to, map);
        root.name = source.name + "(Clone)";
        if (underParent) root.transform.Attach(parent);
        else root.transform.localPosition = source.transform.position;
        root.Refresh();
        return map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(src.name) { activeSelf = src.activeSelf, layer = src.layer };
        var (st, t) = ((RectTransform)src.transform, (RectTransform)go.transform);
        (t.localPosition, t.localScale, t.offsetMin, t.offsetMax) = (st.localPosition, st.localScale, st.offsetMin, st.offsetMax);
        map[src] = go;
        map[st] = t;
        foreach (var c in src.components.Skip(1)) // the transform comes first
        {
            var copy = (Component)Serial.New(c.GetType());
            copy.go = go;
            go.components.Add(copy);
            map[c] = copy;
            pairs.Add((c, copy));
        }
        foreach (var child in st.children) CloneTree(child.go, map, pairs).transform.Attach(t);
        return go;
    }
}

// The fields Unity serializes, the nulls it never hands back, and the deep copy Instantiate makes.
internal static class Serial
{
    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();
    const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static FieldInfo[] Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out var cached)) return cached;
        var list = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            list.AddRange(t.GetFields(Declared).Where(f =>
                (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializable(f.FieldType)));
        return fieldCache[type] = list.ToArray();
    }

    internal static Type ElementType(Type t) =>
        t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

    internal static bool IsSerializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        var e = ElementType(t);
        if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(e) == null && IsSerializable(e);
        return IsSerializableRecord(t);
    }

    // A [Serializable] class or struct of the game (or the stand-in), not a .NET collection or delegate.
    internal static bool IsSerializableRecord(Type t) =>
        t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.ContainsGenericParameters &&
        t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);

    internal static object New(Type t) => Activator.CreateInstance(t, true);

    // A new component or a read JSON object: null strings, lists, arrays and [Serializable] records get filled.
    internal static void FillFields(object target) => CopyFields(target, target, null);

    internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
    {
        var path = new HashSet<Type> { from.GetType() };
        foreach (var f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), f.FieldType, map, path));
    }

    // Fills nulls in place (map == null) or makes the serialized copy of v (map re-points objects of the cloned hierarchy).
    static object Value(object v, Type t, Dictionary<Object, Object> map, HashSet<Type> path)
    {
        if (t == typeof(string)) return v ?? "";
        if (t.IsPrimitive || t.IsEnum) return v;
        if (typeof(Object).IsAssignableFrom(t))
            return v != null && map != null && map.TryGetValue((Object)v, out var clone) ? clone : v;
        if (typeof(UnityEvent).IsAssignableFrom(t)) return v == null || map != null ? New(t) : v; // runtime listeners are not serialized
        var e = ElementType(t);
        if (e != null)
        {
            var src = (IList)v;
            int n = src?.Count ?? 0;
            bool inPlace = map == null && src != null;
            IList dst = inPlace ? src : t.IsArray ? Array.CreateInstance(e, n) : (IList)New(t);
            if (!inPlace || e == typeof(string) || !(e.IsPrimitive || e.IsEnum))
                for (int i = 0; i < n; i++)
                {
                    var x = Value(src[i], e, map, path);
                    if (t.IsArray || inPlace) dst[i] = x; else dst.Add(x);
                }
            return dst;
        }
        if (!IsSerializableRecord(t)) return v;
        // A record type that comes up again on one path stops the walk here, giving null in a
        // copy, while Unity nests such records up to a depth limit of 10.
        if (path.Contains(t)) return map == null ? v : null; // guard against cycles
        object r = map == null && v != null ? v : New(t);
        object from = v ?? r;
        path.Add(t);
        foreach (var f in Fields(t)) f.SetValue(r, Value(f.GetValue(from), f.FieldType, map, path));
        path.Remove(t);
        return r;
    }
}
