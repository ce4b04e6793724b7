// A plain stand-in for the Unity engine, which these machines cannot run: only the types and
// members that the scripts in src/ call, doing what the scripts expect of them. Not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static float Distance(Vector2 a, Vector2 b) => (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        float d = Distance(current, target), k = maxDistanceDelta / d;
        return d <= maxDistanceDelta ? target : new Vector2(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k);
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public enum Space { World }

public static class Mathf
{
    public static float SmoothStep(float from, float to, float t)
    {
        t = System.Math.Clamp(t, 0f, 1f);
        t = -2f * t * t * t + 3f * t * t;
        return to * t + from * (1f - t);
    }
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class LayerMask
{
    static readonly Dictionary<string, int> layers = new() { ["Default"] = 0 };

    public static int NameToLayer(string layerName)
    {
        // A name not seen before gets the next free number here, where Unity returns -1 for a
        // layer that is not defined.
        if (!layers.TryGetValue(layerName, out int layer))
            layers[layerName] = layer = layers.Count;
        return layer;
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1;
    /// <summary>
    /// Time.time is hidden from scripts here, where Unity exposes it as a public read-only
    /// property.
    /// </summary>
    internal static float time;
}

/// <summary>Fed by the host: where the mouse is, and which buttons are held.</summary>
public static class Input
{
    /// <summary>
    /// The host sets mousePosition and mouseButtons here; in Unity, Input.mousePosition is
    /// read-only and the buttons come from the device.
    /// </summary>
    public static Vector3 mousePosition;
    public static readonly bool[] mouseButtons = new bool[3];
    internal static readonly bool[] down = new bool[3], up = new bool[3], last = new bool[3];

    public static bool GetMouseButton(int button) => mouseButtons[button];
    public static bool GetMouseButtonDown(int button) => down[button];

    internal static void Poll()
    {
        for (int i = 0; i < 3; i++)
        {
            down[i] = mouseButtons[i] && !last[i];
            up[i] = last[i] && !mouseButtons[i];
            last[i] = mouseButtons[i];
        }
    }
}

public class HideInInspector : System.Attribute { }

public class Object
{
    public string name;
    internal bool dead;

    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.dead;
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => Alive(o);
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
    public static void Destroy(GameObject obj, float t = 0) => Engine.Destroy(obj, t);
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    public static T[] FindObjectsOfType<T>() where T : Component => Engine.Live<T>().ToArray();
}

/// <summary>
/// Made inside a scene builder or a frame, it joins the scene. Made by the host outside them,
/// it is a prefab: kept out of the scene, it gets no messages, and Instantiate copies it.
/// </summary>
public class GameObject : Object
{
    public int layer;
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;
    public Transform transform { get; }
    internal readonly List<Component> components = new();
    internal bool inScene, kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = Attach(new Transform());
        if (inScene = Engine.live) Engine.objects.Add(this);
    }

    public bool CompareTag(string tag) => this.tag == tag;
    /// <summary>
    /// SetActive only flips the flag here, and no OnEnable or OnDisable is sent, as Unity would
    /// send.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = Attach(new T());
        // Awake goes out here even when the object is inactive, where Unity waits until the object
        // is activated.
        if (inScene) Engine.Send(component, "Awake");
        return component;
    }

    internal T Attach<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localPosition { get => position; set => position = value; }
    public void Translate(Vector3 translation, Space relativeTo) => position = position + translation;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    /// <summary>Runs the routine at once up to its first yield.</summary>
    public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
}

/// <summary>Sees a fixed screen of 800 by 600 pixels.</summary>
public class Camera : Behaviour
{
    const float Width = 800, Height = 600;
    public float orthographicSize = 5;

    public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unit = 2 * orthographicSize / Height;
        Vector3 c = transform.position;
        return new Vector3(c.x + (position.x - Width / 2) * unit, c.y + (position.y - Height / 2) * unit, c.z + position.z);
    }

    public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Width, position.y / Height, position.z);
}

public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

/// <summary>Keeps every trigger set, so a run can show them.</summary>
public class Animator : Behaviour
{
    public readonly List<string> triggers = new();
    public void SetTrigger(string name) => triggers.Add(name);
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying;
    /// <summary>
    /// isPlaying is a writable field here that Play sets and nothing clears, unlike Unity, where it
    /// is read-only and turns false when the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class AsyncOperation
{
    public bool isDone => Engine.pendingScene == null;
}
