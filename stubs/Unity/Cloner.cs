// Stand-in for the Unity engine (UnityEngine): Instantiate's copy. The tree is cloned with its
// components; serialized fields are copied as Unity copies them, references inside the tree
// pointing into the clone, UnityEvents copied with their persistent listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Engine.Load(() =>
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                copy.transform.SetParent(parent, false);
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = source.tag,
                layer = source.layer,
                active = source.active
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(nc);
                    map[c] = nc;
                }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Assembly == typeof(Object).Assembly;
                    if (f.IsNotSerialized || !Serialized(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
        }

        /// <summary>Gives a script's null serialized strings, arrays, lists, events and plain classes
        /// their empty values, as Unity's loading does.</summary>
        internal static void Fill(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsNotSerialized || !Serialized(ft) || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(c, ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : typeof(UnityEventBase).IsAssignableFrom(ft) || ft.IsGenericType ? Activator.CreateInstance(ft, true)
                        : RuntimeHelpers.GetUninitializedObject(ft));
                }
        }

        /// <summary>
        /// Unlike Unity, which serializes [Serializable] structs from any namespace, a struct
        /// counts here only if it is in UnityEngine, so a script's own [Serializable] struct fields
        /// are not copied by Instantiate. Arrays or lists of arrays or lists do count here,
        /// although Unity does not serialize nested collections.
        /// </summary>
        static bool Serialized(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Namespace == "UnityEngine"
            || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
            || t.IsArray && Serialized(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0])
            || t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
               && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase e: return e.Copy();
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string)) return value;
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
