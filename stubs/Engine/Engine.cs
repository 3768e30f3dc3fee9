// The engine stand-in's player loop, which the host drives in place of the Unity player: scene
// objects and their scripts' lifecycle (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable,
// OnDestroy, by reflection), coroutines, deferred Destroy, animation events, trigger checks and
// scene loading. Not a Unity class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        const double FixedStep = 0.02;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<(Animator animator, string state, string method, double due)> animationEvents = new List<(Animator, string, string, double)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static long counter;
        static bool loading;
        static string pendingScene;
        static double fixedTime;
        static MonoBehaviour[] sorted;

        /// <summary>Exceptions thrown by the scripts, logged as Unity logs them, since the last Reset.</summary>
        public static int Errors { get; private set; }

        public static string SceneName { get; private set; }

        internal static long NextIndex() => ++counter;

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static void SetExecutionOrder(Type type, int order)
        {
            executionOrder[type] = order;
            sorted = null;
        }

        /// <summary>Turns an object built in code into a prefab: an asset outside the scene, which
        /// nothing finds, updates or destroys, and which Instantiate copies.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go))
            {
                g.isPrefab = true;
                g.registered = false;
                objects.Remove(g);
                foreach (var c in g.components)
                    if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            sorted = null;
        }

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        /// <summary>Loads a scene now, as the player does at start.</summary>
        public static void LoadScene(string name) => DoLoadScene(name);

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Empties the engine: every object, coroutine and pending call, and the clock.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList())
                if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            animationEvents.Clear();
            pendingScene = null;
            sorted = null;
            fixedTime = 0;
            Errors = 0;
            Time.Reset();
            Input.Clear();
            SceneManager.ClearHandlers();
        }

        internal static void Register(GameObject root)
        {
            var added = new List<MonoBehaviour>();
            foreach (var g in Hierarchy(root))
            {
                if (g.registered || g.isPrefab) continue;
                g.registered = true;
                g.index = NextIndex();
                objects.Add(g);
                foreach (var c in g.components)
                    if (c is MonoBehaviour mb) added.Add(mb);
            }
            behaviours.AddRange(added);
            sorted = null;
            if (!loading)
                foreach (var mb in added) Wake(mb);
        }

        internal static void Added(MonoBehaviour mb)
        {
            if (!mb.gameObject.registered) return;
            behaviours.Add(mb);
            sorted = null;
            if (!loading) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            if (go == null || !go.registered || loading) return null;
            return Hierarchy(go).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabledCalled).ToList();
        }

        internal static void ActivationChanged(GameObject go, List<MonoBehaviour> before)
        {
            if (before == null) return;
            foreach (var g in Hierarchy(go))
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (g.activeInHierarchy) Wake(mb);
                    else
                    {
                        if (before.Contains(mb)) Sleep(mb);
                        StopCoroutine(mb, null, true);
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.registered || loading) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
        }

        static MonoBehaviour[] Sorted()
        {
            if (sorted == null)
                sorted = behaviours.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out var o) ? o : 0).ThenBy(b => b.index).ToArray();
            return sorted;
        }

        // ---- frames ----

        /// <summary>Runs one frame of 1/60 s: Start, FixedUpdate, triggers, Update, coroutines,
        /// animation events, then the end of frame (Destroy and scene loading). What the host's
        /// commands destroyed since the last frame goes first, as at the end of Unity's frame.</summary>
        public static void Frame()
        {
            DestroyDue();
            // The clock always moves by exactly 1/60 s, unlike the Unity player, whose frame time
            // follows the real time each frame took.
            Time.Advance(FrameTime);
            RunStarts();
            while (fixedTime + FixedStep <= Time.timeAsDouble + 1e-9)
            {
                fixedTime += FixedStep;
                foreach (var mb in Sorted())
                    if (mb.started && Live(mb)) Call(mb, "FixedUpdate");
            }
            // Physics.Step runs once per frame, after all of that frame's fixed steps, whereas
            // Unity simulates physics after each FixedUpdate step. With 1/60 s frames and 0.02 s
            // steps, a frame runs zero or one fixed step: at 0.0167 s none runs, and at 0.0333 s
            // one runs. Frames with no FixedUpdate still get a physics step.
            Physics.Step();
            foreach (var mb in Sorted())
                if (mb.started && Live(mb)) Call(mb, "Update");
            RunCoroutines();
            RunAnimationEvents();
            Input.Clear();
            EndOfFrame();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.registered && mb.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in Sorted())
                {
                    if (mb.started || !mb.awoken || !Live(mb)) continue;
                    mb.started = true;
                    any = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        static void EndOfFrame()
        {
            DestroyDue();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                DoLoadScene(name);
            }
        }

        static void DestroyDue()
        {
            var due = destroyQueue.Where(d => d.due <= Time.timeAsDouble + 1e-9).ToList();
            foreach (var d in due)
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static void DoLoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var g in objects.ToList())
                if (g.transform.parent == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
            SceneName = name;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var mb in Sorted().ToList())
                if (!mb.awoken && mb.gameObject.registered) Wake(mb);
            SceneManager.SceneLoaded();
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.timeAsDouble + Math.Max(0f, delay)));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentField?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutine(mb, null, true);
                behaviours.Remove(mb);
                sorted = null;
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, bool all = false)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (all || (co != null && c == (object)co)))
                    c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (c.waitFor != null)
                {
                    if (!c.waitFor.done) continue;
                    c.waitFor = null;
                }
                else if (c.resumeTime >= 0)
                {
                    if (Time.timeAsDouble + 1e-9 < c.resumeTime) continue;
                    c.resumeTime = -1;
                }
                else if (c.resumeFrame > Time.frameCount) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    return;
                }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        co.resumeTime = Time.timeAsDouble + w.seconds;
                        return;
                    case Coroutine other:
                        if (other.done) continue;
                        co.waitFor = other;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        // A yielded value matching none of the cases above, null included, resumes
                        // in the next frame. Unity instead resumes WaitForFixedUpdate after the
                        // next physics step and WaitForEndOfFrame later in the same frame.
                        co.resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }

        // ---- animation events ----

        internal static void AnimationPlayed(Animator animator, string state, List<(string method, float time)> events)
        {
            foreach (var e in events)
                animationEvents.Add((animator, state, e.method, Time.timeAsDouble + e.time));
        }

        static void RunAnimationEvents()
        {
            var due = animationEvents.Where(e => e.due <= Time.timeAsDouble + 1e-9).ToList();
            foreach (var e in due)
            {
                animationEvents.Remove(e);
                var a = e.animator;
                if (a == null || !a.isActiveAndEnabled || a.currentState != e.state) continue;
                a.gameObject.SendMessage(e.method);
            }
        }

        // ---- reflection ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            return m == null || m.GetParameters().Length != 0 ? null : Invoke(mb, m, null);
        }

        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = FindMethod(c.GetType(), name);
                if (m != null && m.GetParameters().Length == 1) Invoke(c, m, new[] { arg });
            }
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void CountError() => Errors++;

        public static void LogException(Exception e)
        {
            Errors++;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
