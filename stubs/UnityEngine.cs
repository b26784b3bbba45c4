// Stand-in for the Unity engine, not Unity itself: the objects, components and messages of
// UnityEngine that src/ calls, doing what the scripts rely on Unity to do and no more.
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

        internal bool m_destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects are cloned: a Component argument becomes null here and throws,
            // while Unity clones its GameObject and returns the copied component.
            return GameObject.Clone(original as GameObject, null, null, null) as T;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return GameObject.Clone(original as GameObject, parent, null, null) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return GameObject.Clone(original as GameObject, null, position, rotation) as T;
        }

        // Acts at the end of the frame.
        public static void Destroy(Object obj)
        {
            // The cast makes destroying a component throw here, while Unity removes just that
            // component.
            Host.s_toDestroy.Add((GameObject)obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            ((GameObject)obj).DestroyNow();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.Active<T>().FirstOrDefault();
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class GameObject : Object
    {
        // Every object in the scene; a prefab is out of it.
        internal static List<GameObject> s_scene = new List<GameObject>();

        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_prefab;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            s_scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Only a MeshFilter is added here, while Unity's primitives also get a MeshRenderer
            // and a collider.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            return go;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour b && !m_prefab && activeInHierarchy)
            {
                b.Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!m_prefab && was != activeInHierarchy)
            {
                Broadcast(value);
            }
        }

        // Awake (once) and OnEnable, or OnDisable, down the active part of the hierarchy.
        void Broadcast(bool enable)
        {
            foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>().ToList())
            {
                if (m_destroyed)
                {
                    return;
                }
                if (enable)
                {
                    b.Wake();
                }
                else
                {
                    b.Sleep();
                }
            }
            foreach (Transform child in transform.m_children.ToList())
            {
                if (child.gameObject.m_activeSelf)
                {
                    child.gameObject.Broadcast(enable);
                }
            }
        }

        internal void DestroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            foreach (Transform child in transform.m_children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>())
            {
                if (!m_prefab && activeInHierarchy)
                {
                    b.Sleep();
                }
                if (b.m_awoken)
                {
                    b.Send("OnDestroy");
                }
            }
            transform.SetParent(null);
            s_scene.Remove(this);
            m_destroyed = true;
            m_components.ForEach(c => c.m_destroyed = true);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return new[] { this }.Concat(transform.m_children.SelectMany(t => t.gameObject.Hierarchy()));
        }

        // Instantiate: the hierarchy with its components, serialized fields copied and references
        // inside the hierarchy pointed at their copies; then in the scene, awake and enabled.
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = original.CloneTree(map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            clone.name = original.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            clone.SetActive(original.m_activeSelf);
            return clone;
        }

        GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name) { tag = tag, m_activeSelf = false };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in m_components.Where(c => !(c is Transform)))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in transform.m_children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.m_activeSelf = child.gameObject.m_activeSelf;
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            Type type = value == null ? null : value.GetType();
            if (type != null && type.IsClass && type.Assembly == typeof(Object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain field holds this rotation; it is not combined with the parent's rotation, unlike
        /// Unity's world rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return m_parent; }
        }

        public Vector3 position
        {
            // World position is only the parents' offsets summed, so parent rotation and scale are
            // ignored, unlike Unity.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator m_routine;
        internal float m_resumeAt;
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        static Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool m_awoken;
        internal bool m_started;
        List<Coroutine> m_coroutines = new List<Coroutine>();

        // Messages are found by name, private ones too.
        internal void Send(string message, params object[] args)
        {
            (Type, string) key = (GetType(), message);
            if (!s_messages.TryGetValue(key, out MethodInfo method))
            {
                method = s_messages[key] = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
        }

        internal void Wake()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                Send("Awake");
            }
            if (!m_destroyed)
            {
                Send("OnEnable");
            }
        }

        // Deactivation ends the coroutines.
        internal void Sleep()
        {
            Send("OnDisable");
            m_coroutines.Clear();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_routine = routine };
            m_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToList())
            {
                if (Time.time >= c.m_resumeAt && m_coroutines.Contains(c))
                {
                    Step(c);
                }
            }
        }

        void Step(Coroutine c)
        {
            if (!c.m_routine.MoveNext())
            {
                m_coroutines.Remove(c);
                return;
            }
            WaitForSeconds wait = c.m_routine.Current as WaitForSeconds;
            c.m_resumeAt = Time.time + (wait == null ? Time.deltaTime : wait.m_seconds);
        }
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Events
{
}

namespace UnityEngine.SceneManagement
{
}

namespace SmartLocalization
{
}
