// Stand-in for the Unity engine: only what src/ and example/ call, with a small player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public enum KeyCode
{
    S, R, P
}

public static class Input
{
    internal static KeyCode[] keys = { };

    /// <summary>
    /// True only for keys passed to the current RunFrame call, while Unity reports real key
    /// presses.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keys, key) >= 0;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -1 * b;
    public static Vector3 operator *(float d, Vector3 a) => new(d * a.x, d * a.y, d * a.z);
    public static Vector3 operator *(Vector3 a, float d) => d * a;

    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    // a * b applies b first.
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new(p.x, p.y, p.z);
    }

    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float half = angle * MathF.PI / 360;
        Vector3 v = MathF.Sin(half) / Vector3.Distance(axis, default) * axis;
        return new(v.x, v.y, v.z, MathF.Cos(half));
    }
}

public class Transform
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = new(0, 0, 0, 1);
    public Vector3 localScale = new(1, 1, 1);

    /// <summary>
    /// Parent scale is left out here, unlike Unity, whose world position includes the parents'
    /// scale.
    /// </summary>
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 up => rotation * new Vector3(0, 1, 0);
}

public class GameObject
{
    public readonly Transform transform = new();
    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// Only sets the flag: RunFrame still calls Update on this object's behaviours, while Unity
    /// stops updating behaviours of an inactive object.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        if (component is MonoBehaviour behaviour) PlayerLoop.behaviours.Add(behaviour);
        return component;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Camera : Component
{
}

public class MonoBehaviour : Component
{
    public static void print(object message) => Debug.Log(message);

    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The engine's own part.
public static class PlayerLoop
{
    internal static List<MonoBehaviour> behaviours = new();
    static List<(IEnumerator routine, float at)> routines = new();
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    static int started;
    static float time;

    // Start on new behaviours, Update on all, then the coroutines whose wait has run out.
    public static void RunFrame(float seconds, params KeyCode[] keys)
    {
        time += seconds;
        Input.keys = keys;
        for (; started < behaviours.Count; started++) Call(behaviours[started], "Start");
        behaviours.ForEach(behaviour => Call(behaviour, "Update"));
        foreach (var routine in routines.FindAll(routine => routine.at <= time))
        {
            routines.Remove(routine);
            Resume(routine.routine);
        }
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    // The inspector's part.
    public static void Set(MonoBehaviour behaviour, string field, object value) =>
        behaviour.GetType().GetField(field, Private).SetValue(behaviour, value);

    /// <summary>
    /// Finds only non-public methods and throws when one is missing, while Unity also calls public
    /// Start and Update and skips behaviours that lack them.
    /// </summary>
    static void Call(MonoBehaviour behaviour, string method) =>
        behaviour.GetType().GetMethod(method, Private).Invoke(behaviour, null);
}
