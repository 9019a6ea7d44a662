// Stand-in for the Unity player loop: the frame, messages, coroutines, Invoke, Destroy, Instantiate's copy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static readonly List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static int suspended;
        static double clock;

        public static int FrameCount { get; private set; }

        /// <summary>Every GameObject not destroyed, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (Component c in components.ToArray())
            {
                if (c is T found && !c.destroyed && c.gameObject.activeInHierarchy) yield return found;
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Register(Component c) { components.Add(c); }

        internal static void Keep(Object target)
        {
            GameObject go = GameObjectOf(target);
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            kept.Add(go);
        }

        /// <summary>Loads a scene: destroys every root object, then builds the next scene and wakes it as one.</summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            }
            suspended++;
            try { build(); }
            finally { suspended--; }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
            }
        }

        /// <summary>Plays the frames of that many seconds of real time.</summary>
        public static void Play(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>One frame; the host's input (the EventSystem's part) runs after physics, before Update.</summary>
        public static void Frame(Action input = null)
        {
            FrameCount++;
            // Every frame lasts exactly FrameTime scaled by Time.timeScale, while Unity's
            // deltaTime follows the real length of each frame. So Play(1) rounds 1 / (1/60) to 60
            // frames, and at a timeScale of 1 Time.time rises by about 1.
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
            {
                if (!mb.started && mb.awoken && mb.enabled)
                {
                    mb.started = true;
                    Send(mb, "Start", null);
                }
            }
            // Physics advances once a frame by that frame's deltaTime, and no FixedUpdate message
            // is sent. Unity instead steps physics at a fixed interval, zero or more times per
            // frame, and calls FixedUpdate before each step.
            Physics.Step(Time.deltaTime);
            if (input != null) input();
            // Start and Update are the only per-frame messages sent here; Unity's LateUpdate is
            // never sent.
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
            {
                if (mb.started && mb.enabled) Send(mb, "Update", null);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && FrameCount >= c.resumeFrame && Time.time >= c.resumeTime) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var due in invokes.FindAll(i => i.Item1 <= Time.time))
            {
                invokes.Remove(due);
                if (!due.Item2.destroyed) Send(due.Item2, due.Item3, null);
            }
            foreach (var due in destroys.FindAll(d => d.Key <= Time.time))
            {
                destroys.Remove(due);
                DestroyNow(due.Value);
            }
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>Calls a message by reflection on any access level; an exception is printed and play goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null) return;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new object[] { value };
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException);
            }
        }

        public static void Print(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Awake and OnEnable for a component that joins an active hierarchy.</summary>
        internal static void Wake(Component c)
        {
            if (suspended > 0 || !(c is MonoBehaviour mb) || c.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (suspended > 0) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Coroutine c in coroutines)
            {
                for (Transform t = c.owner.transform; t != null; t = t.parent)
                {
                    if (t.gameObject == go) c.done = true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Print(e);
                c.done = true;
                return;
            }
            c.resumeFrame = FrameCount + 1;
            // Only a WaitForSeconds holds a coroutine past the next frame. Any other yielded
            // value, including another Coroutine, resumes it one frame later, where Unity would
            // wait for that coroutine to finish.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner) c.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(Tuple.Create(Time.time + time, owner, method));
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsNull(obj)) destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        /// <summary>
        /// Destroying sends neither OnDisable nor OnDestroy to the destroyed MonoBehaviours, though
        /// Unity sends both. Here it only stops their coroutines and marks them destroyed.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                    c.destroyed = true;
                }
                go.transform.SetParent(null, false);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj is Component c ? c.gameObject : (GameObject)obj;
        }

        #region Instantiate

        /// <summary>
        /// Copies the hierarchy of the original with every component's serialized fields; references
        /// into the copied hierarchy point at the copies. Awake and OnEnable then run on the copy.
        /// </summary>
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation, Transform parent, bool worldSpace) where T : Object
        {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneObject(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
                copy.transform.SetParent(parent, false);
                if (worldSpace)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
                else
                {
                    copy.transform.localPosition = position;
                    copy.transform.localRotation = rotation;
                }
            }
            finally { suspended--; }
            if (copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                Register(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        /// <summary>What Unity serializes: public fields, or private ones marked [SerializeField].</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(type, stop)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is UnityEvent e) return e.CopyFor(target => map.TryGetValue(target, out Object t) ? t : target);
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(CopyValue(item, map));
                return result;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object result = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, result, type, null, map);
                return result;
            }
            // Any other value is passed over unchanged, so an instance of a class without
            // [Serializable] ends up shared by the original and the copy. Unity does not serialize
            // such a field and leaves the clone with its own initializer value.
            return value;
        }

        /// <summary>As Unity's serializer does: null lists, arrays, strings and [Serializable] classes become empty values.</summary>
        internal static void SetSerializedDefaults(object target, Type type, Type stop, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(type, stop))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    value = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                    SetSerializedDefaults(value, t, null, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        #endregion
    }
}
