// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (not Unity's code).
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        [System.NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        /// <summary>
        /// This only flips the flag; Unity also calls OnEnable or OnDisable on a MonoBehaviour when
        /// the value changes.
        /// </summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines.Where(c => c.owner == this)) c.done = true;
        }
    }
}
