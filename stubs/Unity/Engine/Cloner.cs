/*
 * Stands in for Unity's cloning (Object.Instantiate) and serialization rules: new instances,
 * serialized fields copied deeply, references into the clone re-pointed, UnityEvents keep
 * persistent listeners only; Awake/OnEnable once the clone is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            var so = original as ScriptableObject;
            if (so != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map[so] = copy;
                CopyFields(so, copy, so.GetType(), map, 0);
                copy.name = so.name + "(Clone)";
                copy.Awaken();
                return copy;
            }
            var sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<KeyValuePair<Component, Component>>();
            var cloneRoot = CloneTree(sourceRoot, map, pairs);
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            }
            cloneRoot.name = sourceRoot.name + "(Clone)";
            var source = sourceRoot.transform;
            var clone = cloneRoot.transform;
            if (parent == null)
            {
                clone.localPosition = source.position;
                clone.localRotation = source.rotation;
            }
            else
            {
                clone.SetParentInternal(parent);
                if (worldPositionStays)
                {
                    clone.position = source.position;
                    clone.rotation = source.rotation;
                }
            }
            Register(cloneRoot);
            if (cloneRoot.activeInHierarchy)
            {
                PlayerLoop.ActivateTree(cloneRoot);
            }
            return original is GameObject ? cloneRoot : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var transform = (Transform)Activator.CreateInstance(source.transform.GetType(), true);
            var clone = new GameObject(source.name, source.tag, source.activeSelf, transform);
            map[source] = clone;
            map[source.transform] = transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, transform));
            foreach (var component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map, pairs).transform.SetParentInternal(transform);
            }
            return clone;
        }

        private static void Register(GameObject go)
        {
            PlayerLoop.gameObjects.Add(go);
            foreach (var c in go.components)
            {
                PlayerLoop.Register(c);
            }
            foreach (var child in go.transform.children)
            {
                Register(child.gameObject);
            }
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                FieldInfo[] fields;
                if (fieldCache.TryGetValue(type, out fields))
                {
                    return fields;
                }
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
                            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) &&
                            IsSerializableType(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                var element = t.GetElementType();
                return t.GetArrayRank() == 1 && !IsCollection(element) && IsSerializableType(element);
            }
            if (IsList(t))
            {
                var element = t.GetGenericArguments()[0];
                return !IsCollection(element) && IsSerializableType(element);
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                return !t.IsAbstract;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType ||
                t.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsCollection(Type t)
        {
            return t.IsArray || IsList(t);
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(type))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth + 1));
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object mapped;
                return value != null && map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value == null)
            {
                return NewSerialized(type, depth);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return value;
            }
            if (type.IsArray)
            {
                var source = (Array)value;
                var element = type.GetElementType();
                var array = Array.CreateInstance(element, source.Length);
                for (var i = 0; i < source.Length; i++)
                {
                    array.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
                }
                return array;
            }
            if (IsList(type))
            {
                var element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(CopyValue(item, element, map, depth));
                }
                return list;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            var evt = value as Events.UnityEventBase;
            if (evt != null)
            {
                return evt.CloneRetargeted(map);
            }
            var copy = type.IsValueType ? value : Create(type);
            CopyFields(value, copy, type, map, depth);
            return copy;
        }

        private static object NewSerialized(Type type, int depth)
        {
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (depth > MaxDepth || type.IsValueType)
            {
                return null;
            }
            var obj = Create(type);
            FillNulls(obj, depth);
            return obj;
        }

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Fills null serialized fields, as Unity's serializer does.
        internal static void FillNulls(object obj, int depth)
        {
            if (obj == null || depth > MaxDepth)
            {
                return;
            }
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum)
                {
                    continue;
                }
                var value = f.GetValue(obj);
                if (value == null)
                {
                    f.SetValue(obj, NewSerialized(t, depth + 1));
                }
                else if (IsCollection(t))
                {
                    var element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    if (!element.IsPrimitive && !element.IsEnum && element != typeof(string) &&
                        !typeof(Object).IsAssignableFrom(element))
                    {
                        foreach (var item in (IEnumerable)value)
                        {
                            FillNulls(item, depth + 1);
                        }
                    }
                }
                else if (!t.IsValueType && !(value is Events.UnityEventBase))
                {
                    FillNulls(value, depth + 1);
                }
            }
        }
    }
}
