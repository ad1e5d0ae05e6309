// Stands in for the Unity engine core: objects, game objects, components, transforms, script messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ThirdParty")]

// Instantiate copies by Unity's serialization marks, [Serializable] and [NonSerialized].
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool dying;
        [NonSerialized] private string _name = string.Empty;

        public string name
        {
            get { return this is Component c && (object)c.go != null ? c.go.name : _name; }
            set { if (this is Component c && (object)c.go != null) c.go.name = value; else _name = value; }
        }

        internal static bool Dead(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !Dead(exists);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a game object or a component can be copied: Engine.Clone casts anything else to
            // GameObject, so any other engine object throws InvalidCastException here, whereas
            // Unity also instantiates assets such as a ScriptableObject.
            return (T)Engine.Clone(original);
        }

        /// <summary>
        /// Destroys at the end of the current frame (the end of the next Frames.Step).
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!Dead(obj) && !Engine.pendingDestroy.Exists(o => ReferenceEquals(o, obj)))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// There is one scene here, never unloaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform { go = this };
            components.Add(_transform);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && !destroyed && ((object)_transform._parent == null || _transform._parent.go.activeInHierarchy); }
        }

        /// <summary>
        /// Fires OnEnable/OnDisable down the children only when activeInHierarchy really changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy)
            {
                Engine.Refresh(this);
            }
        }

        public static GameObject Find(string name)
        {
            // The name is compared whole, so a name containing '/' never acts as a path here,
            // whereas Unity reads such a name as a path down the hierarchy.
            return Engine.objects.Find(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the [RequireComponent] types first; runs Awake, then OnEnable, when the object is active.
        /// A RectTransform replaces the Transform.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType == typeof(RectTransform) && !(_transform is RectTransform) ? ToRectTransform() : _transform;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type type in required.types)
                {
                    if (GetComponent(type) == null)
                    {
                        AddComponent(type);
                    }
                }
            }
            Component component = Engine.Create(this, componentType);
            if (component is Behaviour behaviour)
            {
                Engine.UpdateState(behaviour);
            }
            return component;
        }

        internal RectTransform ToRectTransform()
        {
            Transform old = _transform;
            RectTransform rect = new RectTransform { go = this, _parent = old._parent, children = old.children };
            rect.localPosition = old.localPosition;
            rect.localScale = old.localScale;
            if ((object)old._parent != null)
            {
                old._parent.children[old._parent.children.IndexOf(old)] = rect;
            }
            foreach (Transform child in rect.children)
            {
                child._parent = rect;
            }
            components[0] = rect;
            _transform = rect;
            old.destroyed = true;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false, true);
            return found.ToArray();
        }

        /// <summary>
        /// Depth first over this object and its children; only active objects unless includeInactive.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, false);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            if (!selfOnly)
            {
                foreach (Transform child in _transform.children)
                {
                    child.go.Collect(found, includeInactive, false);
                }
            }
        }

        /// <summary>
        /// This object, then its parents; only active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; (object)t != null; t = t._parent)
            {
                T found = t.go.GetComponent<T>();
                if (found != null && t.go.activeInHierarchy)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go._transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        /// <summary>
        /// Runs on a fresh clone once all its fields are copied, before its Awake.
        /// </summary>
        internal virtual void OnCloned()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool started;

        /// <summary>
        /// Toggling fires OnEnable/OnDisable while the object is active.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.UpdateState(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield at once; the rest runs over Frames.Step.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        /// <summary>
        /// Calls the parameterless method of that name on this script after time seconds.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.now + time, frame = Time.frameCount });
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Send(instance, "Awake");
            Engine.Send(instance, "OnEnable");
            return instance;
        }
    }

    /// <summary>
    /// Position and scale relative to the parent (no rotation); children in sibling order.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
        }

        public Vector3 position
        {
            get { return (object)_parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + Vector3.Scale(localScale, position);
            return (object)_parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)_parent == null ? position : _parent.InverseTransformPoint(position);
            return Divide(p - localPosition, localScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }

        /// <summary>
        /// Appends this as the last child, keeping its local position and scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is never read, so the local position and scale always stay; Unity
            // keeps them only when it is false, and with true changes them to keep the world
            // position.
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            if ((object)_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = parent;
            if ((object)parent != null)
            {
                parent.children.Add(this);
            }
            if (was != go.activeInHierarchy)
            {
                Engine.Refresh(go);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException,
            // where Unity throws a UnityException instead.
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // An object without a parent always gives 0 here, and SetSiblingIndex leaves it in
            // place, while Unity orders root objects within the scene.
            return (object)_parent == null ? 0 : _parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)_parent != null)
            {
                List<Transform> siblings = _parent.children;
                siblings.Remove(this);
                siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Enumerates the direct children as they were when the loop began.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Anchors and pivot are taken as centred: anchoredPosition is the local position.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only stored: no rectangle or layout is derived from it, unlike Unity, where it sets the
        /// rectangle's size relative to its anchors.
        /// </summary>
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped, as are the height and tooltip passed to the two attributes
        /// below, so these only mark a field; Unity keeps each value for drawing the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] requiredComponents)
        {
            types = Array.FindAll(requiredComponents, t => t != null);
        }
    }

    /// <summary>
    /// The engine's bookkeeping: every object, script messages, coroutines, invokes, deferred destroys, cloning.
    /// </summary>
    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal int frame;
        }

        internal const double Epsilon = 1e-5;
        internal static double now;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The parameterless method of that name declared nearest to the concrete type, any visibility.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; method == null && t != null && t != typeof(Object); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a script message by name; an exception is logged, as Unity does, and the frame goes on.
        /// </summary>
        internal static void Send(Object target, string message)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour script)
                {
                    script.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Component Create(GameObject go, Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.go = go;
            go.components.Add(component);
            if (component is Behaviour behaviour)
            {
                behaviours.Add(behaviour);
            }
            return component;
        }

        /// <summary>
        /// Brings a script in line with its object: Awake on first activity, then OnEnable or OnDisable.
        /// </summary>
        internal static void UpdateState(Behaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            bool active = !b.dying && b.go.activeInHierarchy;
            if (!b.awoken && active)
            {
                b.awoken = true;
                Send(b, "Awake");
                active = !b.dying && b.go.activeInHierarchy;
            }
            bool shouldLive = active && b.awoken && b.enabled;
            if (shouldLive && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!active && b is MonoBehaviour script)
            {
                StopCoroutines(script);
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    UpdateState(b);
                }
            }
            foreach (Transform child in go._transform.children.ToArray())
            {
                Refresh(child.go);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.destroyed || owner.dying || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.ForEach(c => { if (ReferenceEquals(c.owner, owner)) c.done = true; });
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                SetDying(go);
                Refresh(go);
                SendDestroy(go);
                if ((object)go._transform._parent != null)
                {
                    go._transform._parent.children.Remove(go._transform);
                    go._transform._parent = null;
                }
                SetDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform of '" + obj.name + "' is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                component.dying = true;
                if (component is Behaviour b)
                {
                    UpdateState(b);
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                component.go.components.Remove(component);
                Forget(component);
            }
            else
            {
                // Only OnDestroy is sent to a destroyed ScriptableObject, although CreateInstance
                // sent it OnEnable; Unity calls OnDisable on it first.
                Send(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        private static void SetDying(GameObject go)
        {
            go.dying = true;
            go.components.ForEach(c => c.dying = true);
            go._transform.children.ForEach(t => SetDying(t.go));
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && !b.destroyed)
                {
                    Send(b, "OnDestroy");
                }
            }
            foreach (Transform child in go._transform.children.ToArray())
            {
                SendDestroy(child.go);
            }
        }

        private static void SetDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(Forget);
            go._transform.children.ForEach(t => SetDestroyed(t.go));
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour script)
            {
                StopCoroutines(script);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, script));
            }
        }

        /// <summary>
        /// Runs the deferred destroys, including those asked for while they run.
        /// </summary>
        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static Object Clone(Object original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original is Component c ? c.go : (GameObject)original;
            GameObject root = Build(source, map);
            root._active = false;
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            foreach (object copy in new List<object>(map.Values))
            {
                (copy as Component)?.OnCloned();
            }
            root.SetActive(source._active);
            return (Object)map[original];
        }

        private static GameObject Build(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy._active = source._active;
            if (source._transform is RectTransform)
            {
                copy.ToRectTransform();
            }
            map[source] = copy;
            map[source._transform] = copy._transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = Create(copy, c.GetType());
                }
            }
            foreach (Transform child in source._transform.children)
            {
                GameObject childCopy = Build(child.go, map);
                childCopy._transform._parent = copy._transform;
                copy._transform.children.Add(childCopy._transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies every instance field but [NonSerialized] ones, through the whole class chain.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            // Unlike Unity, which copies only the fields it serializes (public or [SerializeField]
            // ones of types it can serialize), this copies every field without [NonSerialized],
            // private fields and auto-property backing fields included, so a clone can carry state
            // that in Unity would start from its field initializer.
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsNotSerialized)
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        /// <summary>
        /// References into the original point at their clones; lists, arrays, events and [Serializable]
        /// plain classes are copied; anything else is shared.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            object copy;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out copy))
            {
                return copy;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                return value;
            }
            // Each part of the invocation list is rebuilt with its target swapped for that
            // target's clone when the target was cloned; Unity does not serialize plain C#
            // delegates or events, so there the clone's field keeps its initial value.
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    object target;
                    result = Delegate.Combine(result, part.Target is Object && map.TryGetValue(part.Target, out target)
                        ? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part);
                }
                return result;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array newArray = (Array)array.Clone();
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (type.IsSerializable && type.Assembly != typeof(object).Assembly)
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
                // Recording the copy before its fields are filled lets two fields that share one
                // instance share one copy, and stops cycles; Unity serializes such classes inline
                // without [SerializeReference], so shared references become separate copies there.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Dictionaries, classes without [Serializable] and other core-library classes reach
            // here and are shared between original and clone, whereas Unity does not serialize
            // them, so its clone keeps the value its own initializer gave.
            return value;
        }
    }
}
