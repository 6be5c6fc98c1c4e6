// Stand-in for the Unity engine's scenes, events, pointer events and UI components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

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
            // The scene is replaced at once, inside this call, whereas Unity's LoadScene finishes
            // in the next frame; a name with no builder throws KeyNotFoundException here before
            // anything is destroyed, where Unity logs an error.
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
                // Any float is kept, so slide X 5 stores 5, whereas Unity's Slider clamps value to
                // its range, 0 to 1 by default.
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
