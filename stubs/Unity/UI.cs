// Stand-in for UnityEngine.Events and the UnityEngine.UI components the game uses (not Unity's code).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Calls a method by name (public or not, declared on the type or a base) with the argument, if any.
    internal static class MethodCaller
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            MethodInfo fallback = null;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    if ((m.GetParameters().Length == 1) == withArgument) return m;
                    fallback ??= m;
                }
            return fallback;
        }

        // Returns false when the target has no such method.
        internal static bool Call(object target, string name, object arg, bool withArgument)
        {
            MethodInfo m = Find(target.GetType(), name, withArgument);
            if (m == null) return false;
            // A missing value-type argument goes in as its default.
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            return true;
        }
    }

    public abstract class UnityEventBase
    {
        class PersistentCall { public Object target; public string method; public object argument; }

        readonly List<PersistentCall> persistent = new List<PersistentCall>();

        public void AddPersistentCall(Object target, string methodName, object argument)
        {
            persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument });
        }

        public int GetPersistentEventCount() => persistent.Count;
        public Object GetPersistentTarget(int index) => persistent[index].target;
        public string GetPersistentMethodName(int index) => persistent[index].method;

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistent.ToArray())
            {
                if (call.target == null) continue;
                if (!MethodCaller.Call(call.target, call.method, call.argument, call.argument != null))
                    throw new MissingMethodException(call.target.GetType().Name, call.method);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// Nothing in this class invokes onClick, whereas Unity's Button invokes it when clicked
        /// while active and interactable.
        /// </summary>
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] float m_VerticalNormalizedPosition = 1f;
        public float verticalNormalizedPosition
        {
            get => m_VerticalNormalizedPosition;
            set => m_VerticalNormalizedPosition = Mathf.Clamp01(value);
        }
    }
}
