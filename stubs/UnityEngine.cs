// Stand-in for the Unity engine: what the scripts and the example call, and Engine, the host's
// frame loop. No physics: the host sends the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    internal virtual void Kill() => destroyed = true;
    public static void Destroy(Object obj) => obj.Kill();
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value)
    {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        if (enabling)
        {
            SendMessage("OnEnable");
        }
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        component.Call("Awake");
        if (activeSelf)
        {
            component.Call("OnEnable");
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName, params object[] value) => components.ToList().ForEach(c => c.Call(methodName, value));

    internal override void Kill()
    {
        Engine.Live<Transform>(false).Where(t => t.parent == transform).ToList().ForEach(t => t.gameObject.Kill());
        components.ForEach(c => c.Kill());
        base.Kill();
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Calls a message such as Start by name, private methods included.
    internal void Call(string methodName, params object[] args) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume((this, routine, 0));
}

// The pose is kept in world space: a child does not follow its parent.
public class Transform : Component
{
    public Transform parent;
    public Vector3 position;
    public Quaternion rotation = Quaternion.Identity;

    public Transform GetChild(int index) => Engine.Live<Transform>(false).Where(t => t.parent == this).ElementAt(index);

    // Turns +Z toward the target, +Y up.
    public void LookAt(Transform target) =>
        rotation = Quaternion.CreateFromRotationMatrix(Matrix4x4.CreateWorld(Vector3.Zero, position - target.position, Vector3.UnitY));
}

public class Collider : Component
{
}

public class Collision
{
    public GameObject gameObject;
}

public class AudioSource : Component
{
    public bool isPlaying { get; private set; } = true;
    public void Stop() => isPlaying = false;
}

public class AsyncOperation
{
    readonly int startFrame = Engine.frameCount;

    // Rises to 0.9, holds it for one frame, then the load is done.
    public float progress => Math.Min(0.3f * (Engine.frameCount - startFrame), 0.9f);
    public bool isDone => Engine.frameCount - startFrame > 3;
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForEndOfFrame
{
}

public class SerializeField : Attribute
{
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new();

    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;
    public static int GetInt(string key) => values.TryGetValue(key, out object value) ? (int)value : 0;
    public static void SetString(string key, string value) => values[key] = value;
    public static void SetInt(string key, int value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public static class Input
{
    static string down, next;

    public static bool GetButtonDown(string buttonName) => down == buttonName;

    // Host's part: the button is down during the next frame only.
    public static void PressButton(string buttonName) => next = buttonName;

    internal static void NextFrame() => (down, next) = (next, null);
}

// Host's part: the player loop, one frame a call, on a clock that moves by a fixed step.
public static class Engine
{
    const float Step = 0.25f;
    internal static int frameCount;
    internal static readonly List<GameObject> objects = new();
    static readonly List<(MonoBehaviour owner, IEnumerator steps, int frame)> routines = new();

    public static void Frame()
    {
        frameCount++;
        Input.NextFrame();
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started))
        {
            behaviour.Call("Update");
        }
        routines.Where(r => r.frame <= frameCount && !r.owner.destroyed).ToList().ForEach(Resume);
    }

    public static void Clear()
    {
        objects.Clear();
        routines.Clear();
    }

    // Read lazily, so that what is destroyed on the way is passed over.
    internal static IEnumerable<T> Live<T>(bool active = true) =>
        objects.ToList().Where(o => !o.destroyed && (o.activeSelf || !active)).SelectMany(o => o.components.OfType<T>().ToList());

    // Runs a coroutine to its next yield, due again in a frame.
    internal static void Resume((MonoBehaviour owner, IEnumerator steps, int frame) routine)
    {
        routines.Remove(routine);
        if (routine.steps.MoveNext())
        {
            object wait = routine.steps.Current;
            int frames = wait is WaitForSeconds seconds ? (int)MathF.Ceiling(seconds.seconds / Step) : wait is WaitForEndOfFrame ? 0 : 1;
            routines.Add((routine.owner, routine.steps, frameCount + frames));
        }
    }
}
