// Stand-in for the Unity engine: UnityEvent with persistent calls (a target, a method name, an optional
// argument), the UI components the scripts use (state only, nothing is drawn), and the event system's
// handlers and ExecuteEvents.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        class PersistentCall
        {
            public Object target;
            public string method;
            public object[] arguments;
        }

        List<PersistentCall> _calls = new List<PersistentCall>();

        /// <summary>The host's side: what the editor would save on the event (target, method, argument).</summary>
        public void AddPersistentListener(Object target, string method, params object[] arguments)
        {
            _calls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        protected void InvokeCalls(object[] dynamicArguments)
        {
            foreach (PersistentCall call in _calls.ToList())
            {
                if (!call.target)
                {
                    continue;
                }
                object[] args = call.arguments.Length > 0 ? call.arguments : dynamicArguments;
                MethodInfo m = call.target.GetType().GetMethods().Where(x => x.Name == call.method)
                    .OrderByDescending(x => x.GetParameters().Length).First(x => x.GetParameters().Length <= args.Length);
                try
                {
                    m.Invoke(call.target, args.Take(m.GetParameters().Length).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        internal UnityEventBase CopyWith(System.Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy._calls = _calls.Select(c => new PersistentCall { target = remap(c.target), method = c.method, arguments = c.arguments }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            InvokeCalls(new object[0]);
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokeCalls(new object[] { arg0 });
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Only a field here. Nothing in this stub calls it on a pointer click, unlike Unity's
        /// Button, which does when it is active and interactable.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool _isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>
    /// Carries no data in this stub. Unity's PointerEventData holds the pointer's position, button
    /// and press target.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Calls the functor on every active, enabled handler of type T on the target.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component c in target._components.ToList())
            {
                if (c is T handler && c && (!(c is Behaviour b) || (b.enabled && target.activeInHierarchy)))
                {
                    handled = true;
                    try
                    {
                        functor(handler, eventData);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return handled;
        }
    }
}
