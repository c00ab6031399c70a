// Stand-in for the Unity engine and its UI module: only the members that the menu calls. PlayerPrefs
// are kept in memory, and a scene load is a span of game time, then Application.loadedLevel changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Takes a behaviour out of the player loop at once.
        public static void Destroy(Object obj) => MonoBehaviour.live.Remove(obj as MonoBehaviour);
    }

    public class MonoBehaviour : Object
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal static double time;
        readonly List<(string name, double at, float repeat)> invokes = new List<(string, double, float)>();
        readonly List<IEnumerator> routines = new List<IEnumerator>();
        bool started;

        public MonoBehaviour() => live.Add(this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add((methodName, MonoBehaviour.time + time, repeatRate));

        // As in Unity, the routine runs up to its first yield at once, then a step each frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(routine);
            }
        }

        // Plays one frame of deltaTime seconds of game time for the live behaviours, as Unity's player
        // loop does: Start before a behaviour's first frame, then Update, then the invokes that are
        // due, then one step of each running coroutine.
        public static void PlayFrame(float deltaTime)
        {
            time += deltaTime;
            Application.FinishLoad();
            foreach (MonoBehaviour behaviour in live.ToArray())
            {
                behaviour.Step();
            }
        }

        void Step()
        {
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.at <= time)
                {
                    invokes.Remove(invoke);
                    if (invoke.repeat > 0)
                    {
                        invokes.Add((invoke.name, invoke.at + invoke.repeat, invoke.repeat));
                    }
                    Call(invoke.name);
                }
            }
            foreach (IEnumerator routine in routines.ToArray())
            {
                if (!routine.MoveNext())
                {
                    routines.Remove(routine);
                }
            }
        }

        void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;
    }

    public class AudioClip
    {
    }

    public class AudioSource
    {
        // The clips that PlayOneShot played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class AsyncOperation
    {
        internal int level;
        internal double doneAt;

        public bool isDone => MonoBehaviour.time >= doneAt;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        // Game time that a scene load takes.
        const double LoadSeconds = 3;
        static AsyncOperation loading;

        // Settable, as the device's stand-in.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The address that OpenURL was last asked to open.
        public static string openedURL;

        public static int loadedLevel { get; private set; }

        public static AsyncOperation LoadLevelAsync(int index) =>
            loading = new AsyncOperation { level = index, doneAt = MonoBehaviour.time + LoadSeconds };

        public static void OpenURL(string url) => openedURL = url;

        internal static void FinishLoad()
        {
            if (loading != null && loading.isDone)
            {
                loadedLevel = loading.level;
                loading = null;
            }
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => ints[key] = value;

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Image
    {
        public float fillAmount { get; set; }
    }
}
