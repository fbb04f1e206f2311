// Stand-in for Unity's engine: the player loop (frames, messages, coroutines, destroys) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in addition: drives what Unity's player loop does. One Step is one frame:
    /// Time advances; Start (for behaviours not yet started), FixedUpdate (once per frame, with
    /// Time.fixedDeltaTime unchanged), Update; onFrame (devices); coroutines; LateUpdate;
    /// OnRenderObject (rendering); end-of-frame coroutines; then the pending destroys.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Raised each frame after Update with the frame's deltaTime; devices hook here.
        /// Reset clears it, so devices subscribe when they start working.</summary>
        public static event Action<float> onFrame;

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            var list = behaviours.ToArray();
            foreach (var b in list) if (Live(b) && !b.started) { b.started = true; Message(b, "Start"); }
            foreach (var b in list) if (Live(b) && b.started) Message(b, "FixedUpdate");
            foreach (var b in behaviours.ToArray())
            {
                if (!Live(b)) continue;
                if (!b.started) { b.started = true; Message(b, "Start"); if (!Live(b)) continue; }
                Message(b, "Update");
            }
            onFrame?.Invoke(Time.deltaTime);
            RunCoroutines(false);
            foreach (var b in behaviours.ToArray()) if (Live(b) && b.started) Message(b, "LateUpdate");
            foreach (var b in behaviours.ToArray()) if (Live(b) && b.started) Message(b, "OnRenderObject");
            RunCoroutines(true);
            DestroyPending();
        }

        /// <summary>Drops every object, coroutine and event handler and resets the engine's static state.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            onFrame = null;
            Time.ResetState();
            Application.ResetState();
            Debug.unityLogger.logEnabled = true;
            Screen.ResetState();
            Input.multiTouchEnabled = true;
            Analytics.Analytics.ResetState();
            U2D.SpriteAtlasManager.ResetState();
            RenderTexture.active = null;
        }

        public static void SendApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
        public static void SendApplicationPause(bool pause) => Broadcast("OnApplicationPause", pause);
        public static void SendApplicationQuit() => Broadcast("OnApplicationQuit", null);

        /// <summary>Runs the static methods of the assembly marked [RuntimeInitializeOnLoadMethod(when)].</summary>
        public static void RunInitializeOnLoadMethods(Assembly asm, RuntimeInitializeLoadType when)
        {
            foreach (var t in asm.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (a != null && a.loadType == when) Call(null, m, null);
                }
        }

        static void Broadcast(string message, object arg)
        {
            foreach (var b in behaviours.ToArray()) if (Live(b)) Message(b, message, arg);
        }

        static bool Live(Behaviour b) => !b.destroyed && b.enabledState;

        // ---- messages ----

        /// <summary>Calls the named method of the behaviour, public or private, declared on its type or a base.</summary>
        internal static bool Message(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methodCache.TryGetValue(key, out var found))
            {
                var ms = new List<MethodInfo>();
                for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !ms.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                            ms.Add(m);
                methodCache[key] = found = ms.ToArray();
            }
            MethodInfo pick = arg == null ? null
                : Array.Find(found, m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
            pick ??= Array.Find(found, m => m.GetParameters().Length == 0);
            if (pick == null) return false;
            Call(b, pick, pick.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>Sends a transform message to the started behaviours of the object.</summary>
        internal static void Notify(GameObject go, string message)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, message);
        }

        // ---- activation ----

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (!b.disabledFlag && !b.enabledState && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledState = true;
                Message(b, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c is MonoBehaviour b && b.enabledState)
            {
                b.enabledState = false;
                Message(b, "OnDisable");
            }
        }

        /// <summary>The object (and its children that are active themselves) became active or inactive in the hierarchy.</summary>
        internal static void SetTreeActive(GameObject go, bool active, bool root)
        {
            if (!root && !go.activeSelfFlag) return;
            foreach (var c in go.components.ToArray())
            {
                if (active) Activate(c);
                else
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray()) SetTreeActive(child.gameObject, active, false);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines) if (co.owner == mb) co.done = true;
        }

        // ---- coroutines ----

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                if (co.Ready(endOfFrame)) co.Advance();
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj == null || pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) SetTreeActive(go, false, true);
                DestroyTree(go);
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                Deactivate(c);
                if (c is MonoBehaviour mb) { StopCoroutines(mb); if (mb.awoken) Message(mb, "OnDestroy"); behaviours.Remove(mb); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
            }
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>A coroutine waiting on an operation resumes on the first frame that finds it done.</summary>
    public class AsyncOperation
    {
        /// <summary>
        /// Only coroutines can read this flag; Unity's AsyncOperation also offers public isDone,
        /// progress and a completed event, none of which the stub has.
        /// </summary>
        internal bool done;
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitFor;
        int waitFrame;
        double waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= waitFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.timeD + 1e-5 >= waitUntil; // float frame times are not exact
                case AsyncOperation op: return op.done;
                // Any other yielded value resumes on the next frame, even a nested Coroutine;
                // Unity makes a routine that yields a Coroutine wait until that routine finishes.
                default: return true;
            }
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); done = true; return; }
            if (!more) { done = true; return; }
            waitFor = routine.Current;
            waitFrame = Time.frameCount;
            if (waitFor is WaitForSeconds w) waitUntil = Time.timeD + w.seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Elapsed scaled time is kept only here, as an internal double; Unity exposes it publicly
        /// as the float Time.time, which this stub lacks.
        /// </summary>
        internal static double timeD;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // No cap is applied here, so any dt passes straight through scaled; in Unity,
            // deltaTime is limited by Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            frameCount++;
        }

        internal static void ResetState()
        {
            deltaTime = unscaledDeltaTime = 0;
            timeD = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
