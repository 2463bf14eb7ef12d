// Stand-in for the Unity engine: Object with Unity's null rule, Instantiate (serialized fields
// only), deferred Destroy, DontDestroyOnLoad and the FindObjectOfType lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, Tuple.Create(position, rotation));
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.time + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of whatever hierarchy the target is in, so a child object keeps its
            // whole tree alive. Unity honours DontDestroyOnLoad only on root objects and gives a
            // warning for others.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T self)
                {
                    found.Add(self);
                }
                foreach (Component c in go.components)
                {
                    if (c is T match)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        static Object Clone(Object original, Tuple<Vector3, Quaternion> placement)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject or a Component can be instantiated here. Any other Object, such as
            // a Material, fails this cast with an InvalidCastException, whereas Unity can clone
            // any Object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> added = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, null, map, added);
            copy.name = source.name + "(Clone)";
            if (placement != null)
            {
                copy.transform.localPosition = placement.Item1;
                copy.transform.rotation = placement.Item2;
            }
            foreach (KeyValuePair<Component, Component> pair in added)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            foreach (KeyValuePair<Component, Component> pair in added)
            {
                Engine.Wake(pair.Value);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> added)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.activeSelfRaw = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            if (parent != null)
            {
                copy.transform.AttachTo(parent);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component made = copy.AddComponentRaw(c.GetType());
                map[c] = made;
                added.Add(new KeyValuePair<Component, Component>(c, made));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, copy.transform, map, added);
            }
            return copy;
        }

        // Copies the serialized fields of a component or [Serializable] object, deep for lists,
        // arrays and serializable classes, remapping references into the cloned hierarchy.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
                    }
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            string ns = t.Namespace ?? "";
            // Rect and Bounds carry no [Serializable] in this stub, so fields of those types are
            // not copied by Instantiate, although Unity serializes both.
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && ns != "System" && !ns.StartsWith("System.");
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            // A null class, array or list field stays null in the copy, whereas Unity's serializer
            // gives a new instance or an empty collection. A struct is returned as it is, so a
            // list or class object inside a serializable struct ends up shared with the original
            // rather than copied as Unity would.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object unityObject)
            {
                return map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            object made = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, made, map);
            return made;
        }
    }
}
