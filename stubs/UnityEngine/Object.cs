// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                EngineHost.ScheduleDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject._dontDestroyOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    found.Add(t);
                }
                foreach (Component c in go._components)
                {
                    if (c is T ct && !c._destroyed)
                    {
                        found.Add(ct);
                    }
                }
            }
            return found.ToArray();
        }
    }

    // Instantiate's deep copy: the object tree with all components, serialized fields copied and
    // references into the copied tree remapped to the copies.
    internal static class Cloner
    {
        private static readonly Assembly Engine = typeof(Object).Assembly;

        private static readonly HashSet<Type> EngineBases = new HashSet<Type>
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Transform), typeof(ScriptableObject),
        };

        // Game types: public or [SerializeField] fields; engine stand-in types: all their own fields.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool engineKeepsAll)
        {
            for (Type t = type; t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                bool all = engineKeepsAll && t.Assembly == Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (all || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))))
                    {
                        yield return f;
                    }
                }
            }
        }

        // With a parent the copy keeps its local values (the engine's worldPositionStays = false).
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component c)
                {
                    CopyComponent(c, (Component)pair.Value, map);
                }
            }
            Transform t = root.transform;
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            else
            {
                t.localPosition = source.transform.position;
                t.localRotation = source.transform.rotation;
            }
            EngineHost.SyncTree(root);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true);
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component c in source._components)
            {
                if (!c._destroyed)
                {
                    map[c] = EngineHost.AttachRaw(go, c.GetType());
                }
            }
            foreach (Transform child in source.transform._children)
            {
                Transform copy = CopyTree(child.gameObject, map).transform;
                copy._parent = go.transform;
                go.transform._children.Add(copy);
            }
            return go;
        }

        private static void CopyComponent(Component source, Component copy, Dictionary<object, object> map)
        {
            if (source is Transform st)
            {
                var ct = (Transform)copy;
                ct.localPosition = st.localPosition;
                ct.localRotation = st.localRotation;
                ct.localScale = st.localScale;
            }
            if (source is Behaviour sb)
            {
                ((Behaviour)copy)._enabled = sb._enabled;
            }
            CopyFields(source, copy, map);
        }

        private static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType(), true))
            {
                if (TryCopy(f.GetValue(source), f.DeclaringType.Assembly == Engine, map, out object value))
                {
                    f.SetValue(copy, value);
                }
            }
        }

        private static bool TryCopy(object value, bool engine, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string)
            {
                return true;
            }
            Type type = value.GetType();
            // Delegate fields are carried into the clone, with targets inside the copied tree
            // rebound to their copies, unlike Unity, which does not serialize plain delegate
            // fields, so Instantiate does not carry them over.
            if (value is Object || value is Delegate)
            {
                result = Remap(value, map);
                return true;
            }
            if (type.IsValueType)
            {
                return true;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), engine, map, out object item))
                    {
                        copy.SetValue(item, i);
                    }
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object element in (System.Collections.IList)value)
                {
                    TryCopy(element, engine, map, out object item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                result = Activator.CreateInstance(type, true);
                CopyFields(value, result, map);
                return true;
            }
            return engine;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Delegate d)
            {
                Delegate combined = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    Delegate rebound = part.Target != null && map.TryGetValue(part.Target, out object target)
                        ? Delegate.CreateDelegate(part.GetType(), target, part.Method)
                        : part;
                    combined = Delegate.Combine(combined, rebound);
                }
                return combined;
            }
            return map.TryGetValue(value, out object mapped) ? mapped : value;
        }
    }
}
