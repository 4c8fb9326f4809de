// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform):
// no engine is here, only what the game's scripts rely on. Host.cs runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Only objects active in the hierarchy are found, in creation order.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Host.Copy(original, parent);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        internal Component AddComponent(System.Type type)
        {
            Component c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour script && activeInHierarchy && !Host.building)
                script.Activate();
            return c;
        }

        // Sends OnDisable or Awake and OnEnable to the scripts whose hierarchy state changes.
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && !Host.building)
                Toggle(!was);
        }

        internal void Toggle(bool on)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour script)
                {
                    if (on)
                        script.Activate();
                    else
                        script.Deactivate();
                }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.active)
                    child.gameObject.Toggle(on);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        static Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        bool awoken, enabledSent;
        internal bool started;

        // Messages are found by name on the script's class, private or not.
        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
                messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from a message reaches the caller unwrapped and ends the frame, unlike
            // Unity, which logs it and goes on with the other scripts.
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (!enabledSent && gameObject.activeInHierarchy)
            {
                enabledSent = true;
                Send("OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (enabledSent)
            {
                enabledSent = false;
                Send("OnDisable");
            }
        }

        /// <summary>
        /// Unity's StartCoroutine returns a Coroutine, while this one returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Routine r = new Host.Routine { owner = this, body = routine };
            Host.routines.Add(r);
            Host.Step(r);
        }

        public void StopAllCoroutines()
        {
            Host.routines.RemoveAll(r => r.owner == this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Quaternion local = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Quaternion localRotation
        {
            get => local;
            // Four zeros, as default(Quaternion), mean no rotation.
            set => local = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // localScale is left as it is, so under a scaled parent the world scale changes,
                // whereas Unity keeps the world scale too.
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
