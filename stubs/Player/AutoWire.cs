/*
 * Stand-in for the inspector's work on the player's blank scene: fills every serialized field a
 * script holds that is still empty, as Unity's serializer would (null lists and arrays with empty
 * ones) and as the scene's author would: with the descendant named after the field (fooText ->
 * FooText), or else a new blank child of that name (Text, Image, Button, GameObject, Transform,
 * any component) inside the descendant Foo or FooButton, or the script's own object. A Button
 * field takes the script's own Button when it has one.
 */
using System;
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
            foreach (var behaviour in root.GetComponents<MonoBehaviour>())
            {
                if (behaviour.GetType().Assembly != typeof(MonoBehaviour).Assembly)
                {
                    FillFields(behaviour);
                }
            }
            foreach (Transform child in root.transform)
            {
                Fill(child.gameObject);
            }
        }

        private static void FillFields(MonoBehaviour behaviour)
        {
            for (var t = behaviour.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var type = field.FieldType;
                    var value = field.GetValue(behaviour);
                    if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)) || value != null)
                    {
                        continue;
                    }
                    if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                    {
                        field.SetValue(behaviour, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
                    {
                        field.SetValue(behaviour, Activator.CreateInstance(type));
                    }
                    // Fields typed as the game's own scripts are wired by hand or set at run time;
                    // assets (clips, sprites) are never made here.
                    else if (type.Assembly == typeof(Object).Assembly && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                    {
                        field.SetValue(behaviour, Make(behaviour, char.ToUpperInvariant(field.Name[0]) + field.Name.Substring(1), type));
                    }
                }
            }
        }

        private static Object Make(MonoBehaviour behaviour, string name, Type type)
        {
            var own = behaviour.GetComponent<Button>();
            if (type == typeof(Button) && own != null)
            {
                return own;
            }
            var go = Find(behaviour.transform, name);
            if (go == null)
            {
                var stem = name.EndsWith("Text") ? name.Substring(0, name.Length - 4) : name;
                go = Scene.Child(Find(behaviour.transform, stem) ?? Find(behaviour.transform, stem + "Button") ?? behaviour.gameObject, name);
                if (type == typeof(Button))
                {
                    go.AddComponent<Image>();
                }
            }
            if (type == typeof(GameObject))
            {
                return go;
            }
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        /// <summary>
        /// The first descendant of that name, any case.
        /// </summary>
        private static GameObject Find(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                var found = string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase) ? child.gameObject : Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
