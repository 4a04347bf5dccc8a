// A plain stand-in for the Unity engine, so that the game's scripts build and run outside Unity;
// nothing is drawn or played. It holds the members the scripts call and what a host needs to drive
// them: a frame runner (Engine), input that lasts one frame and boxes on the screen that taps hit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public enum TouchPhase { Ended }

    public struct Vector2(float x, float y) { public float x = x, y = y; }

    public struct Vector3(float x, float y)
    {
        public float x = x, y = y;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Touch { public Vector2 position; public TouchPhase phase; }

    public struct Ray { public Vector3 origin; }

    public struct RaycastHit { public Transform transform; }

    public class Transform { public GameObject gameObject; }

    // An object of the scene, with a parent and a box on the screen; a box of no size is never hit.
    public class GameObject
    {
        public string name;
        public readonly GameObject parent;
        public readonly float x, y, width, height;
        private bool active = true;

        public GameObject(string name, GameObject parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
        {
            (this.name, this.parent, this.x, this.y, this.width, this.height) = (name, parent, x, y, width, height);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public Transform transform => new Transform { gameObject = this };

        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        internal int depth => parent == null ? 0 : parent.depth + 1;

        internal bool Holds(Vector3 point) =>
            point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    // A script. Creating one adds it to the frame runner.
    public class MonoBehaviour
    {
        public MonoBehaviour() => Engine.scripts.Add(this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));

        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    // The frame runner: the part of the engine that a host drives.
    public static class Engine
    {
        // A power of two, so that game time adds up exactly.
        private const double Step = 1.0 / 32;
        public static double time;
        public static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> scripts = new();
        internal static readonly List<(double at, MonoBehaviour script, string method)> invokes = new();
        private static readonly HashSet<MonoBehaviour> started = new();

        // Runs one frame: Start on new scripts, Update on all, then the Invoke'd methods that are due.
        public static void Frame()
        {
            foreach (var script in scripts.ToArray())
                if (started.Add(script))
                    Call(script, "Start");
            foreach (var script in scripts.ToArray())
                Call(script, "Update");
            foreach (var call in invokes.Where(call => call.at <= time).ToArray())
            {
                invokes.Remove(call);
                Call(call.script, call.method);
            }
            Input.Clear();
            time += Step;
        }

        // Runs frames with no input until the given game time has passed.
        public static void Wait(double seconds)
        {
            var end = time + seconds;
            while (time < end)
                Frame();
        }

        // Empties the scene and the engine's state, for a new scene.
        public static void Reset()
        {
            objects.Clear();
            scripts.Clear();
            invokes.Clear();
            started.Clear();
            time = 0;
            Input.Clear();
            Application.hasQuit = false;
            Application.openedURL = null;
            AudioListener.volume = 1;
        }

        private static void Call(MonoBehaviour script, string method) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
    }

    // Input of the current frame; what the host gives is gone after the next frame.
    public static class Input
    {
        private static KeyCode? keyDown;
        private static bool mouseUp;

        public static Touch[] touches = [];

        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        public static void PressKey(KeyCode key) => keyDown = key;

        public static void EndTouch(Vector2 position) =>
            touches = [new Touch { position = position, phase = TouchPhase.Ended }];

        public static void ReleaseMouse(Vector3 position)
        {
            mouseUp = true;
            mousePosition = position;
        }

        internal static void Clear()
        {
            keyDown = null;
            mouseUp = false;
            touches = [];
        }
    }

    public class Camera
    {
        public static Camera main = new();

        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
    }

    public static class Physics
    {
        // Hits the object whose box holds the point and that is shown with all its parents; a child
        // lies over its parent.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var best = -1;
            foreach (var obj in Engine.objects)
                if (obj.activeInHierarchy && obj.Holds(ray.origin) && obj.depth > best)
                {
                    best = obj.depth;
                    hitInfo.transform = obj.transform;
                }
            return best >= 0;
        }
    }

    // Quit ends the host's run; OpenURL records the URL for the host to print, as no store is here.
    public static class Application
    {
        public static bool hasQuit;
        public static string openedURL;

        public static void Quit() => hasQuit = true;

        public static void OpenURL(string url) => openedURL = url;
    }

    // Stored values, kept as key=value lines in a text file so that they last from one run to the next.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static int GetInt(string key) => Load().TryGetValue(key, out var value) ? int.Parse(value) : 0;

        public static void SetInt(string key, int value)
        {
            var all = Load();
            all[key] = value.ToString();
            File.WriteAllLines(path, all.Select(pair => pair.Key + "=" + pair.Value));
        }

        private static Dictionary<string, string> Load() =>
            File.Exists(path)
                ? File.ReadLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                : new();
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Random
    {
        // A whole number from min up to, but not including, max.
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }
}
