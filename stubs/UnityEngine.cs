// Stand-in for the Unity engine's core (UnityEngine): objects, components, transforms, maths, time,
// saved values and input, with only the members the game's scripts call. No rendering, sound or
// real physics; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { if (obj != null) Engine.doomed.Add(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.kept.Add(target is Component c ? c.gameObject : (GameObject)target); }
        public static T FindObjectOfType<T>() where T : Object { return (T)Engine.Live(typeof(T)).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.Live(type).ToArray(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject from = original as GameObject ?? ((Component)original).gameObject;
            // This copies only the object's own components, as shallow copies, into a new active
            // root object. Unity also copies child objects and keeps the original's active state.
            GameObject copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.awoken = k.started = false;
                copy.components.Add(k);
            }
            Engine.Wake(copy.Tree());
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        // A first activation wakes what it brings into the scene.
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(Tree());
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(new[] { this });
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Self first, then children, active objects only.
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && !g.destroyed);
        }

        // Calls the method of that name on each script of this object that has one.
        public void SendMessage(string methodName, object value)
        {
            // When no script has the method, nothing happens here, unlike Unity's default, which
            // logs an error.
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(m, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once; the rest runs on scaled time.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            if (Engine.Advance(r)) Engine.routines.Add(r);
        }
    }

    // World position and rotation; moving a transform carries its children along.
    public class Transform : Component
    {
        Vector3 place;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, so changing it turns neither the children nor their positions, unlike
        /// Unity, where rotating a parent carries its children.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return place; }
            set
            {
                foreach (Transform c in children) c.position = c.position + (value - place);
                place = value;
            }
        }

        public Transform parent
        {
            get { return up; }
            set
            {
                if (up != null) up.children.Remove(this);
                up = value;
                if (up != null) up.children.Add(this);
            }
        }

        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            rotation = Quaternion.Euler(new Vector3((float)(-Math.Atan2(d.y, flat) * Quaternion.Deg), (float)(Math.Atan2(d.x, d.z) * Quaternion.Deg), 0));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        internal const double Deg = 180 / Math.PI;
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            double half = degrees / Deg / 2;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(Vector3 e) { return Axis(Vector3.up, e.y) * Axis(Vector3.right, e.x) * Axis(Vector3.forward, e.z); }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(p.x, p.y, p.z);
        }

        static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static float Angle(Quaternion a, Quaternion b) { return (float)(2 * Math.Acos(Math.Min(1, Math.Abs(Dot(a, b)))) * Deg); }

        // Turns from toward to by at most maxDegreesDelta, along the shorter arc.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle <= maxDegreesDelta) return to;
            double t = maxDegreesDelta / angle, half = angle / Deg / 2;
            double a = Math.Sin((1 - t) * half) / Math.Sin(half), b = Math.Sin(t * half) / Math.Sin(half) * (Dot(from, to) < 0 ? -1 : 1);
            return new Quaternion((float)(a * from.x + b * to.x), (float)(a * from.y + b * to.y), (float)(a * from.z + b * to.z), (float)(a * from.w + b * to.w));
        }

        public Vector3 eulerAngles
        {
            get
            {
                double ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        static float Wrap(double radians) { return (float)((radians * Deg + 360) % 360); }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        // max is excluded.
        public static int Range(int min, int max) { return source.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return (float)Engine.step; } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Values live only in memory for the run, unlike Unity, which keeps them across launches.
    /// </summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key) { return Engine.Prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return Engine.Prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { Engine.Prefs[key] = value; }
        public static void SetString(string key, string value) { Engine.Prefs[key] = value; }
    }

    public enum KeyCode { LeftArrow, RightArrow }

    public static class Input
    {
        public static float GetAxis(string axisName) { return Engine.Axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static bool GetKey(KeyCode key) { return Engine.Keys.Contains(key); }
    }

    public static class Application
    {
        /// <summary>
        /// This only prints the address; nothing opens.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("opens " + url); }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    // No sound device here: playing a clip does nothing.
    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class Camera : Behaviour { }
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class Collision { }
    public class MeshFilter : Component { }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool isKinematic;
    }

    // Breaks in the next physics step once breakForce is 0 (Engine.Frame).
    public class Joint : Component
    {
        public float breakForce = float.PositiveInfinity;
    }

    public class CharacterJoint : Joint { }
    public class HingeJoint : Joint { }

    // Moves straight toward destination at speed units a second.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool autoBraking = true;
        public Vector3 destination;
        /// <summary>
        /// This is always false, since no path is computed; in Unity it is true while a path is
        /// being worked out.
        /// </summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return Vector3.Distance(transform.position, destination); } }

        void Update()
        {
            Vector3 left = destination - transform.position;
            float stepLength = speed * Time.deltaTime;
            transform.position = left.magnitude <= stepLength ? destination : transform.position + left * (stepLength / left.magnitude);
        }
    }
}
