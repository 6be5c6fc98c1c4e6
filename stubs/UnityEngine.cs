// Stand-in for the Unity engine: objects, components, the plain types that the game's scripts call,
// and the player loop that drives frames and delivers taps. It holds state only: no drawing, sound
// or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string objectName;

    public virtual string name { get => objectName; set => objectName = value; }

    // A destroyed object equals null, as in the engine.
    public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other == null ? !Alive(this) : ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();
    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    internal Object Clone() => (Object)MemberwiseClone();

    public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original);
    public static void Destroy(Object o) => Engine.Destroy(o);
    /// <summary>
    /// Marks even a child object as kept; Unity applies DontDestroyOnLoad only to root objects and
    /// warns otherwise.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

    public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
        Engine.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool kept, active = true;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        // Every object's transform is a RectTransform, where Unity gives objects a plain Transform
        // unless they are UI.
        transform = AddComponent<RectTransform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        active = value;
        Engine.Awaken(this);
    }

    /// <summary>
    /// RequireComponent is not read here, so a required component is not added as Unity would add
    /// it.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        Engine.Deserialize(component);
        components.Add(component);
        if (transform != null)
        {
            Engine.Awaken(this);
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// The object's own component is returned even when the object is inactive, where Unity's
    /// default returns only components on active objects.
    /// </summary>
    public T GetComponentInChildren<T>() where T : class =>
        GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf)
            .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Any unmatched tag gives null here, unlike Unity, which throws for a tag not defined in the
    /// project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    /// <summary>
    /// Stored per object: moving a parent does not move its children, unlike Unity's world
    /// position.
    /// </summary>
    public Vector3 position { get; set; }
    public Vector3 eulerAngles { get; set; }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }
}

public class RectTransform : Transform { }

public class MonoBehaviour : Component
{
    internal bool awoken, started;
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public static void print(object message) => Debug.Log(message);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => default;
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    /// <summary>
    /// Trailing zeros are dropped, so the player prints at (2, 1, 0), where Unity's ToString pads
    /// each part to a fixed number of decimals.
    /// </summary>
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static float value => (float)random.NextDouble();
}

public static class Time
{
    public static float timeScale { get; set; } = 1;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

public enum SystemLanguage
{
    Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Ukrainian, Unknown
}

public static class Application
{
    static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Platformer");

    public static string persistentDataPath
    {
        get { Directory.CreateDirectory(dataPath); return dataPath; }
        set => dataPath = value;
    }

    // Follows the current UI culture: "Russian (Russia)" gives Russian.
    public static SystemLanguage systemLanguage =>
        Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;

    // No browser here: the address is logged.
    public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
}

public static class RemoteSettings
{
    // No remote settings service here: the default given is the answer.
    public static bool GetBool(string key, bool defaultValue) => defaultValue;
}

public class AudioSource : MonoBehaviour
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public static class AudioListener { public static float volume { get; set; } = 1; }

public class ParticleSystem : MonoBehaviour
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
}

public class Rigidbody2D : MonoBehaviour
{
    public Vector2 velocity { get; set; }
    public float rotation { get; set; }
}

public class TextMesh : MonoBehaviour { public string text { get; set; } }

public class Sprite : Object { }

public class AnimationClip : Object { public float length; }

public class Animation : MonoBehaviour
{
    readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
    public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
    public AnimationClip GetClip(string name) => clips.TryGetValue(name, out AnimationClip clip) ? clip : null;
    public bool Play(string animation) => GetClip(animation) != null;
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public class MultilineAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Class)]
public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

public static class Engine
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
    internal static bool loading;

    public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null);

    // One frame: Start for new behaviours, then Update and LateUpdate, coroutines and tweens.
    public static void Frame(float seconds)
    {
        Time.unscaledDeltaTime = seconds;
        Time.deltaTime = seconds * Time.timeScale;
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        Behaviours().ForEach(b => Call(b, "Update"));
        Behaviours().ForEach(b => Call(b, "LateUpdate"));
        foreach (var c in coroutines.ToList())
        {
            // Any yielded value resumes the routine on the next frame; Unity would wait out a
            // WaitForSeconds or a nested coroutine.
            if (c.owner == null || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
            {
                coroutines.Remove(c);
            }
        }
        DOTween.Step(Time.deltaTime, seconds);
    }

    // A tap: pointer down, then pointer up, on the object's handlers.
    public static void Tap(GameObject target)
    {
        var data = new PointerEventData();
        target.components.OfType<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(data));
        target.components.OfType<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(data));
    }

    // Destroys every object, kept ones too, and sets time back, so that a new game can start.
    public static void Reset()
    {
        objects.ToList().ForEach(Destroy);
        coroutines.Clear();
        DOTween.Clear();
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    static List<MonoBehaviour> Behaviours() =>
        objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

    static void Call(MonoBehaviour b, string message)
    {
        if (b.destroyed || !b.gameObject.activeInHierarchy)
        {
            return;
        }
        for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo method = t.GetMethod(message, Fields, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
    }

    // Awake runs once, when the object is active (or first becomes active), and not while a
    // scene is still being built: its fields are set first, as the engine loads a scene.
    internal static void Awaken(GameObject g)
    {
        if (loading || !g.activeInHierarchy)
        {
            return;
        }
        foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
        {
            b.awoken = true;
            Call(b, "Awake");
        }
        g.transform.children.ToList().ForEach(t => Awaken(t.gameObject));
    }

    // What the engine's serializer does for a new component: its events exist.
    internal static void Deserialize(Component component)
    {
        // Only public event fields get an instance; Unity also fills private ones marked
        // SerializeField, which stay null here.
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(component) == null)
            {
                f.SetValue(component, Activator.CreateInstance(f.FieldType));
            }
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((owner, routine));
        }
    }

    // Copies the object with its children and components; references inside the copy point
    // at the copy's own parts.
    internal static T Instantiate<T>(T original) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
        bool wasLoading = loading;
        loading = true;
        GameObject copy = Copy(source, source.name + "(Clone)", map);
        foreach (Component c in map.Values.OfType<MonoBehaviour>())
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is UnityEventBase e)
                    {
                        f.SetValue(c, e.Copy(map));
                    }
                }
            }
        }
        loading = wasLoading;
        Awaken(copy);
        return (T)map[original];
    }

    static GameObject Copy(GameObject source, string name, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(name) { tag = source.tag, active = source.active };
        copy.transform.position = source.transform.position;
        copy.transform.eulerAngles = source.transform.eulerAngles;
        map[source] = copy;
        map[source.transform] = copy.transform;
        foreach (Component c in source.components.Skip(1))
        {
            // MemberwiseClone shares any list, array or plain class held in a field with the
            // original, whereas Unity's Instantiate gives the copy its own serialized copies.
            var clone = (Component)c.Clone();
            clone.gameObject = copy;
            if (clone is MonoBehaviour b)
            {
                b.awoken = b.started = false;
            }
            copy.components.Add(clone);
            map[c] = clone;
        }
        foreach (Transform child in source.transform.children)
        {
            Copy(child.gameObject, child.name, map).transform.SetParent(copy.transform);
        }
        return copy;
    }

    internal static void Destroy(Object o)
    {
        if (o.destroyed)
        {
            return;
        }
        // Takes effect at once, so the object equals null straight after the call, whereas Unity's
        // Destroy waits until the end of the current frame's update.
        o.destroyed = true;
        if (o is Component c)
        {
            c.gameObject.components.Remove(c);
            return;
        }
        var g = (GameObject)o;
        objects.Remove(g);
        g.components.ForEach(c => c.destroyed = true);
        g.transform.children.ToList().ForEach(t => Destroy(t.gameObject));
        g.transform.SetParent(null);
    }
}
