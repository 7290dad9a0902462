// Stands in for the Unity engine (not the engine itself): objects, components, messages by name,
// written from what src/ calls. Stand-in only members say so.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => !Alive(a) && !Alive(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the object with its components, their public and [SerializeField] fields and its
        /// children; references inside the copied tree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = (original as GameObject ?? (original as Component).gameObject).Copy(map);
            copy.name += "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                            continue;
                        var value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
                }
            }
            copy.SyncAll();
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            // The object is marked destroyed at once and no OnDestroy is sent, whereas Unity sends
            // OnDestroy and carries out the destruction only at the end of the current frame.
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                (component as MonoBehaviour)?.Sync();
                return;
            }
            var gameObject = (GameObject)obj;
            gameObject.SyncAll();
            gameObject.Kill();
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent here, unlike Unity, which calls both on a newly created
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        readonly bool asset;

        public GameObject(string name) : this(name, false)
        {
        }

        GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!asset)
                Engine.objects.Add(this);
        }

        /// <summary>
        /// Stand-in only: an object kept outside every scene, as a prefab or a resource is; it
        /// takes no part in the frames, its copies do.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && !asset)
            {
                Engine.behaviours.Add(behaviour);
                behaviour.Sync();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            var found = GetComponent<T>();
            foreach (Transform child in transform)
                found = found ?? child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (!asset && !Engine.loading)
                Console.WriteLine(value ? $"{name} shown at {transform.position}" : $"{name} hidden");
            SyncAll();
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal void SyncAll()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Sync();
            foreach (Transform child in transform)
                child.gameObject.SyncAll();
        }

        internal void SendMessage(string message, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(message, value);
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[component] = made;
                if (made is MonoBehaviour behaviour)
                    Engine.behaviours.Add(behaviour);
            }
            foreach (Transform child in transform)
            {
                var childCopy = child.gameObject.Copy(map).transform;
                childCopy.parent = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        internal void Kill()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var component in components)
                component.destroyed = true;
            foreach (Transform child in transform)
                child.gameObject.Kill();
        }
    }

    public class MonoBehaviour : Component
    {
        bool awoken, enabledNow;
        internal bool started;

        internal bool Running => !destroyed && gameObject.activeInHierarchy;

        /// <summary>
        /// Awake once when first active, then OnEnable or OnDisable when that changes; held back
        /// while a scene is being built.
        /// </summary>
        internal void Sync()
        {
            if (Engine.loading)
                return;
            if (Running && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (Running != enabledNow)
            {
                enabledNow = !enabledNow;
                Send(enabledNow ? "OnEnable" : "OnDisable");
            }
        }

        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.scaledTime + time));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}
