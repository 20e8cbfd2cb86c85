/*
 * Stand-in for the inspector's work on the player's blank scene: fills every serialized field a
 * script holds that is still empty with a blank child named after the field (Text, Image,
 * RawImage, Button, GameObject, Transform, RectTransform, any component), and null lists and
 * arrays with empty ones, as Unity's serializer would.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace OneLinePlayer
{
    public static class AutoWire
    {
        /// <summary>
        /// Fills the empty fields of every game script in root's hierarchy, new children included.
        /// </summary>
        public static void Fill(GameObject root)
        {
            var pending = new Queue<GameObject>();
            pending.Enqueue(root);
            while (pending.Count > 0)
            {
                var go = pending.Dequeue();
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    if (behaviour == null || behaviour.GetType().Assembly == typeof(MonoBehaviour).Assembly)
                    {
                        continue;
                    }
                    FillFields(behaviour);
                }
                foreach (Transform child in go.transform)
                {
                    pending.Enqueue(child.gameObject);
                }
            }
        }

        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.IsStatic)
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static void FillFields(MonoBehaviour behaviour)
        {
            foreach (var field in SerializedFields(behaviour.GetType()))
            {
                var type = field.FieldType;
                var value = field.GetValue(behaviour);
                if (typeof(Object).IsAssignableFrom(type))
                {
                    // Fields typed as the game's own scripts are wired by hand or set at run time.
                    if (type.Assembly != typeof(Object).Assembly)
                    {
                        continue;
                    }
                    if ((value as Object) != null)
                    {
                        continue;
                    }
                    var made = MakeChild(behaviour.gameObject, ChildName(field.Name), type);
                    if (made != null)
                    {
                        field.SetValue(behaviour, made);
                    }
                }
                else if (value == null && type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                {
                    field.SetValue(behaviour, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (value == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                         && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    field.SetValue(behaviour, Activator.CreateInstance(type));
                }
            }
        }

        private static string ChildName(string fieldName)
        {
            return char.ToUpperInvariant(fieldName[0]) + fieldName.Substring(1);
        }

        /// <summary>
        /// A blank child for a field of this type, or null for assets (clips, sprites, prefabs'
        /// data) that are never made here.
        /// </summary>
        private static Object MakeChild(GameObject parent, string name, Type type)
        {
            if (type == typeof(GameObject))
            {
                return Scene.Child(parent, name);
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return Scene.Child(parent, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var child = Scene.Child(parent, name);
                if (type == typeof(Button))
                {
                    child.AddComponent<Image>();
                }
                return child.AddComponent(type);
            }
            return null;
        }
    }
}
