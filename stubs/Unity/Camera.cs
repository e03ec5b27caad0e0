// Stand-in for UnityEngine.Camera with orthographic screen/world math (not Unity's code).
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub does only orthographic math, with no perspective projection or clipping planes,
    /// unlike Unity's Camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float aspect => Screen.width * rect.width / (Screen.height * rect.height);

        public static Camera main
        {
            get
            {
                return PlayerLoop.objects.Where(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float vx = (p.x - rect.x * Screen.width) / (rect.width * Screen.width);
            float vy = (p.y - rect.y * Screen.height) / (rect.height * Screen.height);
            var local = new Vector3((2 * vx - 1) * orthographicSize * aspect, (2 * vy - 1) * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float vx = (local.x / (orthographicSize * aspect) + 1) / 2, vy = (local.y / orthographicSize + 1) / 2;
            return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, local.z);
        }
    }
}
