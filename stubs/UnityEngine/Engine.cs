// A plain stand-in for the Unity engine, which can't be had on these machines: the frame that the
// engine runs, its clock, input, logging, saved settings and scene loading. The host (the example
// or a test) registers the scenes, feeds the input and steps the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly string[] layers = new string[32];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static float axis;
        public static bool click;
        public static bool quit;
        public static string scene;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object, double)> destroys = new List<(Object, double)>();
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static double time;
        internal static string sceneToLoad;
        static int frame;

        // Puts back the engine's state for a new run: the clock, time scale, input, settings and the
        // layers that physics ignores.
        public static void Reset()
        {
            time = 0;
            Time.timeScale = 1f;
            axis = 0f;
            quit = false;
            prefs.Clear();
            Physics2D.ignored.Clear();
        }

        // One frame of dt seconds: Start, FixedUpdate, physics, Update, coroutines, destroys and
        // a scene load asked for in the frame.
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            StartNew();
            Each("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Each("Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.active)
                {
                    routines.Remove(r);
                }
                else if (r.frame < frame && time >= r.until)
                {
                    Resume(r);
                }
            }
            foreach ((Object obj, double due) in destroys.Where(d => d.Item2 <= time).ToList())
            {
                destroys.Remove((obj, due));
                DestroyNow(obj);
            }
            keys.Clear();
            click = false;
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        // Every object goes, then the scene's host builds the scene of that name.
        public static void Load(string name)
        {
            foreach (GameObject o in objects.ToList())
            {
                DestroyNow(o);
            }
            routines.Clear();
            destroys.Clear();
            Physics2D.touching.Clear();
            sceneToLoad = null;
            scene = name;
            scenes[name]();
            StartNew();
        }

        // Start comes once, before a script's first frame; a new scene's scripts get it as it
        // loads, so the scene is ready when it is first shown.
        static void StartNew()
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        public static List<T> Live<T>()
        {
            return objects.Where(o => o.active && !o.destroyed).SelectMany(o => o.components).OfType<T>().ToList();
        }

        // Calls a message by name on every script of the object, private ones too.
        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, args);
            }
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length && !b.destroyed && b.gameObject.active)
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                Send(b, message);
            }
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (r.body.MoveNext())
            {
                r.frame = frame;
                r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
                routines.Add(r);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                objects.Remove(o);
                foreach (Component c in o.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                foreach (GameObject child in objects.Where(x => ReferenceEquals(x.transform.parent, o.transform)).ToList())
                {
                    DestroyNow(child);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public enum KeyCode
    {
        W,
        R,
        LeftShift,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }

        // Only the Horizontal axis is read by the scripts.
        public static float GetAxis(string axisName)
        {
            return Engine.axis;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.click;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue)
        {
            return Engine.prefs.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Engine.prefs[key] = value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
