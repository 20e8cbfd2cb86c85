/*
 * Stand-in only: the scene's objects, one frame of the player loop on simulated time
 * (Start, FixedUpdate every 0.02 s, Update, coroutines, the Update event, Destroys),
 * Reset, and Time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int prefabScopes;

        public static event Action Update;

        public static event Action Resetting;

        // Stand-in only: GameObjects made until the scope is disposed are prefab assets.
        public static IDisposable BuildPrefabs()
        {
            prefabScopes++;
            return new UniRx.Disposable(() => prefabScopes--);
        }

        public static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            UnityEngine.Networking.UnityWebRequest.PollAll();
            RunStarts();

            // Frames here always add 1/60 s, which is less than the 0.02 s step, so at most one
            // fixed step runs per frame. Frame 1 (time 0.0167) runs none, and frames 2 to 6
            // (0.0333 to 0.1) run one each. That gives five steps every six frames, whatever the
            // real time, whereas Unity paces both clocks by the wall clock.
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-9)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    ForEachRunning("FixedUpdate");
                    foreach (var body in bodies.ToArray())
                    {
                        body.Step(Time.fixedDeltaTime);
                    }
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }

            ForEachRunning("Update");
            ResumeCoroutines();
            var update = Update;
            if (update != null)
            {
                foreach (Action handler in update.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            ProcessDestroys();
        }

        public static void Reset()
        {
            foreach (var go in gameObjects)
            {
                go.destroyed = true;
                foreach (var c in go.components)
                {
                    c.destroyed = true;
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            bodies.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            prefabScopes = 0;
            Time.ResetClock();
            Input.SetMouse(Vector2.zero, false);
            Input.BeginFrame();
            UnityEngine.Networking.UnityWebRequest.pending.Clear();
            PlayerPrefs.Unload();
            var resetting = Resetting;
            if (resetting != null)
            {
                resetting();
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled)
                {
                    b.SendMessageInternal("OnApplicationPause", paused);
                }
            }
        }

        internal static void Register(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviours.Add(behaviour);
            }
            var body = component as Rigidbody2D;
            if (body != null)
            {
                bodies.Add(body);
            }
        }

        private static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var b in batch)
                {
                    if (!b.started && b.isActiveAndEnabled)
                    {
                        b.RunStart();
                    }
                }
            }
        }

        private static void ForEachRunning(string message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.SendMessageInternal(message);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActiveInHierarchy)
        {
            var now = go.activeInHierarchy;
            if (now == wasActiveInHierarchy)
            {
                return;
            }
            if (now)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b != null && !b.destroyed && go.activeInHierarchy)
                {
                    b.Activate();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b != null && !b.destroyed)
                {
                    b.Deactivate();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in batch)
                {
                    if (obj.destroyed)
                    {
                        continue;
                    }
                    var go = obj as GameObject;
                    if (go != null)
                    {
                        DestroyGameObject(go);
                    }
                    else if (obj is Component)
                    {
                        DestroyComponent((Component)obj);
                    }
                    else
                    {
                        obj.destroyed = true;
                    }
                }
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var tree = new List<GameObject>();
            CollectTree(root, tree);
            if (root.activeInHierarchy)
            {
                DeactivateTree(root);
            }
            foreach (var go in tree)
            {
                foreach (var c in go.components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b != null && b.awoken && !b.destroyed)
                    {
                        b.SendMessageInternal("OnDestroy");
                    }
                }
            }
            root.transform.SetParentInternal(null);
            foreach (var go in tree)
            {
                go.destroyed = true;
                foreach (var c in go.components)
                {
                    c.destroyed = true;
                    Unregister(c);
                }
                gameObjects.Remove(go);
            }
            foreach (var go in tree)
            {
                go.RaiseDestroyed();
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (var child in go.transform.children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            var b = c as MonoBehaviour;
            if (b != null)
            {
                b.Deactivate();
                if (b.awoken)
                {
                    b.SendMessageInternal("OnDestroy");
                }
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            Unregister(c);
        }

        private static void Unregister(Component c)
        {
            var b = c as MonoBehaviour;
            if (!ReferenceEquals(b, null))
            {
                behaviours.RemoveAll(x => ReferenceEquals(x, b));
                StopCoroutines(co => ReferenceEquals(co.owner, b));
            }
            var body = c as Rigidbody2D;
            if (!ReferenceEquals(body, null))
            {
                bodies.RemoveAll(x => ReferenceEquals(x, body));
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name +
                               "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (match(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        private static void ResumeCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && c.ReadyToResume())
                {
                    c.Step();
                }
            }
        }
    }

    public static class Time
    {
        internal static double timeD, fixedTimeD;
        internal static bool inFixedStep;
        /// <summary>
        /// Each frame moves the clock on by exactly this much, however long it really took, unlike
        /// Unity's measured frame time.
        /// </summary>
        private const float FrameSeconds = 1f / 60f;

        public static int frameCount { get; private set; }

        /// <summary>
        /// Fixed at 0.02 s, Unity's default, and with no setter, whereas Unity lets scripts change
        /// it.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeD : timeD); }
        }

        /// <summary>
        /// This is simulated frame time, not wall-clock time as in Unity, so it stands still within
        /// a frame and moves only in BeginFrame's 1/60 s steps.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)timeD; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            timeD += FrameSeconds;
        }

        internal static void ResetClock()
        {
            timeD = fixedTimeD = 0;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
