// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading and object bookkeeping that Unity's player does.
// Used by the host program and the tests; the game's own code never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Unscaled length of one frame (Step), in seconds.
        public const float FrameTime = 0.02f;

        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();      // creation order, prefabs included
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Animator> animators = new List<Animator>();
        private static readonly HashSet<Object> beingDestroyed = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        private static readonly List<(string name, AsyncOperation operation)> pendingLoads = new List<(string, AsyncOperation)>();

        private static int deferDepth;     // > 0 while a scene builder or Instantiate runs: no messages yet
        private static bool inFrame;
        private static double fixedTimeOwed;

        // Where Debug.Log, errors, exceptions and Application.OpenURL go. Tests may replace it.
        public static Action<string> Log { get; set; } = Console.WriteLine;

        // Set by Application.Quit().
        public static bool QuitRequested { get; set; }

        // Number of frames stepped since the last Reset.
        public static int FrameCount { get; private set; }

        // Name of the last scene loaded ("" before any).
        public static string ActiveScene { get; private set; } = "";

        // Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) => Input.Press(key);

        // Every live scene object (not prefabs), in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && !go.IsPrefabPart) yield return go;
                }
            }
        }

        // ---- Setup

        // Destroys every object (without messages) and resets time, input, random seed, quit flag and pending loads.
        // Registered scene builders are kept; PlayerPrefs are reloaded from their file; running tweens are dropped.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            animators.Clear();
            beingDestroyed.Clear();
            pendingLoads.Clear();
            Coroutines.Clear();
            DG.Tweening.TweenRunner.Reset();
            deferDepth = 0;
            inFrame = false;
            fixedTimeOwed = 0;
            FrameCount = 0;
            ActiveScene = "";
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.InitState(Random.DefaultSeed);
            EventSystems.EventSystem.current = null;
            PlayerPrefs.Reload();
        }

        // The builder creates the scene's objects; their Awake/OnEnable wait until it has returned.
        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build ?? throw new ArgumentNullException(nameof(build));
        }

        // Synchronous scene load: destroys every root object not marked DontDestroyOnLoad (prefabs are kept),
        // runs the builder, then sends Awake and OnEnable to the new objects in creation order.
        public static void LoadScene(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action build))
                throw new ArgumentException("No scene named '" + name + "' is registered (Engine.RegisterScene)");

            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentRef == null && !go.IsPrefab && !go.dontDestroyOnLoad)
                    DestroyGameObject(go);
            }

            int firstNew = objects.Count;
            deferDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                deferDepth--;
            }
            ActiveScene = name;

            GameObject[] created = objects.GetRange(firstNew, objects.Count - firstNew).ToArray();
            foreach (GameObject go in created)
            {
                if (!go.destroyed) SyncObject(go);
            }
        }

        // ---- Running

        // One frame: FixedUpdate (per 0.02 s of scaled time), Start, Update, coroutines, animators, tweens,
        // LateUpdate, then requested scenes load.
        public static void Step()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step was called from inside a frame");
            inFrame = true;
            try
            {
                FrameCount++;
                Input.BeginFrame();
                Time.frameUnscaledDeltaTime = FrameTime;
                Time.frameDeltaTime = FrameTime * Time.timeScale;
                Time.unscaledTimeValue += FrameTime;
                Time.scaledTime += Time.frameDeltaTime;

                StartPending();
                fixedTimeOwed += Time.frameDeltaTime;
                while (Time.fixedDeltaTime > 0f && fixedTimeOwed >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedTimeOwed -= Time.fixedDeltaTime;
                    Time.inFixedUpdate = true;
                    try
                    {
                        Broadcast(t => t.FixedUpdate);
                    }
                    finally
                    {
                        Time.inFixedUpdate = false;
                    }
                }

                StartPending();
                Broadcast(t => t.Update);
                Coroutines.Tick();
                TickAnimators(Time.deltaTime);
                try
                {
                    DG.Tweening.TweenRunner.Tick(Time.deltaTime, Time.unscaledDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                Broadcast(t => t.LateUpdate);

                inFrame = false; // the rest happens between frames
                ProcessPendingLoads();
                Compact();
            }
            finally
            {
                inFrame = false;
            }
        }

        // Steps until that many seconds of unscaled frame time have passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        // Sends OnApplicationQuit to every live MonoBehaviour, then saves PlayerPrefs.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.gameObjectRef.IsPrefabPart) continue;
                Call(mb, Messages.For(mb).OnApplicationQuit);
            }
            PlayerPrefs.Save();
        }

        // ---- Internals used by the other stand-in classes

        internal static void Write(string line) => Log?.Invoke(line);

        internal static void RegisterObject(GameObject go) => objects.Add(go);

        internal static void RegisterComponent(Component component)
        {
            if (component is MonoBehaviour mb) behaviours.Add(mb);
            else if (component is Animator animator) animators.Add(animator);
        }

        internal static void BeginDefer() => deferDepth++;

        internal static void EndDefer() => deferDepth--;

        // Scene loads asked for during a frame happen at its end.
        internal static AsyncOperation RequestLoad(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            pendingLoads.Add((name, operation));
            return operation;
        }

        // Brings the MonoBehaviours of one object in line with its state: Awake once when first live,
        // OnEnable / OnDisable as it becomes live-and-enabled or stops being so; coroutines stop when it goes inactive.
        internal static void SyncObject(GameObject go)
        {
            if (deferDepth > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !ReferenceEquals(mb.gameObjectRef, go)) continue;
                Messages.Table table = Messages.For(mb);

                if (IsLive(go) && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, table.Awake);
                }
                bool live = IsLive(go) && !mb.destroyed;
                if (live && mb.enabled && !mb.onEnableSent)
                {
                    mb.onEnableSent = true;
                    Call(mb, table.OnEnable);
                }
                else if ((!live || !mb.enabled) && mb.onEnableSent)
                {
                    mb.onEnableSent = false;
                    Call(mb, table.OnDisable);
                }
                if (!live) Coroutines.StopAll(mb);
            }
        }

        // The same for an object and everything under it, parents first.
        internal static void SyncTree(GameObject go)
        {
            if (deferDepth > 0 || go == null) return;
            SyncObject(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (ReferenceEquals(child.parentRef, go.transform)) SyncTree(child.gameObjectRef);
            }
        }

        private static bool IsLive(GameObject go) => !go.destroyed && go.activeInHierarchy && !go.IsPrefabPart;

        // Calls a message; an exception is logged and does not stop the caller.
        internal static object Invoke(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        private static void Call(MonoBehaviour mb, MethodInfo method)
        {
            if (method != null) Invoke(mb, method, null);
        }

        // Start, for each enabled live MonoBehaviour not started yet (a Start that returns IEnumerator runs as a coroutine).
        private static void StartPending()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.onEnableSent || mb.destroyed) continue;
                mb.started = true;
                MethodInfo start = Messages.For(mb).Start;
                if (start == null) continue;
                if (Invoke(mb, start, null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        private static void Broadcast(Func<Messages.Table, MethodInfo> message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.onEnableSent || !mb.started || mb.destroyed) continue;
                Call(mb, message(Messages.For(mb)));
            }
        }

        private static void TickAnimators(float deltaTime)
        {
            foreach (Animator animator in animators.ToArray())
            {
                if (!animator.destroyed && animator.enabled && IsLive(animator.gameObjectRef)) animator.Tick(deltaTime);
            }
        }

        // ---- Destroying

        // OnDisable for every MonoBehaviour in the tree, then the whole tree is gone.
        private static void DestroyGameObject(GameObject root)
        {
            if (root.destroyed || !beingDestroyed.Add(root)) return;
            try
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(root, tree);
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.destroyed) SendDisable(mb);
                    }
                }

                Transform t = root.transform;
                t.parentRef?.children.Remove(t);
                t.parentRef = null;
                foreach (GameObject go in tree)
                {
                    go.destroyed = true;
                    foreach (Component c in go.components) c.destroyed = true;
                }
            }
            finally
            {
                beingDestroyed.Remove(root);
            }
        }

        private static void SendDisable(MonoBehaviour mb)
        {
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Call(mb, Messages.For(mb).OnDisable);
            }
            Coroutines.StopAll(mb);
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) CollectTree(child.gameObjectRef, into);
        }

        private static void ProcessPendingLoads()
        {
            while (pendingLoads.Count > 0)
            {
                (string name, AsyncOperation operation) = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                try
                {
                    LoadScene(name);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                operation.isDone = true;
            }
        }

        // Drops destroyed things from the per-frame lists.
        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
        }
    }
}
