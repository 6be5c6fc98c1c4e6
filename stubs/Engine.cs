// Stand-in for the Unity engine's player loop: the host side that drives frames, loads scenes and
// delivers taps, as the engine does for the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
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
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        // Filled by the host: how each scene that the game names is built.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        // Destroys the active scene's objects but the kept ones, then builds the named scene and
        // wakes its objects once their fields are set.
        public static void LoadScene(string sceneName)
        {
            Action build = builders[sceneName];
            Engine.Roots.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            active = sceneName;
            Engine.loading = true;
            try
            {
                build();
            }
            finally
            {
                Engine.loading = false;
            }
            Engine.Roots.ToList().ForEach(Engine.Awaken);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in listeners)
            {
                copy.listeners.Add(d.Target is Object o && map.TryGetValue(o, out Object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(d => ((UnityAction)d)());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(d => ((UnityAction<T0>)d)(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class AxisEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IMoveHandler { void OnMove(AxisEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text { get; set; } }

    public class Image : MonoBehaviour { public Sprite sprite { get; set; } }

    public class ScrollRect : MonoBehaviour { public float verticalNormalizedPosition { get; set; } }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;
        public SliderEvent onValueChanged = new SliderEvent();

        // A new value tells the slider's listeners, as in the engine.
        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
