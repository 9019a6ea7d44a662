// Stand-in for Unity's UI: UnityEngine.UI (Text, Image, Button), UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (EventSystem).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }

        /// <summary>A copy keeps the listeners on objects (as the inspector wires them), pointed at their copies; lambdas are dropped.</summary>
        internal UnityEvent CopyFor(Func<Object, Object> copyOf)
        {
            UnityEvent copy = new UnityEvent();
            foreach (UnityAction call in calls)
            {
                if (call.Target is Object target)
                {
                    copy.calls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), copyOf(target), call.Method));
                }
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable() { current = this; }
    }
}
