// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement): objects and their
// component lifecycle, the frame loop with coroutines, transforms and the maths types, input,
// time, logging, resources, reading JSON, physics bodies (no simulation) and scenes. Nothing is
// drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextInstanceId;
        private readonly int _instanceId = ++s_nextInstanceId;
        [SerializeField] private string m_Name = "";
        internal bool Destroyed;

        public HideFlags hideFlags;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        public override string ToString() => $"{name} ({GetType().Name})";

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => _instanceId;

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = a, bAlive = b;
            if (!aAlive || !bAlive)
            {
                return aAlive == bAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction happens at once and delay is ignored, while Unity defers it to the end of
        /// the current frame (or until delay seconds have passed). So here OnDisable and OnDestroy
        /// run inside this call, and the object reads as destroyed on the very next line. A
        /// Transform is removed like any other component, where Unity refuses to destroy one.
        /// </summary>
        public static void Destroy(Object obj, float delay = 0f)
        {
            if (obj is GameObject go)
            {
                go.DestroyHierarchy();
            }
            else if (obj is Component component)
            {
                component.gameObject.RemoveComponent(component);
            }
            else if (obj != null)
            {
                // Other objects, such as a ScriptableObject, are only marked destroyed here; Unity
                // also sends them OnDisable and OnDestroy.
                obj.Destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            SceneManager.MoveGameObjectToScene(go.transform.root.gameObject, SceneManager.DontDestroyOnLoadScene);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            T clone = Instantiate(original, parent);
            Transform trs = clone is Component c ? c.transform : ((GameObject)(Object)clone).transform;
            trs.position = position;
            trs.rotation = rotation;
            return clone;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            GameObject clone = Cloner.Clone(source, parent);
            if (original is Component component)
            {
                int index = source.Components.IndexOf(component);
                return (T)(Object)clone.Components[index];
            }
            return (T)(Object)clone;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var result = new List<T>();
            foreach (GameObject go in Engine.GameObjects.ToArray())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T goT)
                {
                    result.Add(goT);
                }
                foreach (Component component in go.Components)
                {
                    if (component is T t && (includeInactive || !(component is Behaviour b) || b.enabled))
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Copies a hierarchy as Instantiate does: every component is cloned field by field, and
        /// references into the copied hierarchy are pointed at the copies.
        /// </summary>
        private static class Cloner
        {
            public static GameObject Clone(GameObject source, Transform parent)
            {
                var map = new Dictionary<Object, Object>();
                GameObject clone = CopyTree(source, parent, map);
                clone.name = source.name + "(Clone)";
                foreach (Object copy in map.Values)
                {
                    if (copy is Component component && !(copy is Transform))
                    {
                        Remap(component, map);
                    }
                }
                if (clone.activeInHierarchy)
                {
                    clone.RunActivation();
                }
                return clone;
            }

            private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
            {
                var go = new GameObject(source.name);
                go.layer = source.layer;
                go.SetActiveSilently(source.activeSelf);
                map[source] = go;
                map[source.transform] = go.transform;
                go.transform.SetParent(parent, false);
                go.transform.localPosition = source.transform.localPosition;
                go.transform.localRotation = source.transform.localRotation;
                go.transform.localScale = source.transform.localScale;
                foreach (Component component in source.Components)
                {
                    if (component is Transform)
                    {
                        continue;
                    }
                    // The copy is shallow and takes every field, private unserialised ones
                    // included, and it shares lists and arrays with the original. Unity clones
                    // through serialisation, so there unserialised fields keep their initial
                    // values and serialised collections are copied.
                    var copy = (Component)component.MemberwiseClone();
                    copy.ResetLifecycle(go);
                    go.Components.Add(copy);
                    map[component] = copy;
                }
                foreach (Transform child in source.transform)
                {
                    CopyTree(child.gameObject, go.transform, map);
                }
                return go;
            }

            private static void Remap(Component component, Dictionary<Object, Object> map)
            {
                // Only fields typed as Object are remapped here; references held inside lists,
                // arrays or nested serialisable classes still point into the original hierarchy,
                // whereas Unity remaps those too.
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
        }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInInspector = 2
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new();
        internal Scene OwnScene;
        private bool _activeSelf = true;

        public int layer;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            Components.Add(transform);
            OwnScene = SceneManager.GetActiveScene();
            Engine.GameObjects.Add(this);
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !Destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Scene scene => transform.root.gameObject.OwnScene;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// [DisallowMultipleComponent] is not checked here, so a second copy is added; Unity
        /// refuses it and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.ResetLifecycle(this);
            Components.Add(component);
            if (activeInHierarchy)
            {
                component.Activate();
            }
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            component.Deactivate();
            component.DestroyComponent();
            Components.Remove(component);
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(Components.OfType<T>());
            foreach (Transform child in transform)
            {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        /// <summary>
        /// Inactive GameObjects are searched too; Unity's GetComponentInParent without
        /// includeInactive skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform trs = transform; trs != null; trs = trs.parent)
            {
                T found = trs.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// A method name that no component has is ignored silently, while Unity's default
        /// RequireReceiver option logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in Components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                RunActivation();
            }
            else if (wasActive && !activeInHierarchy)
            {
                ForEachInHierarchy(c => c.Deactivate());
            }
        }

        internal void SetActiveSilently(bool value) => _activeSelf = value;

        internal void RunActivation()
        {
            ForEachInHierarchy(c =>
            {
                if (c.gameObject.activeInHierarchy)
                {
                    c.Activate();
                }
            });
        }

        private void ForEachInHierarchy(Action<Component> action)
        {
            foreach (Component component in Components.ToArray())
            {
                action(component);
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.ForEachInHierarchy(action);
            }
        }

        internal void DestroyHierarchy()
        {
            if (Destroyed)
            {
                return;
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.DestroyHierarchy();
            }
            foreach (Component component in Components.ToArray())
            {
                component.Deactivate();
            }
            foreach (Component component in Components.ToArray())
            {
                component.DestroyComponent();
            }
            transform.SetParent(null);
            Destroyed = true;
            Engine.GameObjects.Remove(this);
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;
        internal bool Awoken;
        internal bool Enabled;
        internal bool Started;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        internal void Attach(GameObject owner) => _gameObject = owner;

        internal void ResetLifecycle(GameObject owner)
        {
            _gameObject = owner;
            Awoken = Enabled = Started = false;
            Destroyed = false;
        }

        internal void Activate()
        {
            if (!Awoken)
            {
                Awoken = true;
                Engine.Send(this, "Awake");
            }
            if (this is Behaviour behaviour && behaviour.enabled && !Enabled && gameObject.activeInHierarchy && !Destroyed)
            {
                Enabled = true;
                Engine.Send(this, "OnEnable");
            }
        }

        /// <summary>
        /// Coroutines stop with their GameObject, not when only the behaviour is disabled.
        /// </summary>
        internal void Deactivate(bool stopCoroutines = true)
        {
            if (Enabled)
            {
                Enabled = false;
                Engine.Send(this, "OnDisable");
            }
            if (stopCoroutines && this is MonoBehaviour mono)
            {
                Engine.StopCoroutines(mono, null);
            }
        }

        internal void DestroyComponent()
        {
            if (Awoken)
            {
                Engine.Send(this, "OnDestroy");
            }
            if (this is MonoBehaviour mono)
            {
                Engine.StopCoroutines(mono, null);
            }
            Destroyed = true;
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (!value)
                {
                    Deactivate(false);
                }
                else if (gameObject.activeInHierarchy)
                {
                    Activate();
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Engine.StopCoroutines(this, routine);
            }
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            // The name is set to the type name, where Unity leaves a new instance's name empty.
            instance.name = type.Name;
            Engine.Send(instance, "Awake");
            Engine.Send(instance, "OnEnable");
            return instance;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new();
        internal object Waiting;
        internal float WaitUntil;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => _predicate();
    }

    /// <summary>
    /// The player loop: what the Unity player runs each frame, and the host's handle on it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> GameObjects = new();
        private static readonly List<Coroutine> s_coroutines = new();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new();
        private static readonly MainThreadContext s_context = new();

        /// <summary>
        /// Raised at the end of every frame, after LateUpdate: UniTask's waits and the FMOD studio
        /// update run here.
        /// </summary>
        public static event Action FrameEnded;

        /// <summary>
        /// Makes the calling thread the main thread: async continuations come back to it and run
        /// during the frame step.
        /// </summary>
        public static void InstallMainThreadContext() => System.Threading.SynchronizationContext.SetSynchronizationContext(s_context);

        /// <summary>
        /// Runs every static method marked with [RuntimeInitializeOnLoadMethod] in the assemblies,
        /// as the player does at start.
        /// </summary>
        public static void RunInitializeOnLoadMethods(IEnumerable<Assembly> assemblies)
        {
            var methods = assemblies
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)));
            foreach (MethodInfo method in methods.ToList())
            {
                method.Invoke(null, null);
            }
        }

        /// <summary>
        /// Quits: raises Application.quitting, destroys every object and forgets all engine state.
        /// </summary>
        public static void Reset()
        {
            Application.Quit();
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.DestroyHierarchy();
                }
            }
            GameObjects.Clear();
            s_coroutines.Clear();
            s_context.Clear();
            SceneManager.ResetScenes();
            Time.ResetClock();
            Input.ResetKeys();
        }

        /// <summary>
        /// Runs one frame: async continuations, Start, Update, coroutines, then LateUpdate.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            // No FixedUpdate or physics step runs in this frame, where Unity's player loop runs
            // them before Update.
            Time.Advance(deltaTime);
            s_context.Pump();
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine routine in s_coroutines.ToArray())
            {
                if (!routine.Done && s_coroutines.Contains(routine))
                {
                    Advance(routine);
                }
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            s_context.Pump();
            FrameEnded?.Invoke();
        }

        /// <summary>
        /// Steps frames until the given seconds of game time have passed.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.time + seconds - deltaTime * 0.5f;
            while (Time.time < end)
            {
                Step(deltaTime);
            }
        }

        /// <summary>
        /// Steps frames until done says so, or maxFrames have run.
        /// </summary>
        public static void RunUntil(Func<bool> done, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                Step();
            }
        }

        private static List<MonoBehaviour> LiveBehaviours() =>
            GameObjects.ToArray().SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();

        internal static void Send(object target, string methodName, object argument = null)
        {
            MethodInfo method = FindMessage(target.GetType(), methodName, argument != null);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string methodName, bool withArgument)
        {
            if (s_messages.TryGetValue((type, methodName + withArgument), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (withArgument ? 1 : 0));
            }
            s_messages[(type, methodName + withArgument)] = found;
            return found;
        }

        /// <summary>
        /// The owner's active state is not checked: the routine starts and runs its first step even
        /// on an inactive GameObject, where Unity logs an error and starts nothing.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            s_coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine only)
        {
            foreach (Coroutine routine in s_coroutines.Where(c => c.Owner == owner && (only == null || c == only)).ToList())
            {
                routine.Done = true;
                s_coroutines.Remove(routine);
            }
        }

        private static void Advance(Coroutine routine)
        {
            while (true)
            {
                switch (routine.Waiting)
                {
                    case WaitForSeconds when Time.time < routine.WaitUntil:
                    case Coroutine { Done: false }:
                        return;
                }
                routine.Waiting = null;
                if (routine.Stack.Count == 0)
                {
                    routine.Done = true;
                    s_coroutines.Remove(routine);
                    return;
                }
                IEnumerator top = routine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    routine.Stack.Clear();
                    continue;
                }
                if (routine.Done)
                {
                    return;
                }
                if (!moved)
                {
                    routine.Stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        routine.Waiting = wait;
                        routine.WaitUntil = Time.time + wait.Seconds;
                        return;
                    case Coroutine other:
                        routine.Waiting = other;
                        return;
                    case IEnumerator nested:
                        routine.Stack.Push(nested);
                        continue;
                    // Any other yielded value, an AsyncOperation included, resumes on the next
                    // frame, whereas Unity holds the routine until an AsyncOperation is done.
                    default:
                        return;
                }
            }
        }

        private sealed class MainThreadContext : System.Threading.SynchronizationContext
        {
            private readonly Queue<(System.Threading.SendOrPostCallback, object)> _queue = new();

            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                lock (_queue)
                {
                    _queue.Enqueue((d, state));
                }
            }

            public void Pump()
            {
                while (true)
                {
                    (System.Threading.SendOrPostCallback callback, object state) item;
                    lock (_queue)
                    {
                        if (_queue.Count == 0)
                        {
                            return;
                        }
                        item = _queue.Dequeue();
                    }
                    item.callback(item.state);
                }
            }

            public void Clear()
            {
                lock (_queue)
                {
                    _queue.Clear();
                }
            }
        }
    }
}

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new();
        private Transform _parent;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public Transform GetChild(int index) => Children[index];
        public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (_parent == newParent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            // Only the change to active is handled: moving an active object under an inactive
            // parent sends no OnDisable here, whereas Unity disables its components.
            if (!wasActive && gameObject.activeInHierarchy)
            {
                gameObject.RunActivation();
            }
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new(0, 0);
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 right => new(1, 0, 0);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public void Normalize() => this = normalized;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

        public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
        public override bool Equals(object obj) => obj is Vector3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            float half = angle * Mathf.Deg2Rad * 0.5f;
            float s = MathF.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(half));
        }

        /// <summary>
        /// Unity's order: Z first, then X, then Y.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) =>
            AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, Vector3.right) * AngleAxis(euler.z, Vector3.forward);

        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));

        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2f * (y * z - w * x);
                float ex, ey, ez;
                if (MathF.Abs(m12) < 0.999999f)
                {
                    ex = MathF.Asin(-m12);
                    ey = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                    ez = MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    ex = MathF.PI * 0.5f * -MathF.Sign(m12);
                    ey = MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                    ez = 0f;
                }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        private static float Wrap(float degrees)
        {
            float wrapped = degrees % 360f;
            if (wrapped < 0f)
            {
                wrapped += 360f;
            }
            return wrapped >= 359.9999f ? 0f : wrapped;
        }
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

        public static float MoveTowards(float current, float target, float maxDelta) =>
            MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta;
            time += delta;
        }

        internal static void ResetClock()
        {
            time = deltaTime = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        O = 111
    }

    /// <summary>
    /// Legacy input: the host presses keys, and a key reads as down during the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> s_downFrames = new();

        public static bool GetKeyDown(KeyCode key) => s_downFrames.TryGetValue(key, out int frame) && frame == Time.frameCount;

        public static void PressKey(KeyCode key) => s_downFrames[key] = Time.frameCount + 1;

        internal static void ResetKeys() => s_downFrames.Clear();
    }

    /// <summary>
    /// The numbers differ from Unity's LogType, where Error is 0, Assert 1, Warning 2, Log 3 and
    /// Exception 4; Error and Assert are absent here.
    /// </summary>
    public enum LogType
    {
        Warning,
        Log,
        Exception
    }

    /// <summary>
    /// The player log: every line goes to standard error, and to Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message, Object context = null) => Write(LogType.Log, message);
        public static void LogWarning(object message, Object context = null) => Write(LogType.Warning, message);
        public static void LogException(Exception exception, Object context = null) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.Error.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.RaiseLog(text, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
        LinuxEditor,
        Switch,
        PS5
    }

    public static class Application
    {
        public static string version = "1.0";
        public static string companyName = "DefaultCompany";
        public static string productName = "Garvedex";
        public static event Action<string, string, LogType> logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// The player that this machine's system would run.
        /// </summary>
        public static RuntimePlatform platform => OperatingSystem.IsLinux() ? RuntimePlatform.LinuxPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.WindowsPlayer;

        /// <summary>
        /// As on Linux: $XDG_CONFIG_HOME (else ~/.config)/unity3d/company/product.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                // The Linux layout is used on every system here, whereas Unity on Windows and
                // macOS puts this folder elsewhere.
                string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config))
                {
                    config = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                }
                string path = System.IO.Path.Combine(config, "unity3d", companyName, productName);
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The stack trace argument is always empty here; Unity passes the trace of the logging
        /// call.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        internal static void Quit()
        {
            Action handlers = quitting;
            quitting = null;
            handlers?.Invoke();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>
    /// Resources folders are the Resources folders beside the program.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string resource = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = System.IO.Path.GetDirectoryName(resource);
            string file = System.IO.Directory.Exists(folder)
                ? System.IO.Directory.GetFiles(folder, System.IO.Path.GetFileName(resource) + ".*").FirstOrDefault()
                : null;
            // Only a TextAsset can be loaded; any other type gives null here, where Unity loads
            // any asset type found under Resources.
            if (file == null || typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            return (T)(Object)new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileNameWithoutExtension(file) };
        }
    }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8f)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinAttribute : Attribute
    {
        public MinAttribute(float min)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnAfterDeserialize();
    }

    /// <summary>
    /// Reads what Unity serialises: public and [SerializeField] fields, nested serialisable types,
    /// arrays and lists, enums as numbers or names and fixed byte buffers as hex text.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)Read(System.Text.Json.Nodes.JsonNode.Parse(json), typeof(T));

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))));
        }

        /// <summary>
        /// A ScriptableObject type is created and filled here, whereas Unity's FromJson rejects
        /// types derived from UnityEngine.Object with an ArgumentException.
        /// </summary>
        private static object Create(Type type) =>
            typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type)
            : type == typeof(string) ? null : Activator.CreateInstance(type, true);

        private static object Read(System.Text.Json.Nodes.JsonNode node, Type type)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                var value = node.AsValue();
                return value.TryGetValue(out string text) ? Enum.Parse(type, text) : Enum.ToObject(type, value.GetValue<long>());
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return Convert.ChangeType(node.AsValue().GetValue<System.Text.Json.JsonElement>().ToString(), type, System.Globalization.CultureInfo.InvariantCulture);
            }
            // A top-level array or list is read here too, which Unity's JsonUtility does not
            // support; it expects an object at the top level.
            if (type.IsArray)
            {
                return node.AsArray().Select(n => Read(n, type.GetElementType())).ToArrayOf(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in node.AsArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            object target = Create(type);
            var obj = node.AsObject();
            foreach (FieldInfo field in Fields(type))
            {
                if (!obj.TryGetPropertyValue(field.Name, out var child))
                {
                    continue;
                }
                var buffer = field.GetCustomAttribute<System.Runtime.CompilerServices.FixedBufferAttribute>();
                field.SetValue(target, buffer != null ? FromHex(child.GetValue<string>(), field.FieldType) : Read(child, field.FieldType));
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }

        private static object FromHex(string hex, Type bufferType)
        {
            byte[] bytes = Convert.FromHexString(hex);
            IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, ptr, bytes.Length);
                return System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, bufferType);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }
        }

        private static Array ToArrayOf(this IEnumerable<object> items, Type elementType)
        {
            object[] source = items.ToArray();
            Array array = Array.CreateInstance(elementType, source.Length);
            for (int i = 0; i < source.Length; i++)
            {
                array.SetValue(source[i], i);
            }
            return array;
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// No physics engine runs: the body keeps its velocities, mass and the accumulated force and
    /// torque. Making it kinematic clears them, as the physics engine does.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 _velocity;
        private Vector3 _angularVelocity;
        private Vector3 _force;
        private Vector3 _torque;
        private bool _isKinematic;

        public float mass = 1f;

        public Vector3 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public Vector3 angularVelocity
        {
            get => _angularVelocity;
            set => _angularVelocity = value;
        }

        public bool isKinematic
        {
            get => _isKinematic;
            set
            {
                if (value && !_isKinematic)
                {
                    _velocity = _angularVelocity = _force = _torque = Vector3.zero;
                }
                _isKinematic = value;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (_isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    _force += force;
                    break;
                case ForceMode.Impulse:
                    _velocity += force / mass;
                    break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!_isKinematic)
            {
                _torque += torque;
            }
        }

        public Vector3 GetAccumulatedForce(float step = 0.02f) => _force;

        public Vector3 GetAccumulatedTorque(float step = 0.02f) => _torque;
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    /// <summary>
    /// What the physics engine reports for a contact; here whoever plays the physics engine builds it.
    /// </summary>
    public class Collision
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new();

        /// <summary>
        /// Any name is accepted and stored, and GetBool gives false for one never set; Unity's
        /// Animator warns when a parameter is missing from its controller and leaves it unset.
        /// </summary>
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public class ParticleSystem : Component
    {
        private float _startSpeed = 5f;

        public bool isPlaying { get; private set; }
        public bool isEmitting => isPlaying;
        public MainModule main => new(this);

        /// <summary>
        /// Only this system starts; Unity's Play starts child particle systems too by default.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) => _system = system;

            public MinMaxCurve startSpeed
            {
                get => _system._startSpeed;
                set => _system._startSpeed = value.constant;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) => this.constant = constant;

            public static implicit operator MinMaxCurve(float constant) => new(constant);
        }
    }

    public class Shader : Object
    {
        private static readonly HashSet<string> s_globalKeywords = new();

        public static void EnableKeyword(string keyword) => s_globalKeywords.Add(keyword);
        public static void DisableKeyword(string keyword) => s_globalKeywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => s_globalKeywords.Contains(keyword);
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        /// <summary>
        /// Setting gives this renderer the material as its own.
        /// </summary>
        public Material material
        {
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
    }

    public class Texture2D : Object
    {
    }

    public static class QualitySettings
    {
        public static Rendering.RenderPipelineAsset renderPipeline { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(int handle) => this.handle = handle;

        public int handle { get; }
        public string name => SceneManager.Data(this)?.Name;
        public bool isLoaded => SceneManager.Data(this)?.Loaded ?? false;

        public GameObject[] GetRootGameObjects()
        {
            int own = handle;
            return Engine.GameObjects.Where(go => go.transform.parent == null && go.OwnScene.handle == own).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    /// <summary>
    /// Scenes are not written: loading a named scene gives an empty scene of that name.
    /// </summary>
    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public string Name;
            public bool Loaded;
        }

        private static readonly Dictionary<int, SceneData> s_scenes = new();
        private static int s_nextHandle;
        private static Scene s_active;

        internal static Scene DontDestroyOnLoadScene { get; private set; }

        static SceneManager() => ResetScenes();

        internal static SceneData Data(Scene scene) => s_scenes.TryGetValue(scene.handle, out SceneData data) ? data : null;

        internal static void ResetScenes()
        {
            s_scenes.Clear();
            DontDestroyOnLoadScene = CreateScene("DontDestroyOnLoad");
            s_active = CreateScene("Boot");
        }

        private static Scene CreateScene(string sceneName)
        {
            var scene = new Scene(++s_nextHandle);
            s_scenes[scene.handle] = new SceneData { Name = sceneName, Loaded = true };
            return scene;
        }

        public static Scene GetActiveScene() => s_active;

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            s_active = scene;
            return true;
        }

        public static Scene GetSceneByName(string name) =>
            new(s_scenes.Where(s => s.Value.Loaded && s.Value.Name == name).Select(s => s.Key).FirstOrDefault());

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.OwnScene = scene;

        /// <summary>
        /// Here the scene loads within this call, the old scenes are destroyed at once and the new
        /// scene is returned; Unity's LoadScene returns nothing and loads on the next frame.
        /// </summary>
        public static Scene LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in s_scenes.Keys.ToList())
                {
                    if (handle != DontDestroyOnLoadScene.handle)
                    {
                        UnloadScene(new Scene(handle));
                    }
                }
            }
            Scene scene = CreateScene(sceneName);
            if (mode == LoadSceneMode.Single || !s_active.isLoaded)
            {
                s_active = scene;
            }
            return scene;
        }

        /// <summary>
        /// The scene stops being loaded before its objects are destroyed, so their OnDisable sees
        /// an unloading scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Unloading finishes within this call and the returned operation holds no state; Unity
            // unloads over later frames and refuses to unload the last loaded scene.
            UnloadScene(scene);
            return new AsyncOperation();
        }

        private static void UnloadScene(Scene scene)
        {
            SceneData data = Data(scene);
            if (data == null)
            {
                return;
            }
            data.Loaded = false;
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                root.DestroyHierarchy();
            }
            s_scenes.Remove(scene.handle);
            if (s_active == scene)
            {
                s_active = new Scene(s_scenes.Keys.LastOrDefault(h => h != DontDestroyOnLoadScene.handle));
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public abstract class RenderPipelineAsset : ScriptableObject
    {
    }

    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
