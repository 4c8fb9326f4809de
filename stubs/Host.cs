// Stand-in for the Unity player loop: the host registers scene builders, holds keys and touches,
// and runs fixed frames; this class also copies prefabs, runs coroutines and sends trigger contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static string activeScene, pendingScene;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static int frame;
        static bool inFrame;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Keys and touches (screen x) held from the next frame on.
        public static void Hold(IEnumerable<KeyCode> keys, IEnumerable<float> touches)
        {
            Input.held = new HashSet<KeyCode>(keys);
            Input.touches = new List<float>(touches);
        }

        /// <summary>
        /// Every frame adds exactly 1/60 s, times timeScale, unlike Unity, which measures the real
        /// time between frames; no FixedUpdate is sent.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            frame++;
            Time.unscaledDeltaTime = 1f / 60;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.before = Input.now;
            Input.now = Input.held;

            List<MonoBehaviour> scripts = Active<MonoBehaviour>(objects.ToArray());
            foreach (MonoBehaviour script in scripts)
                if (!script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    script.Send("Start");
                }
            Triggers();
            Send(scripts, "Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frame && Time.time >= r.until)
                    Step(r);
            Send(scripts, "LateUpdate");

            inFrame = false;
            if (pendingScene != null)
                Load(pendingScene);
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
                pendingScene = name;
            else
                Load(name);
        }

        // Drops every object, builds the scene without messages, then wakes what is active.
        static void Load(string name)
        {
            pendingScene = null;
            objects.Clear();
            routines.Clear();
            touching.Clear();
            activeScene = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (MonoBehaviour script in Active<MonoBehaviour>(objects.ToArray()))
                if (script.gameObject.activeInHierarchy)
                    script.Activate();
        }

        // The components of type T on the objects that are active in the hierarchy.
        static List<T> Active<T>(params GameObject[] gameObjects) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in gameObjects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t)
                            found.Add(t);
            return found;
        }

        static void Send(List<MonoBehaviour> scripts, string message, params object[] args)
        {
            foreach (MonoBehaviour script in scripts)
                if (script.gameObject.activeInHierarchy)
                    script.Send(message, args);
        }

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        // Pairs of active boxes, one at least a trigger, that overlap now and did not last frame.
        static void Triggers()
        {
            List<BoxCollider> boxes = Active<BoxCollider>(objects.ToArray());

            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                        if (!touching.Contains((boxes[i], boxes[j])))
                            entered.Add((boxes[i], boxes[j]));
                    }
            touching = now;

            // Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay and OnTriggerExit,
            // and requires a Rigidbody on one of the two objects, which this stub never checks.
            foreach ((BoxCollider a, BoxCollider b) in entered)
            {
                Send(Active<MonoBehaviour>(a.gameObject), "OnTriggerEnter", b);
                Send(Active<MonoBehaviour>(b.gameObject), "OnTriggerEnter", a);
            }
        }

        // Copies the hierarchy; public and [SerializeField] fields are copied, and references into
        // the copied hierarchy point at the copy.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Clone(original, parent, copies);
            foreach (KeyValuePair<object, object> pair in copies)
                if (pair.Key is Component && !(pair.Key is Transform))
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(pair.Value, CopyOf(field.GetValue(pair.Key), copies));
            building = wasBuilding;
            if (copy.activeInHierarchy && !building)
                copy.Toggle(true);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            for (int i = 1; i < original.components.Count; i++)
                copies[original.components[i]] = copy.AddComponent(original.components[i].GetType());
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Values outside the copied hierarchy, lists included, are shared between the original and
        /// the copy; Unity instead gives the copy its own instances of serializable classes and
        /// lists.
        /// </summary>
        static object CopyOf(object value, Dictionary<object, object> copies)
        {
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyOf(copy.GetValue(i), copies), i);
                return copy;
            }
            return value != null && copies.TryGetValue(value, out object copied) ? copied : value;
        }
    }
}
