// Stand-in for UnityEngine.Object: identity, destroyed-equals-null, Instantiate, Destroy (not Unity's code).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Type = System.Type;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [System.NonSerialized] readonly int id = ++lastId;
        [System.NonSerialized] string _name = "";
        [System.NonSerialized] internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return id; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        /// <summary>
        /// Only this one-argument form exists here. Unity also offers Destroy(obj, t), which waits
        /// t seconds before destroying.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) PlayerLoop.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the hierarchy is marked as kept even when target sits below it. Unity
            // applies DontDestroyOnLoad only to root GameObjects or components on them, and for
            // any other object it just logs a warning.
            if (g) g.transform.root.gameObject.keep = true;
        }

        /// <summary>
        /// Only the plain clone exists in this stub. Unity's Instantiate also has overloads that
        /// take a parent, a position and rotation, or a flag for world-space placement.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// Unity's clone: new component instances, serialized fields copied with references inside the
        /// copied hierarchy remapped to the copies; Awake runs after every field is set.
        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // A non-null Object that is neither a GameObject nor a Component, such as a
            // ScriptableObject, also throws this "is null" exception here. Unity clones such
            // objects instead.
            if (!src) throw new System.ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            PlayerLoop.Begin();
            try
            {
                GameObject copy = CloneTree(src, null, map, pairs);
                copy.name = src.name + "(Clone)";
                foreach (var (a, b) in pairs) CopyFields(a, b, map);
                return map[original];
            }
            finally { PlayerLoop.End(); }
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name) { tag = src.tag };
            dst.active = src.active;
            if (src.transform is RectTransform) dst.AddComponent(typeof(RectTransform));
            if (!(parent is null)) dst.transform.Attach(parent);
            map[src] = dst;
            foreach (Component c in src.components)
            {
                Component n = c is Transform ? dst.transform : dst.Attach(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in src.transform.children) CloneTree(ch.gameObject, dst.transform, map, pairs);
            return dst;
        }

        static readonly Assembly stubs = typeof(Object).Assembly;

        // Stand-in (UnityEngine) types keep every field; the game's types follow Unity's serializer.
        static void CopyFields(Component a, Component b, Dictionary<Object, Object> map)
        {
            var seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            for (Type t = a.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly == stubs) { if (!HasDelegate(f.FieldType)) f.SetValue(b, CopyAny(f.GetValue(a), map, seen)); }
                    else if (Serialized(f)) f.SetValue(b, CopySer(f.GetValue(a), f.FieldType, map, 0));
                }
        }

        static bool HasDelegate(Type t)
        {
            return typeof(System.Delegate).IsAssignableFrom(t) || (t.IsArray && HasDelegate(t.GetElementType()))
                || (t.IsGenericType && t.GetGenericArguments().Any(HasDelegate));
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType, true);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool CanSerialize(Type t, bool collection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return collection && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), false);
            if (IsList(t)) return collection && CanSerialize(t.GetGenericArguments()[0], false);
            if (t.Assembly == stubs) return !HasDelegate(t);
            // Generic classes are refused here even when marked [Serializable]. Unity's serializer
            // can serialize fields of concrete generic types.
            return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsGenericType
                && t.IsDefined(typeof(System.SerializableAttribute), false) && !typeof(System.Delegate).IsAssignableFrom(t);
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? System.Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Unity's serializer: declared types, null [Serializable] values become new instances, depth-limited.
        static object CopySer(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
            if (typeof(Object).IsAssignableFrom(t)) return v is Object o && map.TryGetValue(o, out Object m) ? m : v;
            if (t.Assembly == stubs) return CopyAny(v, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = ((IEnumerable)v ?? new object[0]).Cast<object>().Select(x => CopySer(x, e, map, depth + 1)).ToList();
                if (t.IsArray)
                {
                    var arr = System.Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)System.Activator.CreateInstance(t);
                foreach (object x in items) list.Add(x);
                return list;
            }
            if (depth > 7) return null;
            if (v == null) v = New(t);
            object n = New(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && Serialized(f)) f.SetValue(n, CopySer(f.GetValue(v), f.FieldType, map, depth + 1));
            return n;
        }

        // Deep copy of a stand-in's own state (e.g. a UnityEvent's persistent calls), remapping objects.
        static object CopyAny(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (v == null || v is string || v is System.Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == stubs)) return v;
            if (seen.TryGetValue(v, out object done)) return done;
            if (v is System.Array a)
            {
                var arr = System.Array.CreateInstance(t.GetElementType(), a.Length);
                seen[v] = arr;
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyAny(a.GetValue(i), map, seen), i);
                return arr;
            }
            if (IsList(t))
            {
                var list = (IList)System.Activator.CreateInstance(t);
                seen[v] = list;
                foreach (object x in (IList)v) list.Add(CopyAny(x, map, seen));
                return list;
            }
            if (!t.IsValueType && (t.Namespace ?? "").StartsWith("System")) return v;
            object n = New(t);
            seen[v] = n;
            for (Type b = t; b != null && b != typeof(object) && b != typeof(System.ValueType); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !HasDelegate(f.FieldType)) f.SetValue(n, CopyAny(f.GetValue(v), map, seen));
            return n;
        }
    }
}
