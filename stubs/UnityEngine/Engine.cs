/*
 * Stand-in for the Unity engine (UnityEngine): the types and members that the scripts call, plain,
 * behaving as Unity's documentation describes, plus the Engine class through which a host plays
 * Unity's part: it sends Awake and Start, runs frames (Update, coroutines, awaited continuations)
 * and hands on input. It renders nothing.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub does not override == or the bool conversion, so a destroyed object
    /// still compares unequal to null.
    /// </summary>
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        // Copies the object with its children and components; references into the copied tree
        // point at the copies, and events start without listeners.
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // worldPositionStays is ignored, and unlike Unity no Awake or OnEnable reaches the
            // copies. Unity copies only serialized fields, while the copy here clones every field,
            // private ones included.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object o && copies.TryGetValue(o, out Object mapped)) field.SetValue(component, mapped);
                        else if (value is Events.UnityEventBase) field.SetValue(component, Activator.CreateInstance(value.GetType()));
                    }
                }
            }
            copy.transform.SetParent(parent);
            return (T)copies[original];
        }

        /// <summary>
        /// Unity destroys at the end of the frame and sends OnDestroy; this stub marks the object
        /// at once and sends no message.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                obj.destroyed = true;
                return;
            }
            var gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null);
            Engine.roots.Remove(gameObject);
            foreach (var c in gameObject.GetComponentsInChildren<Component>(true)) c.destroyed = true;
            gameObject.destroyed = true;
        }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; this stub always gives it a
            // RectTransform, kept as components[0].
            AddComponent(typeof(RectTransform));
            foreach (Type t in components) AddComponent(t);
            Engine.roots.Add(this);
        }

        private GameObject(GameObject source)
        {
            name = source.name;
            active = source.active;
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        // Depth first, the object itself first; only active objects unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.active) child.gameObject.Collect(found, includeInactive);
        }

        internal GameObject CopyTree(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(this);
            copies[this] = copy;
            foreach (Component component in components)
            {
                Component c = component.Copy();
                c.gameObject = copy;
                copy.components.Add(c);
                copies[component] = c;
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copies).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        /// <summary>
        /// A plain stored value: unlike Unity, it is not a world position derived from the parents,
        /// and SetParent ignores worldPositionStays.
        /// </summary>
        public Vector3 position { get; set; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else if (!destroyed) Engine.roots.Add(gameObject);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        // The parameters that were set, for a host to show.
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool value) && value; }
        /// <summary>
        /// In Unity a transition consumes the trigger; here it stays set until SetBool clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;

        // Runs the routine to its next yield; false when it has ended or failed.
        internal bool Step()
        {
            // Unlike Unity, only WaitUntil holds the routine back; any other yield, a Coroutine or
            // WaitForEndOfFrame included, resumes on the next frame. Routines also keep running
            // when their object is inactive, where Unity stops them.
            if (routine.Current is WaitUntil wait && !wait.predicate()) return true;
            try { return routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }
    }

    // The part of the engine that a host drives: the scene's root objects, the messages Awake and
    // Start, and frames. Awaited continuations are posted to the frame loop, as on Unity's main thread.
    public static class Engine
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly FrameContext context = new FrameContext();
        private static DateTime lastWork;

        public static void Clear()
        {
            roots.Clear();
            coroutines.Clear();
        }

        public static IEnumerable<MonoBehaviour> Behaviours()
        {
            return roots.ToList().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>());
        }

        // Calls the named message (Awake, Start, Update) on every active behaviour that has it.
        public static void Send(string message)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                if (message != "Awake" && !behaviour.enabled) continue;
                MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null) Run(() => method.Invoke(behaviour, null));
            }
        }

        // Runs an action as the engine runs a handler: an exception that escapes it is logged.
        public static void Run(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            context.RunPosted();
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.owner.destroyed && !coroutine.Step()) coroutines.Remove(coroutine);
            context.RunPosted();
            Input.EndFrame();
        }

        // Runs frames until no awaited work has come in for quietMs, at most maxMs.
        public static void Settle(int quietMs = 300, int maxMs = 10000)
        {
            DateTime start = DateTime.Now;
            lastWork = DateTime.Now;
            while ((DateTime.Now - lastWork).TotalMilliseconds < quietMs && (DateTime.Now - start).TotalMilliseconds < maxMs)
            {
                Frame();
                Thread.Sleep(5);
            }
        }

        private class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> posted = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public override SynchronizationContext CreateCopy() { return this; }

            internal void RunPosted()
            {
                int count = posted.Count;
                for (int i = 0; i < count && posted.TryDequeue(out var work); i++)
                {
                    lastWork = DateTime.Now;
                    Run(() => work.Key(work.Value));
                }
            }
        }
    }
}
