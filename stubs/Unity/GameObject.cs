// Stand-in for UnityEngine.GameObject (not Unity's code).
using System.Collections.Generic;
using System.Linq;
using Type = System.Type;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        internal readonly bool isAsset;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            isAsset = PlayerLoop.asset;
            if (!isAsset) PlayerLoop.objects.Add(this);
            components.Add(new Transform { go = this });
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value != active) PlayerLoop.ChangeActivation(this, () => active = value);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in PlayerLoop.objects)
            {
                if (g.destroyed || g.name != parts[0] || !g.activeInHierarchy || (name.StartsWith("/") && !(g.transform.parent is null))) continue;
                Transform t = g.transform;
                for (int i = 1; i < parts.Length && !(t is null); i++)
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.active);
                if (!(t is null)) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// An undefined tag just finds nothing in this stub and gives null here and an empty array
        /// below, while Unity throws for a tag that is not defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    var r = new RectTransform { go = this };
                    r.TakeOver(transform);
                    components[0] = r;
                }
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            return Attach(type);
        }

        // A new instance of the type (field initializers run); Awake follows PlayerLoop's rules.
        internal Component Attach(Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            PlayerLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            foreach (Transform ch in transform.children)
                if (c == null) c = ch.gameObject.GetComponentInChildren(type, includeInactive);
            return c;
        }
    }
}
