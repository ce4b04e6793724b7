// A plain stand-in for the Unity engine's main loop, 2D physics and scene loading, which these
// machines cannot run. Not Unity: the host drives it with Engine.Frame and Engine.AddScene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    const float Gravity = 9.81f, Eps = 1e-4f;
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    class Routine { public MonoBehaviour owner; public IEnumerator steps; public float until; public int frame; }

    internal static bool live;
    internal static string activeScene, pendingScene;
    static int frame;
    internal static readonly List<GameObject> objects = new();
    static readonly Dictionary<string, System.Action> scenes = new();
    static readonly List<Routine> routines = new();
    static readonly Dictionary<GameObject, float> doomed = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new();
    static List<GameObject> pressed = new();

    public static void AddScene(string name, System.Action build) => scenes[name] = build;

    /// <summary>Runs one frame of the given real seconds, scaled by Time.timeScale.</summary>
    public static void Frame(float seconds = 0.02f)
    {
        live = true;
        if (pendingScene != null) LoadScene();
        frame++;
        // Each frame counts a fixed seconds × timeScale here, where Unity measures the time the
        // frame really took.
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        Input.Poll();
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
        {
            b.started = true;
            Send(b, "Start");
        }
        // Physics runs once per frame on deltaTime here, where Unity steps 2D physics on its own
        // fixed timestep.
        Physics();
        Mouse();
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && b.started)) Send(b, "Update");
        foreach (Routine r in routines.ToList())
        {
            if (r.owner.gameObject.dead) routines.Remove(r);
            else if (r.frame < frame && Time.time >= r.until && r.owner.gameObject.activeSelf && !Step(r)) routines.Remove(r);
        }
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && b.started)) Send(b, "LateUpdate");
        foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList()) Kill(d.Key);
        live = false;
    }

    static void LoadScene()
    {
        foreach (GameObject o in objects.Where(o => !o.kept).ToList()) Kill(o);
        activeScene = pendingScene;
        scenes[activeScene]();
        pendingScene = null;
    }

    internal static IEnumerable<T> Live<T>() where T : Component =>
        objects.Where(o => o.activeSelf && !o.dead).SelectMany(o => o.components.OfType<T>()).ToList();

    static void Kill(GameObject o)
    {
        o.dead = true;
        o.components.ForEach(c => c.dead = true);
        objects.Remove(o);
        doomed.Remove(o);
    }

    internal static void Destroy(GameObject o, float t)
    {
        if (!doomed.TryGetValue(o, out float when) || Time.time + t < when) doomed[o] = Time.time + t;
    }

    internal static void Send(Component c, string message, object argument = null)
    {
        MethodInfo m = c.GetType().GetMethod(message, Members);
        if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
    }

    static void SendAll(GameObject o, string message, object argument = null)
    {
        if (o.activeSelf && !o.dead)
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
    }

    internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { layer = original.layer, tag = original.tag, activeSelf = original.activeSelf };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component c in original.components.Where(c => !(c is Transform)))
        {
            var twin = copy.Attach((Component)System.Activator.CreateInstance(c.GetType()));
            for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly))
                    f.SetValue(twin, f.GetValue(c));
        }
        // Here Awake reaches the copy even when the original is inactive, and copied fields keep
        // pointing at the original's parts. Unity skips Awake for an inactive copy and points
        // references within the copied object at the copy.
        copy.components.ForEach(c => Send(c, "Awake"));
        return copy;
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        var r = new Routine { owner = owner, steps = steps };
        if (Step(r)) routines.Add(r);
    }

    /// <summary>Runs a routine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
    static bool Step(Routine r)
    {
        if (!r.steps.MoveNext()) return false;
        r.frame = frame;
        r.until = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        return true;
    }

    static float[] Bounds(BoxCollider2D c)
    {
        Vector3 p = c.transform.position;
        return new[] { p.x - c.size.x / 2, p.y - c.size.y / 2, p.x + c.size.x / 2, p.y + c.size.y / 2 };
    }

    static bool Overlap(float[] a, float[] b, float margin) =>
        a[0] < b[2] + margin && b[0] < a[2] + margin && a[1] < b[3] + margin && b[1] < a[3] + margin;

    static void Physics()
    {
        List<BoxCollider2D> colliders = Live<BoxCollider2D>().Where(c => c.enabled).ToList();
        foreach (Rigidbody2D body in Live<Rigidbody2D>())
        {
            body.velocity.y -= Gravity * body.gravityScale * Time.deltaTime;
            BoxCollider2D own = body.GetComponent<BoxCollider2D>();
            if (Move(body.transform, own, colliders, 0, body.velocity.x * Time.deltaTime)) body.velocity.x = 0;
            if (Move(body.transform, own, colliders, 1, body.velocity.y * Time.deltaTime)) body.velocity.y = 0;
        }

        HashSet<(BoxCollider2D, BoxCollider2D)> now = new();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
                if (colliders[i].gameObject != colliders[j].gameObject && Overlap(Bounds(colliders[i]), Bounds(colliders[j]), Eps))
                    now.Add((colliders[i], colliders[j]));
        foreach (var (a, b) in now.Except(contacts).ToList())
        {
            if (a.isTrigger || b.isTrigger)
            {
                SendAll(a.gameObject, "OnTriggerEnter2D", b);
                SendAll(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }
        // Parting pairs get OnTriggerExit2D here even when both colliders are solid, where Unity
        // sends OnCollisionExit2D.
        foreach (var (a, b) in contacts.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)).ToList())
        {
            SendAll(a.gameObject, "OnTriggerExit2D", b);
            SendAll(b.gameObject, "OnTriggerExit2D", a);
        }
        contacts = now;
    }

    /// <summary>Moves along one axis (0 is x, 1 is y), stopping at the first solid collider met.</summary>
    static bool Move(Transform t, BoxCollider2D own, List<BoxCollider2D> colliders, int axis, float d)
    {
        bool stopped = false;
        if (own != null && own.enabled && !own.isTrigger)
            foreach (BoxCollider2D c in colliders.Where(c => c != own && !c.isTrigger))
            {
                float[] a = Bounds(own), b = Bounds(c);
                int o = 1 - axis;
                if (Overlap(a, b, -Eps) || a[o] >= b[o + 2] - Eps || b[o] >= a[o + 2] - Eps) continue;
                if (d > 0 && a[axis + 2] <= b[axis] + Eps && a[axis + 2] + d > b[axis]) { d = b[axis] - a[axis + 2]; stopped = true; }
                if (d < 0 && a[axis] >= b[axis + 2] - Eps && a[axis] + d < b[axis + 2]) { d = b[axis + 2] - a[axis]; stopped = true; }
            }
        if (axis == 0) t.position.x += d;
        else t.position.y += d;
        return stopped;
    }

    /// <summary>Pressing button 0 over colliders sends their objects OnMouseDown; the release, OnMouseUp.</summary>
    static void Mouse()
    {
        if (Input.down[0] && Camera.main != null)
        {
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Every collider under the point gets OnMouseDown here, where Unity sends it only to
            // the first one hit.
            pressed = Live<BoxCollider2D>().Where(c => c.enabled && Overlap(Bounds(c), new[] { p.x, p.y, p.x, p.y }, 0))
                .Select(c => c.gameObject).Distinct().ToList();
            pressed.ForEach(o => SendAll(o, "OnMouseDown"));
        }
        if (Input.up[0]) pressed.ForEach(o => SendAll(o, "OnMouseUp"));
    }
}
