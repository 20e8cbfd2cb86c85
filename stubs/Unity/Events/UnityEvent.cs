/*
 * Stands in for UnityEngine.Events: UnityAction, UnityEventBase, UnityEvent and UnityEvent<T0>.
 * Persistent listeners (what the inspector wires; added here through the stand-in-only
 * AddPersistentListener) call a method by name on their target and are copied by Instantiate,
 * re-targeted into the clone; runtime listeners (AddListener) are not copied.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private sealed class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>
        /// Stand-in only: wires the event to target.methodName as the inspector does. The method
        /// takes no argument, or the event's argument.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        internal UnityEventBase CloneRetargeted(IDictionary<object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistentCalls)
            {
                Object target;
                if (call.target == null || !map.TryGetValue(call.target, out target))
                {
                    target = call.target;
                }
                copy.persistentCalls.Add(new PersistentCall { target = target, methodName = call.methodName });
            }
            return copy;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = null;
                for (var t = call.target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = Array.Find(
                        t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                     BindingFlags.DeclaredOnly),
                        m => m.Name == call.methodName && (m.GetParameters().Length == 0 ||
                                                           m.GetParameters().Length == args.Length));
                }
                if (method == null)
                {
                    Debug.LogError("Missing method " + call.methodName + " on " + call.target.name);
                    continue;
                }
                try
                {
                    method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
