// Stand-in for Unity's player loop: Awake/Start/Update/LateUpdate, coroutines, end-of-frame destroys and scene loads (not Unity's code).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using Exception = System.Exception;
using Type = System.Type;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static string sceneToLoad;
        internal static bool asset;   // building a prefab asset: its objects stay outside the scene
        static int batchDepth;        // while > 0, Awake waits for the batch (scene file or Instantiate) to finish
        static readonly List<MonoBehaviour> batch = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static bool Guard(System.Action call)
        {
            try
            {
                call();
                return true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Host.Exceptions.Add(e);
                Debug.LogException(e);
                return false;
            }
        }

        // A Unity message, public or private, the most derived declaration first (it hides the base one).
        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is System.Collections.IEnumerator e) b.StartCoroutine(e);
            });
        }

        internal static void Begin() { batchDepth++; }
        internal static void End()
        {
            if (--batchDepth > 0) return;
            MonoBehaviour[] woken = batch.ToArray();
            batch.Clear();
            foreach (MonoBehaviour b in woken) Awake(b);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b) || c.gameObject.isAsset) return;
            behaviours.Add(b);
            if (batchDepth > 0) batch.Add(b);
            else Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        // Objects that become active get their pending Awake; objects that go inactive lose their coroutines.
        internal static void ChangeActivation(GameObject g, System.Action change)
        {
            if (g.isAsset) { change(); return; }
            var tree = Tree(g).Select(x => (x, x.activeInHierarchy)).ToList();
            change();
            foreach (var (x, was) in tree)
            {
                bool now = x.activeInHierarchy;
                if (was && !now) coroutines.ForEach(c => c.done |= c.owner.gameObject == x);
                if (!was && now) foreach (MonoBehaviour b in x.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>
        /// Unity also sends FixedUpdate, OnEnable and OnDisable; this loop sends none of them, only
        /// Awake, Start, Update, LateUpdate and OnDestroy.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            FlushDestroys();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                LoadNow(scene);
            }
        }

        static void Each(string message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, message);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        internal static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] now = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // A GameObject takes its children and components with it; OnDestroy for those that woke.
        internal static void DestroyNow(Object o)
        {
            // A Transform passed here is skipped without a message, whereas Unity logs an error
            // when asked to destroy a Transform component.
            if (!o || o is Transform) return;
            var dead = o is GameObject g ? Tree(g).SelectMany(x => x.components).ToList() : new List<Component> { (Component)o };
            foreach (MonoBehaviour b in dead.OfType<MonoBehaviour>())
                if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            foreach (Component c in dead)
            {
                c.destroyed = true;
                c.gameObject.destroyed |= o is GameObject;
            }
            if (o is GameObject root) root.transform.Attach(null);
            else ((Component)o).gameObject.components.Remove((Component)o);
        }

        internal static void LoadNow(string name)
        {
            string file = name.EndsWith(".scene") ? name : Path.Combine(Resources.AssetsPath, "Scenes", name + ".scene");
            if (!File.Exists(file))
            {
                Guard(() => throw new FileNotFoundException("Scene '" + name + "' couldn't be loaded: no " + file));
                return;
            }
            FlushDestroys();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent is null && !g.keep) DestroyNow(g);
            FlushDestroys();
            EventSystem.current.currentSelectedGameObject = null;
            Layout.Build(file, false);
        }

        internal static void Clear()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            batch.Clear();
            batchDepth = 0;
            sceneToLoad = null;
        }
    }
}
