// Stand-in for Unity's player loop (the Engine driver, Time, Invoke and coroutine scheduling, Destroy, scene loads), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// Unity's player loop, driven by the host and the tests.
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static string s_PendingScene;
        static LoadSceneMode s_PendingMode;
        static long s_YieldSeq, s_FixedSteps;
        static string s_SceneName = "";

        /// Raised by Reset: other stand-ins clear their state here.
        public static event Action Resetting;
        /// Raised each frame after the fixed steps, before Start and Update.
        public static event Action BeforeUpdate;
        /// Answers of the service stand-ins, carried out on the next frame before BeforeUpdate, as over
        /// the network; what is queued while they run waits one more frame.
        public static void Later(Action answer) { s_Later.Add(answer); }
        static List<Action> s_Later = new List<Action>();
        /// Raised when a scene load has been carried out, with the scene's name.
        public static event Action<string> SceneLoaded;
        /// Application.OpenURL records each URL here.
        public static List<string> OpenedURLs = new List<string>();
        /// Application.Quit sets it.
        public static bool QuitRequested;
        /// Every Debug.LogError/LogException message since the last Reset.
        public static readonly List<string> Errors = new List<string>();
        /// The scenes in build order (Application.LoadLevel(int), loadedLevel); a scene loaded by name is added.
        public static readonly List<string> BuildScenes = new List<string>();
        /// The loaded scene's name (Application.loadedLevelName); the host may name the first scene.
        public static string SceneName
        {
            get { return s_SceneName; }
            set { s_SceneName = value ?? ""; if (s_SceneName.Length > 0 && !BuildScenes.Contains(s_SceneName)) BuildScenes.Add(s_SceneName); }
        }

        /// A fresh world: every object gone (without messages), time 0, no scene, PlayerPrefs, Input,
        /// Resources, URLs and errors cleared; then Resetting is raised.
        public static void Reset()
        {
            foreach (var c in s_Components) c.m_Destroyed = true;
            foreach (var go in s_Objects) go.m_Destroyed = true;
            s_Components.Clear(); s_Objects.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
            s_PendingScene = null;
            s_SceneName = "";
            BuildScenes.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Resources.Clear();
            Application.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            RenderSettings.Reset();
            Debug.isDebugBuild = false;
            OpenedURLs.Clear();
            QuitRequested = false;
            Errors.Clear();
            s_Later.Clear();
            if (Resetting != null) Resetting();
        }

        /// Marks a GameObject (and its children) as a prefab asset: outside the scene, no messages,
        /// not found by Find*, kept across scene loads; Instantiate makes live copies. Returns it.
        public static GameObject Prefab(GameObject go)
        {
            go.m_IsPrefab = true;
            SyncTree(go);
            return go;
        }

        /// Steps frames of dt seconds until that many seconds of frame time have passed.
        public static void Run(float seconds, float dt = 0.02f)
        {
            double done = 0;
            while (done + 1e-6 < seconds)
            {
                float d = (float)Math.Min(dt, seconds - done);
                Step(d);
                done += d;
            }
        }

        /// One frame of dt seconds (scaled by Time.timeScale), in Unity's order.
        public static void Step(float dt)
        {
            if (dt < 0f) dt = 0f;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = dt;
            Time.s_Unscaled += dt;
            Time.s_DeltaTime = dt * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;

            CallStarts();
            while (Time.fixedDeltaTime > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-7)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    s_FixedSteps++;
                    ResumeCoroutines(Wait.Fixed);
                }
                finally { Time.s_InFixed = false; }
            }
            var answers = s_Later;
            s_Later = new List<Action>();
            foreach (var answer in answers) Raise(answer, null);
            Raise(BeforeUpdate, null);
            CallStarts();
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(Wait.Frame);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            ResumeCoroutines(Wait.EndOfFrame);
            RunDestroys();
            LoadPendingScene();
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        // Each handler runs on its own; an exception is logged as Unity logs one from a callback.
        static void Raise(Delegate d, string arg)
        {
            if (d == null) return;
            foreach (var h in d.GetInvocationList())
            {
                try { if (h is Action) ((Action)h)(); else ((Action<string>)h)(arg); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- lifecycle -------------------------------------------------------------------------

        static void CallMessage(Component c, string name)
        {
            var m = Messages.Parameterless(c.GetType(), name);
            if (m != null) Messages.CallMessage(c, m, null);
        }

        static void CallStarts()
        {
            for (int i = 0; i < s_Components.Count; i++)
            {
                var c = s_Components[i];
                if (c.m_Started || c.m_Destroyed || !c.m_Awakened || !c.EngineEnabled || !c.m_GameObject.InSceneActive) continue;
                c.m_Started = true;
                CallMessage(c, "Start");
            }
        }

        static void CallAll(string name)
        {
            int n = s_Components.Count;
            for (int i = 0; i < n; i++)
            {
                var c = s_Components[i];
                if (c.m_Destroyed || !c.m_Started || !c.EngineEnabled || !c.m_GameObject.InSceneActive) continue;
                CallMessage(c, name);
            }
        }

        /// Brings the object's subtree in line with its active state: Awake and OnEnable on becoming
        /// active, OnDisable (and coroutines stopped) on becoming inactive.
        internal static void SyncTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool act = go.InSceneActive;
            if (!act) StopCoroutinesOf(go);
            foreach (var c in go.m_Components.ToArray()) SyncComponent(c, act);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) SyncTree(ch.m_GameObject);
        }

        internal static void SyncComponent(Component c) { SyncComponent(c, c.m_GameObject.InSceneActive); }

        static void SyncComponent(Component c, bool act)
        {
            if (c.m_Destroyed) return;
            if (act && !c.m_Awakened)
            {
                c.m_Awakened = true;
                CallMessage(c, "Awake");
                if (c.m_Destroyed) return;
                act = c.m_GameObject.InSceneActive;
            }
            bool en = act && c.EngineEnabled;
            if (en && !c.m_OnEnabled) { c.m_OnEnabled = true; CallMessage(c, "OnEnable"); }
            else if (!en && c.m_OnEnabled) { c.m_OnEnabled = false; CallMessage(c, "OnDisable"); }
        }

        // ---- destroy and scene loads ------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.time + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            while (true)
            {
                int i = s_Destroys.FindIndex(p => p.Value <= Time.s_Time + 1e-7);
                if (i < 0) return;
                var obj = s_Destroys[i].Key;
                s_Destroys.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            if (go != null) DestroyGameObject(go);
            else if (comp is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (comp != null)
            {
                if (comp.m_OnEnabled) { comp.m_OnEnabled = false; CallMessage(comp, "OnDisable"); }
                Forget(comp);
                if (comp.m_Awakened) CallMessage(comp, "OnDestroy");
                comp.m_Destroyed = true;
                comp.m_GameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = Messages.Subtree(go);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c.m_OnEnabled && !c.m_Destroyed) { c.m_OnEnabled = false; CallMessage(c, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    Forget(c);
                    if (c.m_Awakened) CallMessage(c, "OnDestroy");
                    c.m_Destroyed = true;
                }
            foreach (var g in all) g.m_Destroyed = true;
            var p = go.m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(go.m_Transform);
        }

        // Invokes and coroutines of a component end with it.
        static void Forget(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Invokes.RemoveAll(i => i.owner == mb);
            StopCoroutines(mb, null, null, null);
        }

        internal static void RequestScene(string name, LoadSceneMode mode)
        {
            s_PendingScene = name;
            s_PendingMode = mode;
        }

        static void LoadPendingScene()
        {
            if (s_PendingScene == null) return;
            var name = s_PendingScene;
            s_PendingScene = null;
            if (s_PendingMode == LoadSceneMode.Single)
            {
                foreach (var go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsPrefab && !go.m_DontDestroy) DestroyNow(go);
                SceneName = name;
            }
            else if (!BuildScenes.Contains(name)) BuildScenes.Add(name);
            Raise(SceneLoaded, name);
        }

        // ---- Instantiate ------------------------------------------------------------------------

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Cloner.Clone(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            var t = root.m_Transform;
            var st = srcGo.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            }
            else if (st.m_Parent != null) { t.position = st.position; t.rotation = st.rotation; }
            if (placed) { t.position = position; t.rotation = rotation; }
            SyncTree(root);
            return (Object)map[original];
        }

        // ---- Invoke -----------------------------------------------------------------------------

        class Invocation { public MonoBehaviour owner; public string method; public double time; public float rate; public bool repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate, bool repeat)
        {
            if (Messages.Parameterless(owner.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            // Unity throws a UnityException when the repeat rate is 0.00001 or less. This stub
            // only logs the error and returns, and it accepts any rate above zero.
            if (repeat && rate <= 0f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F"); return; }
            s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, rate = rate, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => i.owner == owner && (method == null || i.method == method));
        }

        // Due invokes run once a frame each, on disabled behaviours too; a repeating one is due again rate seconds later.
        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
                if (inv.time > Time.s_Time + 1e-7) continue;
                if (inv.repeat) inv.time += inv.rate; else s_Invokes.Remove(inv);
                var m = Messages.Parameterless(inv.owner.GetType(), inv.method);
                Messages.CallMessage(inv.owner, m, null);
            }
        }

        // ---- coroutines -------------------------------------------------------------------------

        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Child, Custom, Async }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.m_GameObject.InSceneActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// Runs the coroutine to its next yield and records what it waits on.
        static void Advance(Coroutine co)
        {
            if (co.m_Done) return;
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.m_Done) return;
            if (!more) { Finish(co); return; }
            var y = co.m_Routine.Current;
            co.m_Frame = Time.frameCount;
            co.m_Stamp = ++s_YieldSeq;
            co.m_FixedStamp = s_FixedSteps;
            co.m_WaitOn = y;
            co.m_Kind = Wait.Frame;
            if (y is WaitForSeconds) { co.m_Kind = Wait.Seconds; co.m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; }
            else if (y is WaitForFixedUpdate) co.m_Kind = Wait.Fixed;
            else if (y is WaitForEndOfFrame) co.m_Kind = Wait.EndOfFrame;
            else if (y is Coroutine)
            {
                var child = (Coroutine)y;
                if (!child.m_Done) { co.m_Kind = Wait.Child; child.m_Waiters.Add(co); }
            }
            else if (y is CustomYieldInstruction) co.m_Kind = Wait.Custom;
            else if (y is AsyncOperation) co.m_Kind = Wait.Async;
            else if (y is IEnumerator)
            {
                var child = new Coroutine { m_Owner = co.m_Owner, m_Routine = (IEnumerator)y, m_NestedIn = co };
                co.m_Kind = Wait.Child;
                co.m_WaitOn = child;
                child.m_Waiters.Add(co);
                s_Coroutines.Add(child);
                Advance(child);
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            foreach (var w in co.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Kind == Wait.Child && w.m_WaitOn == co) Advance(w);
        }

        static void Stop(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            s_Coroutines.Remove(co);
            foreach (var nested in s_Coroutines.FindAll(c => c.m_NestedIn == co)) Stop(nested);
            foreach (var w in co.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Kind == Wait.Child && w.m_WaitOn == co && w.m_NestedIn != co) Advance(w);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Owner != owner) continue;
                if (routine != null && co.m_Routine != routine) continue;
                if (coroutine != null && co != coroutine) continue;
                if (methodName != null && co.m_MethodName != methodName) continue;
                Stop(co);
            }
        }

        static void StopCoroutinesOf(GameObject go)
        {
            foreach (var co in s_Coroutines.ToArray()) if (co.m_Owner.m_GameObject == go) Stop(co);
        }

        static void ResumeCoroutines(Wait phase)
        {
            long seq = s_YieldSeq;
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Stamp > seq) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.InSceneActive) { Stop(co); continue; }
                bool later = Time.frameCount > co.m_Frame, go = false;
                switch (co.m_Kind)
                {
                    case Wait.Frame: go = phase == Wait.Frame && later; break;
                    case Wait.Seconds: go = phase == Wait.Frame && later && Time.s_Time + 1e-6 >= co.m_Until; break;
                    case Wait.Fixed: go = phase == Wait.Fixed && s_FixedSteps > co.m_FixedStamp; break;
                    case Wait.EndOfFrame: go = phase == Wait.EndOfFrame; break;
                    case Wait.Custom: go = phase == Wait.Frame && later && !KeepWaiting((CustomYieldInstruction)co.m_WaitOn); break;
                    case Wait.Async: go = phase == Wait.Frame && later && ((AsyncOperation)co.m_WaitOn).isDone; break;
                }
                if (go) Advance(co);
            }
        }

        static bool KeepWaiting(CustomYieldInstruction y)
        {
            try { return y.keepWaiting; }
            catch (Exception e) { Debug.LogException(e); return false; }
        }
    }

    /// Game time, advanced by Engine.Step.
    public static class Time
    {
        internal static double s_Time, s_FixedTime, s_Unscaled;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        static float s_TimeScale = 1f;

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Unscaled = 0;
            fixedDeltaTime = 0.02f;
            s_DeltaTime = s_UnscaledDeltaTime = fixedDeltaTime;
            s_FrameCount = 0;
            s_InFixed = false;
            s_TimeScale = 1f;
        }

        /// Seconds of game time since the start; inside FixedUpdate, the fixed step's time.
        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
        /// The frame's scaled duration; inside FixedUpdate, fixedDeltaTime.
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// Seconds of frame time stepped since the start, whatever the time scale.
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// A running coroutine; yield it to wait until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal Engine.Wait m_Kind;
        internal object m_WaitOn;
        internal double m_Until;
        internal int m_Frame;
        internal long m_Stamp, m_FixedStamp;
        internal bool m_Done;
        internal Coroutine m_NestedIn;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    /// A yield that waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// A background operation; a yield on it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation(bool done) { isDone = done; progress = done ? 1f : 0f; }
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        /// <summary>
        /// In this stub the request is complete from the moment it is made, so a coroutine yielding
        /// on it resumes on the next frame. In Unity a request from Resources.LoadAsync normally
        /// finishes on a later frame.
        /// </summary>
        internal ResourceRequest(Object asset) : base(true) { this.asset = asset; }
        public Object asset { get; }
    }
}
