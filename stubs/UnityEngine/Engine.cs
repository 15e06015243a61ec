// Stand-in for the Unity engine's player loop, scene loading and saved settings, and the host's
// driver: scenes registered by name in build order, each with the code that fills it, and the step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        public static double time;
        internal static readonly List<GameObject> objects = new();
        internal static readonly HashSet<GameObject> kept = new();
        internal static readonly List<(string name, Action fill)> scenes = new();
        internal static int loaded = -1;
        internal static int? pending;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> coroutines = new();
        static HashSet<(Collider, Collider)> touching = new();

        public static void AddScene(string name, Action fill) => scenes.Add((name, fill));

        // One step: trigger messages, Awake and Start of newly active behaviours, Update, LateUpdate,
        // coroutines, then a pending scene load.
        public static void Step()
        {
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            Triggers();
            Behaviour[] fresh;
            while ((fresh = Live().Where(b => !b.started).ToArray()).Length > 0)
            {
                Array.ForEach(fresh, b => b.started = true);
                Array.ForEach(fresh, b => Call(b, "Awake"));
                Array.ForEach(fresh, b => Call(b, "Start"));
            }
            Live().ToList().ForEach(b => Call(b, "Update"));
            Live().ToList().ForEach(b => Call(b, "LateUpdate"));
            foreach (var c in coroutines.ToArray())
            {
                if (!Alive(c.owner) || time + 0.001 >= c.wake)
                {
                    coroutines.Remove(c);
                    Advance(c.owner, c.routine);
                }
            }
            if (pending != null)
            {
                Load(pending.Value);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
            {
                Step();
            }
        }

        // For tests: no objects, scenes, saved settings or Mad Level state are left.
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            scenes.Clear();
            coroutines.Clear();
            touching.Clear();
            kept.Clear();
            PlayerPrefs.values.Clear();
            MadLevelManager.MadLevel.levels.Clear();
            MadLevelManager.MadLevelProfile.completed.Clear();
            MadLevelManager.MadLevel.currentLevelName = MadLevelManager.MadLevel.arguments = null;
            (loaded, pending, time, Time.timeScale) = (-1, null, 0, 1);
        }

        static void Load(int index)
        {
            pending = null;
            objects.Where(o => !kept.Contains(o)).ToList().ForEach(Object.Destroy);
            loaded = index;
            Console.WriteLine("[scene] " + scenes[index].name);
            scenes[index].fill();
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<Behaviour> Live() => objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<Behaviour>().Where(Alive);

        internal static MethodInfo Method(Type type, string name) => type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        // Sends a message to a behaviour that has started and is still alive.
        static void Call(Behaviour b, string message, params object[] args)
        {
            if (b.started && Alive(b))
            {
                Method(b.GetType(), message)?.Invoke(b, args);
            }
        }

        // Runs a coroutine to its next yield; one whose object has gone or is inactive stops.
        internal static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            if (Alive(owner) && routine.MoveNext())
            {
                coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        // Colliders are spheres; each overlapping pair tells both sides Enter once, Stay every step,
        // and Exit once when they part.
        static void Triggers()
        {
            Collider[] live = Live().OfType<Collider>().Where(c => c.started).ToArray();
            HashSet<(Collider, Collider)> now = live.SelectMany((a, i) => live.Skip(i + 1)
                .Where(b => Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius).Select(b => (a, b))).ToHashSet();
            foreach (var pair in now)
            {
                if (!touching.Contains(pair))
                {
                    Tell(pair, "OnTriggerEnter");
                }
                Tell(pair, "OnTriggerStay");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)))
            {
                Tell(pair, "OnTriggerExit");
            }
            touching = now;
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { pair, (pair.b, pair.a) })
            {
                self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, other));
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loaded;

        // Scene loads take effect at the end of the step.
        public static void LoadLevel(string name) => Engine.pending = Engine.scenes.FindIndex(s => s.name == name);
        public static void LoadLevel(int index) => Engine.pending = index;
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
        public static void Quit() => Console.WriteLine("[quit]");
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
