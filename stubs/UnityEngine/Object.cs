// Stand-in for the Unity engine: objects, components and cloning, as src/ uses them.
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

        // False once destroyed, as the engine's null check is.
        public static implicit operator bool(Object o) =>
            o is not null && !(o is GameObject g ? g.destroyed : o is Component c && c.gameObject.destroyed);

        // From now on it is not found, updated or touched, and converts to false; removed at the end of the frame.
        public static void Destroy(GameObject obj) => obj.destroyed = true;

        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Clone(original, null, position);

        // The clone keeps the original's local position under the new parent.
        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Clone(original, parent, original.transform.localPosition);

        static GameObject Clone(GameObject original, Transform parent, Vector3 localPosition)
        {
            // The clone is always active, even from an inactive prefab, unlike Unity, where a
            // clone keeps the original's active state.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.parent = parent;
            clone.transform.localPosition = localPosition;
            // References to the original's own object and components point at the clone's.
            var map = new Dictionary<object, object> { [original] = clone, [original.transform] = clone.transform };
            foreach (Component c in original.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Component c in original.components) CopyFields(c, map[c], map);
            foreach (Component c in clone.components.ToArray()) Engine.Send(c, "Awake");
            return clone;
        }

        // Copies what the engine serializes: public fields of engine objects, primitives, enums,
        // strings, vectors, lists, arrays and [Serializable] classes.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsNotSerialized && Serialized(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serialized(Type t) => typeof(Object).IsAssignableFrom(t) ||
            (t.IsArray ? Serialized(t.GetElementType()) : t.IsGenericType ? t.GetGenericArguments().All(Serialized) : t.IsSerializable);

        static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object e in l) list.Add(Copy(e, map));
                    return list;
                case string _: return value;
            }
            if (!value.GetType().IsClass) return value;
            object instance = Activator.CreateInstance(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        internal bool live => activeSelf && !destroyed;

        /// <summary>
        /// Only the flag changes: Unity would also wake scripts that never had Awake when the
        /// object is activated.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Awake runs at once on an active object; a prefab (inactive) never wakes, its clones do.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf) Engine.Send(component, "Awake");
            return component;
        }

        /// <summary>
        /// A tag with no live object gives null here, while Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.live && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // No rotation or scale: a child sits at its parent's position plus localPosition.
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => localPosition = localPosition + translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    // An axis-aligned box of the given size, centred on the object's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Bounds bounds => new Bounds { size = size };

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
    }

    public class PolygonCollider2D : Collider2D { }

    public class Rigidbody2D : Component { }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// Prints a line instead of playing any sound; tests that capture the console see it.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("audio: playing " + clip?.name);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
