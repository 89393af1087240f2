// Stand-in for the Unity engine: JsonUtility.FromJson over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine;

public static class JsonUtility
{
    // Fields follow Unity's serialization rules; a missing key keeps the field initializer; nulls are filled afterwards.
    public static T FromJson<T>(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return default;
        using var doc = Parse(json);
        if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
        // Any type is built here, even a MonoBehaviour, which ends up with no game object, while
        // Unity throws an ArgumentException for MonoBehaviour and ScriptableObject types and wants
        // FromJsonOverwrite for them.
        object result = ReadObject(doc.RootElement, typeof(T));
        Serial.FillFields(result);
        return (T)result;
    }

    static JsonDocument Parse(string json)
    {
        try { return JsonDocument.Parse(json); }
        catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
    }

    static object ReadObject(JsonElement json, Type t)
    {
        object r = Serial.New(t);
        foreach (var f in Serial.Fields(t))
            if (json.TryGetProperty(f.Name, out var v) && TryRead(v, f.FieldType, out var value)) f.SetValue(r, value);
        return r;
    }

    static bool TryRead(JsonElement v, Type t, out object value)
    {
        value = null;
        try
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return !t.IsValueType;
                case JsonValueKind.String when t == typeof(string): value = v.GetString(); return true;
                case JsonValueKind.True or JsonValueKind.False when t == typeof(bool): value = v.GetBoolean(); return true;
                case JsonValueKind.Number when t.IsEnum: value = Enum.ToObject(t, (long)v.GetDouble()); return true;
                // A JSON number fills any numeric field; a fraction going into an integer field is cut off.
                case JsonValueKind.Number when t.IsPrimitive && t != typeof(bool) && t != typeof(char):
                    bool real = t == typeof(float) || t == typeof(double);
                    value = Convert.ChangeType(real ? v.GetDouble() : Math.Truncate(v.GetDouble()), t, CultureInfo.InvariantCulture);
                    return true;
                case JsonValueKind.Array when Serial.ElementType(t) is Type e:
                    var items = new List<object>();
                    foreach (var x in v.EnumerateArray())
                        items.Add(TryRead(x, e, out var item) ? item : e.IsValueType ? Activator.CreateInstance(e) : null);
                    IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Serial.New(t);
                    for (int i = 0; i < items.Count; i++)
                        if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                    value = list;
                    return true;
                case JsonValueKind.Object when Serial.IsSerializableRecord(t): value = ReadObject(v, t); return true;
            }
        }
        catch (OverflowException) { }
        return false;
    }
}
