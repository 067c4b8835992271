// Stand-in for the Unity engine (UnityEngine.dll), which can't be had here: the objects, components,
// messages, coroutines and frame loop that the game's scripts and the example call, doing what
// Unity does with them, and nothing more. Host is not Unity API: it is the example's and the
// tests' handle on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // This stub can clone only a GameObject: a component passed in fails the cast. Unity
            // clones the component's whole object and returns the copy's matching component.
            return (T)(Object)Host.Clone((GameObject)(Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored in this stub, whereas Unity gives the copy that
            // rotation.
            T copy = Instantiate(original);
            ((GameObject)(Object)copy).transform.position = position;
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame, or of the first frame after the delay.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if ((object)obj != null)
                Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.timeSinceLevelLoad + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t)
                            found.Add(t);
            return found.ToArray();
        }
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;

        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Of the component types given, this stub uses only RectTransform, whereas Unity adds
            // each listed type as a component.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !prefab && !destroyed && (transform.up == null || transform.up.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Host.Enable(this);
            // Deactivation here only stops coroutines. Unity also calls OnDisable on the scripts
            // of each object it deactivates.
            if (was && !activeInHierarchy)
                Host.StopRoutines();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.go = this;
            components.Add(c);
            if (activeInHierarchy)
                Host.Enable(c);
            return c;
        }

        /// <summary>
        /// Calls the named method, public or private, on each MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && Host.Find(c.GetType(), methodName) != null)
                {
                    received = true;
                    Host.Call(c, methodName, value);
                }
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy && go.name == name)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public void StartCoroutine(string methodName, object value = null)
        {
            // This stub returns nothing, whereas Unity returns a Coroutine. There is no
            // StopCoroutine, so a coroutine ends only when it finishes or its object leaves play.
            Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, value));
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Routine { owner = this, method = methodName, at = Time.timeSinceLevelLoad + time, frame = Host.frame });
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Translation only: a child's world position is its parent's plus its local position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform up;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return up == null ? localPosition : up.position + localPosition; }
            set { localPosition = up == null ? value : value - up.position; }
        }

        /// <summary>
        /// Keeps the world position when set.
        /// </summary>
        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 world = position;
                if (up != null)
                    up.children.Remove(this);
                up = value;
                if (value != null)
                    value.children.Add(this);
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// A UI object's Transform with a size; its position and size are in screen pixels.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // This stub sets sizeDelta directly and ignores anchors. In Unity, sizeDelta equals
            // the size only when the anchors meet at one point.
            if (axis == Axis.Horizontal)
                sizeDelta.x = size;
            else
                sizeDelta.y = size;
        }
    }

    /// <summary>
    /// Not Unity API: the host's part of the engine, used by the example and the tests.
    /// </summary>
    public static class Host
    {
        public const float frameTime = 0.05f;

        /// <summary>
        /// The file that PlayerPrefs keeps its keys in, outside the repository.
        /// </summary>
        public static string prefsFile = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity-standin", "playerprefs.txt");

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public string method;
            public float at;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Routine> invokes = new List<Routine>();
        internal static int frame;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Keeps an object out of play: it never updates and is never found, yet can be cloned.
        /// </summary>
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
        }

        /// <summary>
        /// One frame: Start for what hasn't started, Update, coroutines and Invokes that are due,
        /// then the destruction of what Destroy named.
        /// </summary>
        public static void Frame()
        {
            frame++;
            // Each frame advances a fixed 0.05 seconds, so timing repeats exactly. Unity's
            // deltaTime is the real time between frames.
            Time.deltaTime = frameTime;
            Time.timeSinceLevelLoad = frame * frameTime;
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour mb in Live())
                    if (!mb.started && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = started = true;
                        Call(mb, "Start");
                    }
            }
            foreach (MonoBehaviour mb in Live())
                if (mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed)
                    Call(mb, "Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frame && r.at <= Time.timeSinceLevelLoad)
                    Step(r);
            foreach (Routine r in invokes.ToArray())
                if (r.frame < frame && r.at <= Time.timeSinceLevelLoad)
                {
                    invokes.Remove(r);
                    if (!r.owner.destroyed)
                        Call(r.owner, r.method);
                }
            foreach (KeyValuePair<Object, float> pair in destroyQueue.ToArray())
                if (pair.Value <= Time.timeSinceLevelLoad)
                {
                    destroyQueue.Remove(pair);
                    Kill(pair.Key);
                }
        }

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
                Frame();
        }

        /// <summary>
        /// OnApplicationQuit to every active script.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live())
                Call(mb, "OnApplicationQuit");
        }

        /// <summary>
        /// Destroys the whole scene at once and sets the clock back to zero.
        /// </summary>
        public static void Unload()
        {
            // Objects are marked destroyed without OnDisable or OnDestroy, both of which Unity
            // calls when a scene unloads.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            frame = 0;
            Time.timeSinceLevelLoad = 0;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb)
                            live.Add(mb);
            return live;
        }

        internal static void Enable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Enable(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    Enable(child.gameObject);
        }

        internal static void Enable(Component c)
        {
            if (!(c is MonoBehaviour mb))
                return;
            if (!mb.awake)
            {
                mb.awake = true;
                Call(mb, "Awake");
            }
            Call(mb, "OnEnable");
        }

        /// <summary>
        /// The coroutines of objects that are no longer active stop.
        /// </summary>
        internal static void StopRoutines()
        {
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.it.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.it.Current as WaitForSeconds;
            r.at = wait == null ? 0 : Time.timeSinceLevelLoad + wait.seconds;
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            // Destruction here calls neither OnDisable nor OnDestroy, unlike Unity.
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
            foreach (Component component in go.components)
                component.destroyed = true;
            if ((object)go.transform.up != null)
                go.transform.up.children.Remove(go.transform);
            objects.Remove(go);
            StopRoutines();
        }

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == name);
                methods[key] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a message by name; as in Unity, an exception in a script is logged and play goes on.
        /// </summary>
        internal static object Call(Component c, string name, object value = null)
        {
            MethodInfo method = Find(c.GetType(), name);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Clones a hierarchy as Unity does: new components whose public fields are copied, with
        /// references into the original's hierarchy pointed at the clone's.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            // Every public field is copied, even one marked NonSerialized, while a private
            // SerializeField field is not. A List field is shared with the original, whereas Unity
            // copies serialized lists.
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            if (copy.activeInHierarchy)
                Enable(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(parent == null ? original.name + "(Clone)" : original.name,
                original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.active = original.active;
            go.transform.parent = parent;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
                if (!(c is Transform))
                {
                    Component added = (Component)Activator.CreateInstance(c.GetType());
                    added.go = go;
                    go.components.Add(added);
                    map[c] = added;
                }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
                return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
