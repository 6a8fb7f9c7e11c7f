// Stand-in for Unity's Object.Instantiate, written for this project: clones a whole GameObject tree,
// copying the serialized fields of every component (public or [SerializeField], not [NonSerialized]) and
// pointing references into the tree at the clones, as Unity's serializer does. Other fields keep the values
// the component's constructor gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Lifecycle.suspended++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
                root.transform.SetParent(parent);
            }
            finally
            {
                Lifecycle.suspended--;
            }

            Lifecycle.Refresh(root);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform) CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly &&
                    !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    yield return f;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(source.GetType())) f.SetValue(target, Clone(f.GetValue(source), map));
        }

        private static object Clone(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return value;
            }

            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (value is Array array)
            {
                var result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Clone(array.GetValue(i), map), i);
                return result;
            }

            bool collection = value is IList || value is IDictionary;
            // A class-typed field whose type is not [Serializable] keeps pointing at the
            // original's object in the clone here, while Unity's serializer skips such a field and
            // leaves the clone's own value; dictionaries, which Unity does not serialize at all,
            // are copied here entry by entry.
            if (!type.IsValueType && !collection && !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            var clone = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            if (value is IDictionary dictionary)
                foreach (DictionaryEntry e in dictionary) ((IDictionary)clone).Add(Clone(e.Key, map), Clone(e.Value, map));
            else if (value is IList list)
                foreach (var item in list) ((IList)clone).Add(Clone(item, map));
            else if (type.IsValueType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(clone, Clone(f.GetValue(value), map));
            else
                CopyFields(value, clone, map);
            return clone;
        }
    }
}
