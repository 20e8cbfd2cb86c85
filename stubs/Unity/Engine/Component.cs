/*
 * Stands in for Component, Behaviour and MonoBehaviour.
 */
using System.Collections;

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
            // Unity's enabled can also be set; this property has no setter and always reads true.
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
