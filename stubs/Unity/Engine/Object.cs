/*
 * Stands in for UnityEngine.Object (destroyed objects equal null, Destroy at the end of the
 * frame, messages such as Awake found by reflection, private ones too), SerializeField and
 * RequireComponent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        private readonly int instanceId = ++nextInstanceId;
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// Only these eight messages are looked up and sent, so LateUpdate, OnGUI, collision and
        /// trigger callbacks and the other messages Unity sends are never called in this stub.
        /// </summary>
        private static readonly string[] MessageNames =
        {
            "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "OnDisable", "OnDestroy",
            "OnApplicationPause"
        };

        private static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            lock (messageCache)
            {
                if (!messageCache.TryGetValue(type, out methods))
                {
                    methods = new Dictionary<string, MethodInfo>();
                    foreach (var message in MessageNames)
                    {
                        for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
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

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays);
        }

        // Marks the object; it goes at the end of the current frame.
        public static void Destroy(Object obj)
        {
            if (IsAlive(obj))
            {
                PlayerLoop.pendingDestroy.Add(obj);
            }
        }

        // Nothing unloads scenes here, so this only marks the call.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Only components are searched, so asking for GameObject gives null here, whereas Unity
        /// returns an active GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in PlayerLoop.gameObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.components)
                {
                    if (type.IsInstanceOfType(c) && IsAlive(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one required type is held, while Unity's attribute also has constructors for two
        /// and three types that fill m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
