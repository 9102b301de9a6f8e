// Stand-in for the Unity engine (a plain stand-in, not a rebuilt engine): the one static world of objects,
// their lifecycle messages (Awake, OnEnable, OnDisable, OnDestroy), SendMessage, Instantiate's deep copy and
// destruction, as the game's scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int building;
        static List<GameObject> builtObjects = new List<GameObject>();

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects = new List<GameObject>();
            pendingDestroy = new List<Object>();
            behaviours = new List<MonoBehaviour>();
            builtObjects = new List<GameObject>();
            building = 0;
        }

        internal static List<GameObject> Objects()
        {
            return new List<GameObject>(objects);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building > 0)
            {
                builtObjects.Add(go);
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
        }

        /// <summary>Runs code that makes objects the way a scene load does: Awake and OnEnable wait until it
        /// returns, so fields can be wired first.</summary>
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                List<GameObject> made = builtObjects;
                builtObjects = new List<GameObject>();
                foreach (GameObject go in made)
                {
                    foreach (Component c in new List<Component>(go.components))
                    {
                        RefreshComponent(c);
                    }
                }
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in new List<Transform>(root.transform.children))
            {
                foreach (GameObject go in Subtree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            if (building > 0)
            {
                return;
            }
            foreach (GameObject go in new List<GameObject>(Subtree(root)))
            {
                foreach (Component c in new List<Component>(go.components))
                {
                    RefreshComponent(c);
                }
            }
        }

        /// <summary>Brings a component's state in line with its object: Awake once active, OnEnable and
        /// OnDisable as it goes live or not, coroutines stopped when its object goes inactive.</summary>
        internal static void RefreshComponent(Component c)
        {
            if (building > 0 || c.destroyed)
            {
                return;
            }
            bool active = c.gameObject.activeInHierarchy;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            bool shouldLive = active && b.enabledField && (mb == null || mb.awoken);
            if (shouldLive && !b.live)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (mb != null && !active)
            {
                Scheduler.Stop(mb, co => true);
            }
        }

        static MethodInfo[] Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                        {
                            list.Add(m);
                        }
                    }
                    if (list.Count > 0)
                    {
                        break;
                    }
                }
                found = list.ToArray();
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static bool Has(Component c, string name)
        {
            return Find(c.GetType(), name).Length > 0;
        }

        /// <summary>Calls a method by name, private ones too: with no value it picks the overload without a
        /// parameter if there is one; a single parameter gets the value, or its default when the value does not
        /// fit. Returns what the method returns, or null when there is none.</summary>
        internal static object Invoke(Component c, string name, object value, bool hasValue)
        {
            MethodInfo[] found = Find(c.GetType(), name);
            if (found.Length == 0)
            {
                return null;
            }
            MethodInfo m = Array.Find(found, x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? found[0];
            object[] args = new object[m.GetParameters().Length];
            if (args.Length == 1)
            {
                ParameterInfo p = m.GetParameters()[0];
                if (value != null && p.ParameterType.IsInstanceOfType(value))
                {
                    args[0] = value;
                }
                else if (value != null && value is IConvertible && p.ParameterType.IsPrimitive)
                {
                    args[0] = Convert.ChangeType(value, p.ParameterType);
                }
                else
                {
                    args[0] = p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
                }
            }
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls an engine message (Awake, Update, ...) and starts it as a coroutine when it returns
        /// one.</summary>
        internal static void Call(Component c, string name, object value = null)
        {
            if (!Has(c, name))
            {
                return;
            }
            object result = Invoke(c, name, value, value != null);
            if (result is IEnumerator routine && c is MonoBehaviour mb)
            {
                Scheduler.Start(mb, routine, null);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in new List<Component>(go.components))
                {
                    if (c is MonoBehaviour mb && !c.destroyed && Has(c, name))
                    {
                        received = true;
                        object result = Invoke(c, name, value, hasValue);
                        if (result is IEnumerator routine)
                        {
                            Scheduler.Start(mb, routine, null);
                        }
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if ((object)obj != null && !pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void FlushDestroyed()
        {
            List<Object> list = pendingDestroy;
            pendingDestroy = new List<Object>();
            foreach (Object obj in list)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in new List<Transform>(go.transform.children))
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in new List<Component>(go.components))
                {
                    Retire(c);
                }
                go.destroyed = true;
                if (go.transform.parentField != null)
                {
                    go.transform.parentField.children.Remove(go.transform);
                }
                objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            // A Transform skips this branch and falls through to the last line, so it is only
            // flagged destroyed. Its object, children and parent link stay as they were and
            // nothing is logged, unlike Unity, which logs an error and leaves the Transform
            // intact.
            if (comp != null && !(comp is Transform))
            {
                Retire(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c is Behaviour b && b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                Scheduler.Stop(mb, co => true);
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys what the next scene does not keep (objects not marked DontDestroyOnLoad).</summary>
        internal static List<GameObject> UnloadScene()
        {
            List<GameObject> kept = new List<GameObject>();
            foreach (GameObject go in Objects())
            {
                if (go.destroyed || go.transform.parent != null)
                {
                    continue;
                }
                if (go.keepOnLoad)
                {
                    kept.Add(go);
                }
                else
                {
                    DestroyNow(go);
                }
            }
            return kept;
        }

        // ---- Instantiate: a deep copy of the object, its children and their components' fields ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(source, null, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
                clone.transform.localPosition = position ?? source.transform.position;
                clone.transform.localRotation = rotation ?? source.transform.rotation;
                clone.name = source.name + "(Clone)";
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeField = source.activeField;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentField = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    Attach(go, copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static readonly Assembly engine = typeof(World).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (value.GetType().IsSerializable && depth < 8 && !(value.GetType().Namespace ?? "").StartsWith("System"))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    // Every field of a nested serializable object is copied here, including
                    // private fields without SerializeField and NonSerialized fields. Unity
                    // applies the same public-or-SerializeField rule inside nested serializable
                    // classes that it applies to component fields.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            // Other reference values, such as a Dictionary or a HashSet field, come back as the
            // same instance, so the clone shares them with the original. Unity does not serialize
            // such fields, so its clone keeps the value its own field initializer created.
            return value;
        }
    }
}
