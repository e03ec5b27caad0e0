// Reader of the project's layout files (README, "Layout files"); stands in for Unity's scene and prefab files (not Unity's code).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using Exception = System.Exception;
using Type = System.Type;

namespace UnityEngine
{
    internal class Layout
    {
        class Node
        {
            public char kind;   // 'w' bare word (also &ref, @asset, #colour), 'q' quoted, '(' '[' '{' groups ('{' may follow a type name, kept in text)
            public string text;
            public readonly List<Node> items = new List<Node>();
            public readonly List<string> names = new List<string>();
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly string file;
        readonly List<GameObject> roots = new List<GameObject>();
        int line;

        Layout(string file) { this.file = file; }

        // Builds a scene file, or (asset) a prefab file whose objects stay outside the scene; returns the roots.
        internal static List<GameObject> Build(string file, bool asset)
        {
            bool wasAsset = PlayerLoop.asset;
            PlayerLoop.asset = asset;
            PlayerLoop.Begin();
            try { return new Layout(file).Read(); }
            finally
            {
                PlayerLoop.asset = wasAsset;
                PlayerLoop.End();
            }
        }

        object Fail(string message, Exception inner = null)
        {
            throw new InvalidDataException(file + ":" + line + ": " + message, inner);
        }

        List<GameObject> Read()
        {
            var stack = new List<object>();   // what each indent level holds: object, component or member
            var members = new List<(Component, string, string, int)>();
            var fromPrefab = new HashSet<GameObject>();
            string[] lines = File.ReadAllLines(file);
            for (line = 1; line <= lines.Length; line++)
            {
                string text = StripComment(lines[line - 1]);
                if (text.Trim().Length == 0) continue;
                int indent = text.Length - text.TrimStart(' ').Length, depth = indent / 2;
                text = text.Trim();
                if (indent % 2 != 0 || depth > stack.Count) Fail("bad indent");
                object owner = depth > 0 ? stack[depth - 1] : null;
                stack.RemoveRange(depth, stack.Count - depth);
                try
                {
                    if (owner is Component c)
                    {
                        Match m = Regex.Match(text, @"^(\w+)\s*=\s*(.*)$");
                        if (!m.Success) Fail("expected 'member = value'");
                        members.Add((c, m.Groups[1].Value, m.Groups[2].Value, line));
                        stack.Add(text);
                    }
                    else if (text.StartsWith("+ ") && owner is GameObject g)
                    {
                        Type t = ComponentType(text.Substring(2).Trim());
                        stack.Add((fromPrefab.Contains(g) ? g.components.FirstOrDefault(x => x.GetType() == t) : null) ?? g.AddComponent(t));
                    }
                    else if (depth == 0 || owner is GameObject) stack.Add(NewObject(text, owner as GameObject, fromPrefab));
                    else Fail("unexpected line");
                }
                catch (Exception e) when (!(e is InvalidDataException)) { Fail(e.Message, e); }
            }
            foreach (var (c, member, value, n) in members)
            {
                line = n;
                try { Assign(c, member, null, value); }
                catch (Exception e) when (!(e is InvalidDataException)) { Fail(e.Message, e); }
            }
            return roots;
        }

        // '#' starts a comment at the start of a line, or after a space when a space or the line's end follows.
        static string StripComment(string s)
        {
            if (s.TrimStart().StartsWith("#")) return "";
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '"' && (i == 0 || s[i - 1] != '\\')) quoted = !quoted;
                else if (!quoted && s[i] == '#' && s[i - 1] == ' ' && (i + 1 == s.Length || s[i + 1] == ' ')) return s.Substring(0, i);
            }
            return s;
        }

        // "Name [tag=T] [inactive] [prefab=Path]"; inside a prefab instance a child of the same name is merged.
        GameObject NewObject(string text, GameObject parent, HashSet<GameObject> fromPrefab)
        {
            Match m = Regex.Match(text, @"^([^\[]+?)\s*((?:\[[^\]]*\]\s*)*)$");
            if (!m.Success) Fail("bad object line");
            string name = m.Groups[1].Value, tag = null, prefab = null;
            bool inactive = false;
            foreach (Match o in Regex.Matches(m.Groups[2].Value, @"\[(\w+)(?:=([^\]]*))?\]"))
            {
                string option = o.Groups[1].Value, value = o.Groups[2].Value.Trim();
                if (option == "tag") tag = value;
                else if (option == "prefab") prefab = value;
                else if (option == "inactive") inactive = true;
                else Fail("unknown option " + o.Value);
            }
            GameObject g = parent != null && fromPrefab.Contains(parent) ? parent.transform.Find(name)?.gameObject : null;
            if (g == null)
            {
                if (prefab != null)
                {
                    g = Object.Instantiate(Resources.Load<GameObject>(prefab) ?? (GameObject)Fail("no prefab " + prefab));
                    g.name = name;
                    foreach (GameObject x in PlayerLoop.Tree(g)) fromPrefab.Add(x);
                }
                else g = new GameObject(name);
                if (parent != null) g.transform.Attach(parent.transform);
                else roots.Add(g);
            }
            if (tag != null) g.tag = tag;
            if (inactive) g.active = false;
            return g;
        }

        Type ComponentType(string name) { return FindType(name, typeof(Component)); }

        // A type of the stand-ins or the game, by name or full name, that is one of baseType's.
        Type FindType(string name, Type baseType)
        {
            string key = baseType.Name + ":" + name;
            if (types.TryGetValue(key, out Type t)) return t;
            try { Assembly.Load("Game"); } catch (Exception) { }
            t = System.AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => (x.Name == name || x.FullName == name) && baseType.IsAssignableFrom(x));
            return types[key] = t ?? (Type)Fail("unknown " + baseType.Name + " type " + name);
        }

        GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            foreach (GameObject r in roots.Where(r => r.name == parts[0]))
            {
                Transform t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
                if (!(t is null)) return t.gameObject;
            }
            return (GameObject)Fail("no object " + path);
        }

        // Sets a field (of the type or a base, any access) or a settable property.
        void Assign(object target, string member, Node node, string raw)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Members);
                PropertyInfo p = f == null ? t.GetProperty(member, Members) : null;
                if (f == null && (p == null || !p.CanWrite)) continue;
                Type type = f != null ? f.FieldType : p.PropertyType;
                object value;
                if (typeof(UnityEventBase).IsAssignableFrom(type))
                {
                    object current = f != null ? f.GetValue(target) : p.GetValue(target);
                    value = Event(raw, (UnityEventBase)(current ?? System.Activator.CreateInstance(type)));
                }
                else value = Convert(node ?? Parse(raw), type);
                if (f != null) f.SetValue(target, value);
                else p.SetValue(target, value);
                return;
            }
            Fail(target.GetType().Name + " has no field or property " + member);
        }

        // "&Path:Component.method(argument) ; ..." as persistent calls, argument converted to the parameter's type.
        UnityEventBase Event(string raw, UnityEventBase ev)
        {
            foreach (string call in raw.Split(" ; "))
            {
                Match m = Regex.Match(call.Trim(), @"^&([^:]+):([\w.]+)\.(\w+)\((.*)\)$");
                if (!m.Success) Fail("bad call " + call);
                GameObject g = Find(m.Groups[1].Value);
                string component = m.Groups[2].Value, method = m.Groups[3].Value, arg = m.Groups[4].Value.Trim();
                Object target = component == "GameObject" ? g : g.GetComponent(ComponentType(component)) ?? (Object)Fail(g.name + " has no " + component);
                // The first public method of that name with one parameter is used, whatever its
                // type; Unity's persistent calls take only a bool, int, float, string or Object
                // argument.
                MethodInfo mi = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg.Length > 0 ? 1 : 0));
                if (mi == null) Fail(component + " has no public method " + method + (arg.Length > 0 ? " with one parameter" : "()"));
                ev.AddPersistentCall(target, method, arg.Length > 0 ? Convert(Parse(arg), mi.GetParameters()[0].ParameterType) : null);
            }
            return ev;
        }

        Node Parse(string s)
        {
            int i = 0;
            Node n = Parse(s, ref i, false);
            if (s.Substring(i).Trim().Length > 0) Fail("unexpected " + s.Substring(i));
            return n;
        }

        Node Parse(string s, ref int i, bool nested)
        {
            while (i < s.Length && s[i] == ' ') i++;
            int open = i < s.Length ? "([{".IndexOf(s[i]) : -1;
            if (open >= 0)
            {
                var n = new Node { kind = s[i++] };
                char close = ")]}"[open];
                for (bool first = true; ; first = false)
                {
                    while (i < s.Length && s[i] == ' ') i++;
                    if (first && i < s.Length && s[i] == close) { i++; return n; }
                    if (n.kind == '{')
                    {
                        int eq = s.IndexOf('=', i);
                        if (eq < 0) Fail("'=' expected in " + s);
                        n.names.Add(s.Substring(i, eq - i).Trim());
                        i = eq + 1;
                    }
                    n.items.Add(Parse(s, ref i, true));
                    while (i < s.Length && s[i] == ' ') i++;
                    if (i >= s.Length) Fail("'" + close + "' expected in " + s);
                    if (s[i] == close) { i++; return n; }
                    if (s[i++] != ',') Fail("',' expected in " + s);
                }
            }
            if (i < s.Length && s[i] == '"')
            {
                var b = new StringBuilder();
                for (i++; i < s.Length && s[i] != '"'; i++)
                    b.Append(s[i] == '\\' && i + 1 < s.Length ? (s[++i] == 'n' ? '\n' : s[i]) : s[i]);
                if (i++ >= s.Length) Fail("unterminated string " + s);
                return new Node { kind = 'q', text = b.ToString() };
            }
            int start = i;
            while (i < s.Length && s[i] != '{' && !(nested && ",)]}".IndexOf(s[i]) >= 0)) i++;
            string word = s.Substring(start, i - start).Trim();
            if (i == s.Length || s[i] != '{') return new Node { kind = 'w', text = word };
            Node typed = Parse(s, ref i, nested);   // "Type {...}": an object of that type
            typed.text = word;
            return typed;
        }

        object Convert(Node n, Type t)
        {
            string w = n.text;
            if (n.kind == 'w' && w == "null") return null;
            if ((n.kind == 'q' || n.kind == 'w') && (t == typeof(string) || t == typeof(object))) return w;
            if (n.kind == 'w' && t.IsEnum) return System.Enum.Parse(t, w);
            if (n.kind == 'w' && t == typeof(bool)) return bool.Parse(w);
            if (n.kind == 'w' && t.IsPrimitive) return System.Convert.ChangeType(w, t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { float[] f = Floats(n, 2, 2); return new Vector2(f[0], f[1]); }
            if (t == typeof(Vector3)) { float[] f = Floats(n, 2, 3); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
            if (t == typeof(Rect)) { float[] f = Floats(n, 4, 4); return new Rect(f[0], f[1], f[2], f[3]); }
            if (t == typeof(Color) && n.kind == 'w' && w.StartsWith("#") && (w.Length == 7 || w.Length == 9))
            {
                float Hex(int k) => System.Convert.ToInt32(w.Substring(k, 2), 16) / 255f;
                return new Color(Hex(1), Hex(3), Hex(5), w.Length == 9 ? Hex(7) : 1);
            }
            if (t == typeof(Color)) { float[] f = Floats(n, 3, 4); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if ((t.IsArray || list) && n.kind == '[')
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = t.IsArray ? System.Array.CreateInstance(e, n.items.Count) : (IList)System.Activator.CreateInstance(t);
                for (int i = 0; i < n.items.Count; i++)
                    if (t.IsArray) items[i] = Convert(n.items[i], e);
                    else items.Add(Convert(n.items[i], e));
                return items;
            }
            if (typeof(Object).IsAssignableFrom(t) || t.IsInterface) return Ref(n, t);
            if (n.kind == '{' && n.text != null) t = FindType(n.text, t);
            if (n.kind == '{' && !t.IsAbstract)
            {
                object o = Object.New(t);
                for (int i = 0; i < n.items.Count; i++) Assign(o, n.names[i], n.items[i], null);
                return o;
            }
            return Fail("'" + (w ?? n.kind + "...") + "' is not a " + t.Name);
        }

        float[] Floats(Node n, int min, int max)
        {
            if (n.kind != '(' || n.items.Count < min || n.items.Count > max) Fail("expected " + min + " to " + max + " numbers in ( )");
            return n.items.Select(x => float.Parse(x.text, CultureInfo.InvariantCulture)).ToArray();
        }

        // &Root/Child an object of this file, @Path an asset; the member gets it or its component of the member's type.
        object Ref(Node n, Type t)
        {
            string w = n.text ?? "";
            Object o;
            if (n.kind == 'w' && w.StartsWith("&")) o = Find(w.Substring(1));
            else if (n.kind == 'w' && w.StartsWith("@"))
            {
                o = Resources.Load(w.Substring(1));
                if (o == null) return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) ? Fail("no prefab " + w) : null;
            }
            else return Fail("'" + w + "' is not a reference (&object or @asset) for " + t.Name);
            if (t.IsInstanceOfType(o)) return o;
            return (o as GameObject)?.GetComponent(t) ?? Fail(w + " has no " + t.Name);
        }
    }
}
