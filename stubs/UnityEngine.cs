// A plain stand-in for the Unity engine: what the scripts call, box physics, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new();
    public static Vector2 up => new(0, 1);
    public Vector2 normalized => x == 0 && y == 0 ? zero : this * (1 / MathF.Sqrt(x * x + y * y));
    public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Vector3
{
    /// <summary>
    /// Only x and y exist, unlike Unity's Vector3, which also has z.
    /// </summary>
    public float x, y;
    public Vector3(float x, float y) { this.x = x; this.y = y; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y);
}

public struct Color
{
    public static Color red;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask m) => m.value;
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Debug
{
    // Draws in the editor, which is not here.
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent(Type type) : Attribute
{
    public Type type = type;
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}

public class GameObject
{
    public string name, tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public Transform transform { get; }
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new() { gameObject = this };
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // Adds what [RequireComponent] names first.
    public T AddComponent<T>() where T : Component, new()
    {
        foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Any(r.type.IsInstanceOfType))
            {
                components.Add((Component)Activator.CreateInstance(r.type));
            }
        }
        components.Add(new T());
        components.ForEach(c => c.gameObject = this);
        // Returns the first component of type T, so adding a second T gives back the earlier one,
        // where Unity returns the new one; no Awake or OnEnable is sent either, unlike Unity.
        return GetComponent<T>();
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    Vector3 local;
    Transform up;

    public Vector3 position
    {
        get => up == null ? local : up.position + local;
        set => local = up == null ? value : value - up.position;
    }

    // Setting it keeps the world position.
    public Transform parent
    {
        get => up;
        set { var p = position; up = value; position = p; }
    }

    public Transform Find(string name) => Engine.objects.Find(o => o.transform.up == this && o.name == name)?.transform;
}

public class MonoBehaviour : Component
{
    public bool enabled = true;
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public bool simulated = true;
    /// <summary>
    /// There is no mass and no force mode: velocity changes at once by force times dt, while Unity
    /// divides by mass and applies the force in the next physics step.
    /// </summary>
    public void AddForce(Vector2 force) => velocity = new(velocity.x + force.x * Engine.dt, velocity.y + force.y * Engine.dt);
}

public class Collider2D : Component
{
    public Vector2 size;
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D { }

public class CapsuleCollider2D : Collider2D { }

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public class Animator : Component
{
    Dictionary<string, int> values = new();
    public void SetInteger(string name, int value) => values[name] = value;
    public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
    public int GetInteger(string name) => values.GetValueOrDefault(name);
}

public class SpriteRenderer : Component
{
    public bool flipX;
}

public static class Physics2D
{
    // Steps from the start in hundredths.
    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
    {
        var hit = new RaycastHit2D();
        for (float i = 0; i <= 1 && !hit; i += 0.01f)
        {
            var p = new Vector2(start.x + (end.x - start.x) * i, start.y + (end.y - start.y) * i);
            hit.collider = Engine.Colliders().Find(c => (layerMask & 1 << c.gameObject.layer) != 0 && Engine.Overlap(p, Vector2.zero, c));
        }
        return hit;
    }
}

// The host's part: the loaded scene and the frame loop, in Unity's order.
public static class Engine
{
    public const float dt = 0.02f;
    public static List<GameObject> objects = new();
    public static Dictionary<string, Action> scenes = new();
    internal static string scene, next;
    static double time;
    static List<(IEnumerator e, double at)> routines = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    public static void Step()
    {
        Load();
        time += dt;
        foreach (var b in Scripts().Where(b => !b.started))
        {
            b.started = true;
            Send(b, "Start");
        }
        Scripts().ForEach(b => Send(b, "FixedUpdate"));
        Simulate();
        Scripts().ForEach(b => Send(b, "Update"));
        foreach (var r in routines.Where(r => r.at <= time + 1e-6).ToList())
        {
            routines.Remove(r);
            Run(r.e);
        }
        Load();
    }

    public static void Pause() => objects.ForEach(o => Tell(o, "OnApplicationPause", true));

    /// <summary>
    /// A routine is not tied to its script, so it keeps running after that object is deactivated,
    /// unlike Unity.
    /// </summary>
    internal static void Run(IEnumerator e)
    {
        if (e.MoveNext())
        {
            routines.Add((e, time + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    // On active objects, with no body or a simulated one.
    internal static List<Collider2D> Colliders() => objects.Where(o => o.activeSelf && o.GetComponent<Rigidbody2D>()?.simulated != false)
        .Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();

    /// <summary>
    /// Every collider, capsules included, is treated as an axis-aligned box with no rotation; edges
    /// that only touch do not count as overlapping.
    /// </summary>
    internal static bool Overlap(Vector2 a, Vector2 size, Collider2D c) => Mathf.Abs(a.x - c.transform.position.x) < (size.x + c.size.x) / 2
        && Mathf.Abs(a.y - c.transform.position.y) < (size.y + c.size.y) / 2;

    static void Load()
    {
        if (next != null)
        {
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            scene = next;
            next = null;
            scenes[scene]();
        }
    }

    static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

    static void Send(object b, string method, params object[] args) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

    static void Tell(GameObject o, string method, object arg) => o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, method, arg));

    // Moves the bodies, landing a falling solid on a solid with no body, then sends contacts.
    static void Simulate()
    {
        var cols = Colliders();
        foreach (var c in cols.Where(c => c.GetComponent<Rigidbody2D>() != null))
        {
            var rb = c.GetComponent<Rigidbody2D>();
            var p = c.transform.position;
            rb.velocity.y -= 9.81f * rb.gravityScale * dt;
            float h = c.size.y / 2, y = p.y + rb.velocity.y * dt;
            foreach (var g in cols.Where(g => !c.isTrigger && !g.isTrigger && g.GetComponent<Rigidbody2D>() == null))
            {
                float top = g.transform.position.y + g.size.y / 2;
                if (Overlap(new(p.x, top), c.size, g) && p.y - h >= top && y - h < top)
                {
                    y = top + h;
                    rb.velocity.y = 0;
                }
            }
            c.transform.position = new(p.x + rb.velocity.x * dt, y);
        }
        // Pairs are found among all active colliders, even two that have no Rigidbody2D, which
        // Unity would not report.
        var now = cols.SelectMany((a, i) => cols.Skip(i + 1).Where(b => Overlap(a.transform.position, a.size, b)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(contacts))
        {
            Touch(a, b, "Enter2D");
        }
        foreach (var (a, b) in contacts.Except(now))
        {
            Touch(a, b, "Exit2D");
        }
        contacts = now;
    }

    static void Touch(Collider2D a, Collider2D b, string what)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach (var (x, y) in new[] { (a, b), (b, a) })
        {
            Tell(x.gameObject, (trigger ? "OnTrigger" : "OnCollision") + what, trigger ? y : new Collision2D { gameObject = y.gameObject });
        }
    }
}
