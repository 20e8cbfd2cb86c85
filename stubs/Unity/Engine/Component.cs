/*
 * Stands in for Component, Behaviour and MonoBehaviour; messages are found by reflection,
 * private ones too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef == null ? null : gameObjectRef.transform; }
        }

        public override string name
        {
            get { return gameObjectRef == null ? base.name : gameObjectRef.name; }
            set
            {
                if (gameObjectRef == null) base.name = value; else gameObjectRef.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObjectRef.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        // Nothing disables a behaviour here.
        public bool enabled
        {
            get { return true; }
        }

        public bool isActiveAndEnabled
        {
            get { return IsAlive(this) && gameObjectRef != null && gameObjectRef.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();

        private static readonly string[] MessageNames =
        {
            "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy",
            "OnApplicationPause"
        };

        internal static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            lock (messageCache)
            {
                if (!messageCache.TryGetValue(type, out methods))
                {
                    methods = new Dictionary<string, MethodInfo>();
                    foreach (var message in MessageNames)
                    {
                        for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        {
                            var m = Array.Find(
                                t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                             BindingFlags.DeclaredOnly),
                                mi => mi.Name == message && !mi.IsGenericMethod &&
                                      mi.GetParameters().Length == (message == "OnApplicationPause" ? 1 : 0));
                            if (m != null)
                            {
                                methods[message] = m;
                                break;
                            }
                        }
                    }
                    messageCache[type] = methods;
                }
            }
            MethodInfo found;
            return methods.TryGetValue(name, out found) ? found : null;
        }

        internal bool HasMessage(string name)
        {
            return FindMessage(GetType(), name) != null;
        }

        // An exception is logged, as Unity does.
        internal object SendMessageInternal(string name, params object[] args)
        {
            var method = FindMessage(GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                SendMessageInternal("Awake");
                if (destroyed || !gameObjectRef.activeInHierarchy)
                {
                    return;
                }
            }
            if (!onEnableCalled)
            {
                onEnableCalled = true;
                SendMessageInternal("OnEnable");
            }
            if (!started)
            {
                PlayerLoop.pendingStart.Add(this);
            }
        }

        // Its GameObject stopped being active in the hierarchy.
        internal void Deactivate()
        {
            if (onEnableCalled)
            {
                onEnableCalled = false;
                SendMessageInternal("OnDisable");
            }
            StopAllCoroutines();
        }

        internal void RunStart()
        {
            started = true;
            var result = SendMessageInternal("Start") as IEnumerator;
            if (result != null)
            {
                StartCoroutine(result);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        // Stops only coroutines started by that name; nothing here starts one by name.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutines(c => c == routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(c => ReferenceEquals(c.owner, this));
        }
    }
}
