// Stand-ins for the outside libraries that the game's scripts name: the DOTween tween engine, the
// SuperTilemapEditor tilemap, and Unity's ads and analytics services, which are not here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuart }

    public enum RotateMode { Fast, LocalAxisAdd }

    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration;
        /// <summary>
        /// A new tween starts as Linear, the enum's first value, whereas DOTween's default ease is
        /// OutQuad, so a tween without SetEase moves evenly here.
        /// </summary>
        internal Ease ease;
        internal Action begin;
        internal Action<float> apply;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        internal float Eval(float t) => ease == Ease.OutQuart ? 1 - (float)Math.Pow(1 - t, 4) : t;
    }

    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        internal bool independentUpdate;
        int index;
        float elapsed;

        public Sequence Append(Tween t)
        {
            steps.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tween { duration = interval });
        public Sequence AppendCallback(TweenCallback callback) => Append(new Tween { begin = () => callback() });

        public Sequence SetUpdate(bool isIndependentUpdate)
        {
            independentUpdate = isIndependentUpdate;
            return this;
        }

        // Runs the steps in order; false once the last has ended.
        internal bool Advance(float seconds)
        {
            elapsed += seconds;
            for (; index < steps.Count; index++)
            {
                Tween step = steps[index];
                if (step.begin != null)
                {
                    step.begin();
                    step.begin = null;
                }
                float t = step.duration > 0 ? Math.Min(1, elapsed / step.duration) : 1;
                step.apply?.Invoke(step.Eval(t));
                if (t < 1)
                {
                    return true;
                }
                elapsed -= step.duration;
            }
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Sequence> running = new List<Sequence>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            running.Add(sequence);
            return sequence;
        }

        internal static void Step(float scaled, float unscaled)
        {
            foreach (Sequence s in running.ToList().Where(s => !s.Advance(s.independentUpdate ? unscaled : scaled)))
            {
                running.Remove(s);
            }
        }

        internal static void Clear() => running.Clear();
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Blends Euler angles in a straight line from their value when the step begins; with Fast
        /// it does not take the shorter way round as DOTween does, so a turn from 350 to 10 degrees
        /// goes back through 340 degrees.
        /// </summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero;
            var tween = new Tween { duration = duration, begin = () => from = target.eulerAngles };
            tween.apply = e => target.eulerAngles = from + (mode == RotateMode.LocalAxisAdd ? endValue : endValue - from) * e;
            return tween;
        }
    }
}

namespace CreativeSpore.SuperTilemapEditor
{
    public struct TileData
    {
        public int brushId;

        // Packs the brush id into the tile's data.
        public uint BuildData() => (uint)brushId << 16;
    }

    // Keeps the tiles set on it; UpdateMesh draws nothing.
    public class Tilemap : MonoBehaviour
    {
        readonly Dictionary<(int x, int y), uint> tiles = new Dictionary<(int, int), uint>();

        public int MinGridX => tiles.Keys.Select(k => k.x).DefaultIfEmpty().Min();
        public int MinGridY => tiles.Keys.Select(k => k.y).DefaultIfEmpty().Min();
        public int MaxGridX => tiles.Keys.Select(k => k.x).DefaultIfEmpty().Max();
        public int MaxGridY => tiles.Keys.Select(k => k.y).DefaultIfEmpty().Max();

        public void ClearMap() => tiles.Clear();
        public void SetTileData(int gridX, int gridY, uint tileData) => tiles[(gridX, gridY)] = tileData;
        public uint GetTileData(int gridX, int gridY) => tiles.TryGetValue((gridX, gridY), out uint data) ? data : uint.MaxValue;

        public void UpdateMesh() { }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    // No ad network here: no ad is ever ready unless a test's own call makes one ready and chooses
    // what showing it reports.
    public static class Advertisement
    {
        static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();

        public static void MakeReadyForTest(string placementId, ShowResult result) => ready[placementId] = result;
        public static bool IsReady(string placementId) => ready.ContainsKey(placementId);

        public static void Show(string placementId, ShowOptions options) =>
            options.resultCallback?.Invoke(ready.Remove(placementId, out ShowResult result) ? result : ShowResult.Failed);
    }
}

namespace UnityEngine.Analytics
{
    // No analytics service here: each event is logged and kept.
    public static class Analytics
    {
        public static readonly List<string> sent = new List<string>();

        /// <summary>
        /// Returns nothing and drops eventData, where Unity Analytics' CustomEvent returns an
        /// AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("Analytics " + customEventName);
            sent.Add(customEventName);
        }
    }
}
