/*
 * Stands in for UnityEngine.Component, Behaviour and MonoBehaviour. MonoBehaviour messages
 * (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy,
 * OnApplicationPause) are found by reflection, private ones too, and called as Unity does;
 * coroutines run on the PlayerLoop.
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

        public Component GetComponent(Type type)
        {
            return gameObjectRef.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObjectRef.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && IsAlive(this) && gameObjectRef != null && gameObjectRef.activeInHierarchy; }
        }

        internal virtual void EnabledChanged()
        {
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

        /// <summary>Calls a message; an exception is logged, as Unity does, and the loop goes on.</summary>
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

        /// <summary>Its GameObject became active in the hierarchy (or it was added to an active one).</summary>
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
            if (enabled && !onEnableCalled)
            {
                onEnableCalled = true;
                SendMessageInternal("OnEnable");
            }
            if (enabled && !started)
            {
                PlayerLoop.pendingStart.Add(this);
            }
        }

        /// <summary>Its GameObject stopped being active in the hierarchy.</summary>
        internal void Deactivate()
        {
            if (onEnableCalled)
            {
                onEnableCalled = false;
                SendMessageInternal("OnDisable");
            }
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (gameObjectRef == null || !gameObjectRef.activeInHierarchy || !awoken)
            {
                return;
            }
            if (enabled)
            {
                Activate();
            }
            else if (onEnableCalled)
            {
                onEnableCalled = false;
                SendMessageInternal("OnDisable");
            }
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
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = null;
            for (var t = GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            }
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(c => c.owner == this && c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutines(c => c.owner == this && c.routine == routine);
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
