/*
 * Stands in for UnityEngine.Events. Persistent listeners (stand-in-only AddPersistentListener)
 * are copied by Instantiate, re-targeted into the clone; AddListener ones are not.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        private sealed class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Stand-in only: wires target.methodName() as the inspector does.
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

        protected void InvokePersistent()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                // Only parameterless methods are looked up, so a persistent call here can pass no
                // argument and has no call state, unlike Unity's, which can also pass one fixed
                // int, float, string, bool or Object value.
                MethodInfo method = null;
                for (var t = call.target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(call.methodName,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                if (method == null)
                {
                    Debug.LogError("Missing method " + call.methodName + " on " + call.target.name);
                    continue;
                }
                try
                {
                    method.Invoke(call.target, null);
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
            // Only the first matching entry goes, whereas Unity's RemoveListener removes every
            // registration of the same target and method.
            calls.Remove(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }
}
