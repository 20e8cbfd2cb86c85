/*
 * Stands in for UnityEngine.GameObject: name, active state and components. Objects built in
 * PlayerLoop.BuildPrefabs() are prefab assets, never active in the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private Transform transformComponent;
        private bool active = true;
        internal bool isAsset;

        // Raised when the object is really destroyed (end of frame).
        internal event Action DestroyedInternal;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = PlayerLoop.prefabScopes > 0;
            var withRect = Array.Exists(components, t => t == typeof(RectTransform));
            AttachTransform(withRect ? new RectTransform() : new Transform());
            PlayerLoop.gameObjects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        // Used by the cloner: no components, not registered yet.
        internal GameObject(string name, string tag, bool active, Transform transform)
        {
            this.name = name;
            this.tag = tag;
            this.active = active;
            AttachTransform(transform);
        }

        private void AttachTransform(Transform t)
        {
            t.gameObjectRef = this;
            transformComponent = t;
            components.Insert(0, t);
        }

        /// <summary>
        /// Any string is stored. Unity throws when the tag is not defined in the project's tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return transformComponent; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                var parent = transformComponent.parent;
                return ReferenceEquals(parent, null) ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            var was = activeInHierarchy;
            active = value;
            PlayerLoop.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                {
                    var rect = new RectTransform();
                    transformComponent.ReplaceWith(rect);
                    components.Remove(transformComponent);
                    transformComponent.destroyed = true;
                    AttachTransform(rect);
                }
                return transformComponent;
            }
            // Only the first type named by each RequireComponent is added. Unity's attribute can
            // name up to three types, and any others are not added here.
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            PlayerLoop.Register(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.Activate();
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObjectRef = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c) && IsAlive(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T && IsAlive(c))
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        internal void RaiseDestroyed()
        {
            var handler = DestroyedInternal;
            DestroyedInternal = null;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
