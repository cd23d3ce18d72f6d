// Stand-in for UnityEngine.Object: identity, Unity's null rule, Instantiate, deferred Destroy and the finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_InstanceId = ++s_NextId;
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return m_Destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.MoveToScene(SceneManager.DontDestroyOnLoadScene);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, (position, rotation));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        /// Active objects only, as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        private static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3, Quaternion)? pose)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // This is a shallow copy, so arrays, lists and class objects held in fields stay
                // shared with the original, while Unity's Instantiate gives the copy its own
                // serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceId = ++s_NextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            EngineLoop.Build(() =>
            {
                root = CopyHierarchy(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                {
                    if (pair.Key is Component from)
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                if (pose.HasValue)
                {
                    root.transform.SetParent(parent, false);
                    root.transform.position = pose.Value.Item1;
                    root.transform.rotation = pose.Value.Item2;
                }
                else if (parent != null)
                {
                    if (worldSpace)
                    {
                        root.transform.position = source.transform.position;
                        root.transform.rotation = source.transform.rotation;
                    }
                    root.transform.SetParent(parent, worldSpace);
                }
                EngineLoop.Activate(root);
            });
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name);
            map[from] = to;
            to.m_ActiveSelf = from.m_ActiveSelf;
            to.tag = from.tag;
            to.layer = from.layer;
            if (from.transform is RectTransform)
            {
                to.AddComponent<RectTransform>();
            }
            to.transform.CopyLocal(from.transform);
            to.transform.SetParent(parent, false);
            map[from.transform] = to.transform;
            foreach (Component c in from.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = to.CreateComponent(c.GetType());
                map[c] = copy;
            }
            for (int i = 0; i < from.transform.childCount; i++)
            {
                CopyHierarchy(from.transform.GetChild(i).gameObject, to.transform, map);
            }
            return to;
        }

        /// Copies what Unity would serialize: public and [SerializeField] fields of the project's
        /// scripts, every field of the stand-ins' own components; references inside the copied
        /// hierarchy point at the copy.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).m_Enabled = b.m_Enabled;
            }
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(RectTransform))
                {
                    break;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsCopied(f))
                    {
                        f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                    }
                }
            }
        }

        /// What Unity's serializer gives a new script: serialised strings, arrays, lists and
        /// [Serializable] classes are never null.
        internal static void FillSerializedDefaults(object target, Type type, int depth)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopied(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (!ft.IsValueType && depth < 10 && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        FillSerializedDefaults(value, ft, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsCopied(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !IsSerializable(f.FieldType))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        private static bool IsSerializable(Type t)
        {
            // Any struct passes here, and arrays or lists of arrays or lists pass through the
            // recursion. Unity serializes only [Serializable] structs, no nested collections and
            // no plain C# delegates.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                // Delegates are copied and rebound to the copied objects here, while Unity does
                // not serialize plain C# delegate fields, so its clones do not take them from the
                // original.
                case Delegate d:
                    return RemapDelegate(d, map);
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CloneValue(item, map, depth + 1));
                    }
                    return newList;
            }
            Type type = value.GetType();
            // Past ten levels the value is returned as it is, shared with the original, while
            // Unity's serializer stops at a depth of ten.
            if (type.IsPrimitive || type.IsEnum || depth > 10)
            {
                return value;
            }
            if (type.IsValueType && type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum))
            {
                return value;
            }
            // The copy is made without running a constructor, and every field is carried over,
            // with fields that cannot be serialized copied by reference. Unity copies only the
            // serialized fields of a nested class.
            object copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, IsSerializable(f.FieldType) ? CloneValue(f.GetValue(value), map, depth + 1) : f.GetValue(value));
                }
            }
            return copy;
        }

        private static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate one = part;
                if (part.Target is Object target && map.TryGetValue(target, out Object mapped))
                {
                    one = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                }
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
