// Stand-in for Unity's object model: Object (with its fake null), GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }

        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target) { Engine.Keep(target); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = Engine.GameObjectOf(original);
            return Engine.Clone(original, source.transform.localPosition, source.transform.localRotation, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = Engine.GameObjectOf(original);
            return Engine.Clone(original, source.transform.localPosition, source.transform.localRotation, parent, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position, rotation, null, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Clone(original, position, rotation, parent, true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        public int layer;
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            if (!value)
            {
                if (activeInHierarchy) Engine.Deactivated(this);
                activeSelfValue = false;
            }
            else
            {
                activeSelfValue = true;
                if (activeInHierarchy) Engine.Activate(this);
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Engine.SetSerializedDefaults(component, type, typeof(Component), 0);
            components.Add(component);
            Engine.Register(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            Collect(results);
        }

        void Collect<T>(List<T> results)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) results.Add(found);
            }
            foreach (Transform child in transform.children) child.gameObject.Collect(results);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed) Engine.Send(mb, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public void GetComponentsInChildren<T>(List<T> results) { gameObject.GetComponentsInChildren(results); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Engine.Send(mb, "OnEnable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
