// Stand-in for the SimpleGesture plug-in: scripts register callbacks; the host's part raises the
// gestures a user's touches would make.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GestureInfoSwipe { public Vector2 firstPosition; }
public class GestureInfoZoom { public float deltaDistance; public Vector2 center; }
public class GestureInfoPan { public Vector2? firstPosition; public Vector2 deltaDirection; }

public static class SimpleGesture
{
    static readonly Dictionary<string, List<Delegate>> Handlers = new Dictionary<string, List<Delegate>>();

    static void Add(string gesture, Delegate d)
    {
        if (!Handlers.TryGetValue(gesture, out var list)) Handlers[gesture] = list = new List<Delegate>();
        list.Add(d);
    }

    public static void On4AxisSwipeLeft(Action<GestureInfoSwipe> callback) => Add("SwipeLeft", callback);
    public static void On4AxisSwipeRight(Action<GestureInfoSwipe> callback) => Add("SwipeRight", callback);
    public static void On4AxisSwipeUp(Action<GestureInfoSwipe> callback) => Add("SwipeUp", callback);
    public static void On4AxisSwipeDown(Action<GestureInfoSwipe> callback) => Add("SwipeDown", callback);
    public static void On4AxisSwipeLeft(Action callback) => Add("SwipeLeft", callback);
    public static void On4AxisSwipeRight(Action callback) => Add("SwipeRight", callback);
    public static void WhilePinching(Action<GestureInfoZoom> callback) => Add("Pinch", callback);
    public static void WhileStretching(Action<GestureInfoZoom> callback) => Add("Stretch", callback);
    public static void While1FingerPanning(Action<GestureInfoPan> callback) => Add("Pan", callback);

    // The host's part: raise a gesture ("SwipeLeft", "SwipeRight", "SwipeUp", "SwipeDown", "Pinch",
    // "Stretch", "Pan") to every callback registered for it; Clear forgets them when a scene closes.
    public static void Raise(string gesture, object info)
    {
        if (Handlers.TryGetValue(gesture, out var list))
            foreach (var d in list.ToArray()) d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? new object[0] : new[] { info });
    }
    public static void Clear() => Handlers.Clear();
}
