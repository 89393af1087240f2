// Stand-in for the Unity engine: UnityEvent, the EventSystem and an empty SocialPlatforms namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    // A plain object here, not a scene component, so it never shows among the scene's objects.
    public class EventSystem
    {
        static EventSystem instance;
        public static EventSystem current { get => instance ??= new EventSystem(); set => instance = value; }
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Placeholder so that `using UnityEngine.SocialPlatforms;` in the game compiles; the game uses nothing from it.
    public static class Placeholder { }
}
