// Stand-in for the Unity engine: the frame loop that the host drives, and the registry of the
// live objects. A frame runs, in order: (1) a scene load requested between frames; (2) input
// snapshot; (3) Start of behaviours not yet started; (4) FixedUpdate, the 2D physics step and
// WaitForFixedUpdate coroutines, once per fixed step of game time; (5) Update; (6) coroutines
// waiting on null, WaitForSeconds and WaitForSecondsRealtime; (7) Animators; (8) LateUpdate;
// (9) WaitForEndOfFrame coroutines; (10) pending Destroy calls; (11) a scene load requested
// during the frame; (12) time advances by FixedStep (deltaTime = FixedStep * timeScale).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FixedStep = 0.02f;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static List<GameObject> sceneObjects = new List<GameObject>();
        private static bool sceneChanged = true;
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Animator> animators = new List<Animator>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Behaviour> startQueue = new List<Behaviour>();
        // Above 0 while a scene is built or a clone is made: Awake and OnEnable wait.
        internal static int holdActivation;
        private static double fixedTimeOwed;
        private static bool inFrame;

        internal static bool InFrame => inFrame;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every live GameObject of the scene, active or not, in creation order; no prefabs.</summary>
        public static IReadOnlyList<GameObject> SceneObjects
        {
            get
            {
                if (sceneChanged)
                {
                    var list = new List<GameObject>();
                    foreach (GameObject go in gameObjects)
                    {
                        if (go.IsInScene) list.Add(go);
                    }
                    sceneObjects = list; // a new list: callers iterating the old one are not disturbed
                    sceneChanged = false;
                }
                return sceneObjects;
            }
        }

        /// <summary>A GameObject that is an asset: outside the scene, no messages, kept across scene loads.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefabRoot = true;
            sceneChanged = true;
            return go;
        }

        /// <summary>Runs ceil(seconds / FixedStep) frames, fewer if the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / (double)FixedStep - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("EngineLoop.Frame is already running");
            inFrame = true;
            try
            {
                SceneManager.LoadPending();
                Input.BeginFrame();
                RunStarts();
                RunFixedSteps();
                Send(s => s.Update);
                Coroutine.ResumeFrameWaits();
                AdvanceAnimators();
                Send(s => s.LateUpdate);
                Coroutine.ResumeEndOfFrameWaits();
                DestroyPending();
                SceneManager.LoadPending();
                Compact();
                Time.Advance();
            }
            finally
            {
                inFrame = false;
                Time.inFixedStep = false;
            }
        }

        /// <summary>For tests: forgets everything (scene objects get OnDestroy) and starts time again.</summary>
        public static void Reset()
        {
            holdActivation = 0;
            foreach (GameObject go in RootsOfScene()) DestroyNow(go);
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            gameObjects.Clear();
            sceneObjects = new List<GameObject>();
            sceneChanged = true;
            behaviours.Clear();
            animators.Clear();
            destroyQueue.Clear();
            startQueue.Clear();
            Coroutine.Clear();
            fixedTimeOwed = 0;
            SceneManager.ResetInternal();
            Resources.ResetInternal();
            LayerMask.ResetNames();
            Input.ResetInternal();
            Time.ResetInternal();
            QuitRequested = false;
            Application.ResetInternal();
        }

        internal static void RegisterGameObject(GameObject go)
        {
            gameObjects.Add(go);
            sceneChanged = true;
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Animator a) animators.Add(a);
        }

        internal static void MarkSceneChanged() => sceneChanged = true;

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);

        /// <summary>Destroys the current scene's objects, then builds the next scene and wakes it.</summary>
        internal static void SwapScene(Action build)
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<GameObject> roots = RootsOfScene();
                if (roots.Count == 0) break;
                foreach (GameObject go in roots) DestroyNow(go);
            }
            holdActivation++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(Message.Unwrap(e));
            }
            finally
            {
                holdActivation--;
            }
            if (holdActivation == 0)
            {
                foreach (GameObject go in RootsOfScene())
                {
                    if (!go.destroyed) Lifecycle.RefreshTree(go);
                }
            }
        }

        private static List<GameObject> RootsOfScene()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects)
            {
                if (go.transform.parent is null) roots.Add(go);
            }
            return roots;
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100 && startQueue.Count > 0; pass++)
            {
                Behaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started || !b.enabledCalled) continue;
                    b.started = true;
                    object result = b.Messages.Start?.Call(b);
                    if (result is System.Collections.IEnumerator routine && b is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
                        mb.StartCoroutine(routine);
                }
            }
        }

        private static void RunFixedSteps()
        {
            fixedTimeOwed += Time.deltaTime;
            int steps = 0;
            while (fixedTimeOwed >= FixedStep - 1e-6)
            {
                fixedTimeOwed -= FixedStep;
                // Once ten fixed steps have run in one frame, the rest of the owed time is
                // dropped. Unity instead limits catch-up through Time.maximumDeltaTime, not
                // through a count of steps.
                if (++steps > 10)
                {
                    fixedTimeOwed = 0;
                    break;
                }
                Time.inFixedStep = true;
                try
                {
                    Send(s => s.FixedUpdate);
                    try
                    {
                        Physics2D.Step();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(Message.Unwrap(e));
                    }
                    Coroutine.ResumeFixedUpdateWaits();
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
        }

        // Sends a per-frame message to every started behaviour that is active and enabled.
        private static void Send(Func<MessageSet, Message> which)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.started || !b.enabledCalled) continue;
                which(b.Messages)?.Call(b);
            }
        }

        private static void AdvanceAnimators()
        {
            float dt = Time.deltaTime;
            foreach (Animator a in animators.ToArray())
            {
                if (a.destroyed || !a.enabledCalled) continue;
                try
                {
                    a.Advance(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(Message.Unwrap(e));
                }
            }
        }

        private static void DestroyPending()
        {
            for (int pass = 0; pass < 100 && destroyQueue.Count > 0; pass++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    t.destroyPending = false;
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        Lifecycle.Disable(b);
                        Lifecycle.SendDestroy(b);
                    }
                    c.gameObject?.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        // The object and everything under it: OnDisable for all, then OnDestroy for all, then gone.
        private static void DestroyGameObject(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed) Lifecycle.Disable(b);
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed) Lifecycle.SendDestroy(b);
                }
            }
            root.transform.AttachRaw(null);
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneChanged = true;
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }

        // Forgets destroyed objects and finished coroutines.
        private static void Compact()
        {
            if (gameObjects.RemoveAll(go => go.destroyed) > 0) sceneChanged = true;
            behaviours.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
            Coroutine.Compact();
        }
    }
}
