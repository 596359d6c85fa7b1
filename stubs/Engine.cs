// Not Unity's API: the engine's own loop, which the host drives. It builds the scenes, wakes, starts
// and updates the scripts, breaks joints, steps coroutines on scaled time, and ends each frame with
// what Destroy and SceneManager.LoadScene asked for. Reset clears everything a new run starts without.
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
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal double at;
        }

        // The scene builders, by build index.
        public static Action[] Scenes;
        public static int activeScene;
        public static readonly SortedDictionary<string, object> Prefs = new SortedDictionary<string, object>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int? pendingLoad;
        internal static bool building;
        internal static double time, step;

        public static void Reset()
        {
            objects.Clear(); kept.Clear(); doomed.Clear(); routines.Clear();
            Prefs.Clear(); Axes.Clear(); Keys.Clear();
            pendingLoad = null;
            time = step = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            EventSystems.EventSystem.current = null;
            admob.Admob.instance = null;
            StartApp.StartAppWrapper.loaded = false;
            Heyzap.HZInterstitialAd.available = false;
            Advertisements.Advertisement.ready = false;
        }

        // Every object not kept by DontDestroyOnLoad goes; the new scene is built whole, then woken.
        public static void Load(int index)
        {
            pendingLoad = null;
            foreach (GameObject g in objects.Where(g => !kept.Contains(Root(g))).ToArray()) Kill(g);
            activeScene = index;
            building = true;
            Scenes[index]();
            building = false;
            Wake(objects.ToArray());
            Sweep();
        }

        public static GameObject Find(string name) { return objects.FirstOrDefault(g => g.name == name); }

        // One frame of `seconds` real time: joints, Start, Update, coroutines, then the frame's end.
        public static void Frame(double seconds)
        {
            step = seconds * Time.timeScale;
            time += step;
            foreach (Joint j in Live(typeof(Joint)).Cast<Joint>().Where(j => j.breakForce <= 0).ToArray())
            {
                j.gameObject.SendMessage("OnJointBreak", j.breakForce);
                Remove(j);
            }
            Behaviour[] running = Live(typeof(Behaviour)).Cast<Behaviour>().Where(b => b.enabled).ToArray();
            foreach (Behaviour b in running.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in running.Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)) Call(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (time >= r.at - 1e-9 && !Advance(r)) routines.Remove(r);
            }
            Sweep();
            if (pendingLoad != null) Load(pendingLoad.Value);
        }

        internal static IEnumerable<Object> Live(Type type)
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        // Awake once, on each script of an active object, after the scene is built whole.
        internal static void Wake(IEnumerable<GameObject> list)
        {
            if (building) return;
            foreach (GameObject g in list.ToArray())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                    if (!b.awoken && !g.destroyed && g.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
        }

        // Runs the coroutine to its next yield; false once it has ended.
        internal static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            r.at = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        // Finds the method by name, private or public; as in the engine, an exception is logged and the frame goes on.
        internal static void Call(Component c, string method, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static GameObject Root(GameObject g) { return g.transform.parent == null ? g : Root(g.transform.parent.gameObject); }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            kept.Remove(g);
        }

        static void Remove(Component c)
        {
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Sweep()
        {
            foreach (Object o in doomed.ToArray())
            {
                if (o is GameObject g)
                {
                    foreach (GameObject d in g.Tree().ToArray()) Kill(d);
                    g.transform.parent = null;
                }
                else Remove((Component)o);
            }
            doomed.Clear();
        }
    }
}
