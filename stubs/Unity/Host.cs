// The host-facing entry of the Unity stand-in, used by the example and the tests (not Unity's API).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static List<System.Exception> Exceptions = new List<System.Exception>();
        static bool seeded;

        // Builds the scene now (Awake runs); Start runs on the next frame. name is a scene of Assets/Scenes,
        // or the path of a .scene file.
        public static void LoadScene(string name)
        {
            string seed = System.Environment.GetEnvironmentVariable("GAME_SEED");
            if (!seeded && int.TryParse(seed, out int s)) Random.InitState(s);
            seeded = true;
            PlayerLoop.LoadNow(name);
        }

        public static void Frame() { PlayerLoop.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = (int)System.Math.Ceiling(seconds * 30 - 1e-3); i > 0; i--) Frame();
        }

        // Clicks the button at a path from a root ("Canvas/Menu/PlayButton") if it is active, interactable and
        // not under an open menu;
        // "Name[2]" is the third active child of that name.
        public static bool Click(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in Roots().Where(r => r.name == parts[0] && r.activeSelf))
            {
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && !(t is null); i++)
                {
                    string[] n = parts[i].TrimEnd(']').Split('[');
                    t = t.children.Where(c => c.name == n[0] && c.gameObject.activeSelf).ElementAtOrDefault(n.Length > 1 ? int.Parse(n[1]) : 0);
                }
                Button b = t?.GetComponent<Button>();
                if (b == null || !Clickable(b)) continue;
                EventSystem.current.currentSelectedGameObject = b.gameObject;
                PlayerLoop.Guard(() => b.onClick.Invoke());
                return true;
            }
            return false;
        }

        public static bool Clickable(Button b)
        {
            return b.interactable && b.enabled && !covered(b.transform);
        }

        // A panel drawn after the button whose graphic stretches over its parent (a menu's background)
        // takes the click, as Unity's raycast would.
        static bool covered(Transform button)
        {
            bool after = false;
            foreach (Transform t in Roots().SelectMany(r => drawn(r.transform)))
            {
                if (t == button) after = true;
                else if (after && !inside(t, button) && t is RectTransform r && r.anchorMin == Vector2.zero
                    && r.anchorMax == new Vector2(1, 1) && t.GetComponent<Graphic>() != null) return true;
            }
            return false;
        }

        static IEnumerable<Transform> drawn(Transform t)
        {
            if (!t.gameObject.activeSelf) return Enumerable.Empty<Transform>();
            return new[] { t }.Concat(t.children.ToList().SelectMany(drawn));
        }

        static bool inside(Transform t, Transform ancestor)
        {
            for (; !(t is null); t = t.parent) if (t == ancestor) return true;
            return false;
        }

        public static void Key(KeyCode key) { Input.nextKeys.Add(key); }

        public static void PointerDown(Vector2 screen)
        {
            Input.position = screen;
            Input.held = Input.nextDown = true;
        }
        public static void PointerMove(Vector2 screen) { Input.position = screen; }
        public static void PointerUp(Vector2 screen)
        {
            Input.position = screen;
            Input.held = false;
            Input.nextUp = true;
        }

        // Tests: every object goes, the loop starts over.
        public static void Reset()
        {
            PlayerLoop.Clear();
            Resources.Clear();
            Time.frameCount = 0;
            Input.held = Input.nextDown = Input.nextUp = false;
            Input.nextKeys.Clear();
            Input.NextFrame();
            Input.position = Vector3.zero;
            EventSystem.current.currentSelectedGameObject = null;
            Exceptions.Clear();
            seeded = false;
        }

        public static List<GameObject> Roots()
        {
            return PlayerLoop.objects.Where(g => !g.destroyed && g.transform.parent is null).ToList();
        }
    }
}
