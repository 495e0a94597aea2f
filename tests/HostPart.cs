// The host's part: what Unity would do from a scene. It builds GameObjects and components, wires
// the public fields the scene would wire, registers prefabs, and calls the engine messages
// (Awake, Start, Update, handlers) by reflection, as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class HostPart
{
    static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();

    // A fresh run: its own persistent data folder, no objects, no input.
    public static string NewRun()
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (go.transform.parent == null) UnityEngine.Object.Destroy(go);
        var dir = Path.Combine(Path.GetTempPath(), "bnk-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Started.Clear();
        Input.Touches.Clear();
        Input.KeysDown.Clear();
        SimpleGesture.Clear();
        AudioSource.Played.Clear();
        Application.OpenedUrls.Clear();
        return dir;
    }

    // An object as a scene holds it; inactive until Activate, so fields are wired before Awake.
    public static GameObject Go(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component => Go(name, parent).AddComponent<T>();

    public static void Activate(params GameObject[] roots)
    {
        foreach (var r in roots) r.SetActive(true);
    }

    public static object Send(object target, string method, params object[] args)
    {
        var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { return m.Invoke(target, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    public static void Start(MonoBehaviour b)
    {
        Started.Add(b);
        Send(b, "Start");
    }

    // One frame: Start on behaviours not started yet, then Update on every active one.
    public static void Frame()
    {
        foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (b.enabled && Started.Add(b) && b.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                Send(b, "Start");
        foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (b.enabled && b.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                Send(b, "Update");
    }

    public static void PressEscape()
    {
        Input.KeysDown.Add(KeyCode.Escape);
        try { Frame(); } finally { Input.KeysDown.Clear(); }
    }

    // An active child (with components): it wakes when its inactive root is activated.
    public static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        var go = Go(name, parent);
        go.SetActive(true);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    // Wires each still-empty public GameObject, RectTransform, Text, TMP text or Animator field of c,
    // as a scene would: with a new active child of that name under parent.
    public static void Wire(Component c, GameObject parent)
    {
        var kinds = new[] { typeof(GameObject), typeof(RectTransform), typeof(UnityEngine.UI.Text), typeof(TMPro.TextMeshProUGUI), typeof(Animator) };
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.GetValue(c) == null && Array.IndexOf(kinds, f.FieldType) >= 0)
            {
                var go = Child(f.Name, parent);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(RectTransform) ? go.transform : (object)go.AddComponent(f.FieldType));
            }
    }

    // Loading another scene: the objects of the one before are destroyed and its gestures forgotten.
    public static void CloseScene()
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (go.transform.parent == null) UnityEngine.Object.Destroy(go);
        SimpleGesture.Clear();
    }
}
