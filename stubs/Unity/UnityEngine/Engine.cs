// Stands in for the Unity player loop: the host API that builds scenes and prefabs, steps simulated time and delivers input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public static string DataPath = AppContext.BaseDirectory;
        public static string PrefsPath = Path.GetFullPath("playerprefs.json");
        public static Action<string> LogHandler = Console.WriteLine;
        public static Action<Exception> ExceptionHandler = e => Console.WriteLine(e);
        public static object AndroidActivity;

        internal class Timed { public MonoBehaviour owner; public string method; public Action action; public double at; public float rate = -1; public int frame; public bool cancelled; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timed> timed = new List<Timed>();
        internal static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, int> spriteCounts = new Dictionary<string, int>();
        internal static int templateDepth, deferDepth, frame;
        internal static bool inStep;
        internal static string pendingScene, activeScene = "";
        internal static double time, realtime;
        internal static float timeScale = 1;
        const float Dt = 0.02f;

        public static void Reset()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear(); timed.Clear(); later.Clear(); pendingDestroy.Clear();
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) Kill(c); }
            foreach (GameObject g in templates.Values) if (g != null) MarkDestroyed(g);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); pendingStart.Clear();
            scenes.Clear(); prefabs.Clear(); templates.Clear(); spriteCounts.Clear();
            Resources.cache.Clear();
            PlayerPrefs.Unload(); SystemInfo.id = null;
            templateDepth = deferDepth = frame = 0;
            inStep = false; pendingScene = null; activeScene = "";
            time = realtime = 0; timeScale = 1;
            DG.Tweening.TweenRunner.Clear();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; templates.Remove(path); }
        public static void RegisterSprites(string folder, int count) { spriteCounts[folder] = count; }

        // The template behind a registered prefab, built once in template mode.
        internal static GameObject Template(string path)
        {
            if (templates.TryGetValue(path, out GameObject t) && t != null) return t;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            templateDepth++;
            try { t = build(); } finally { templateDepth--; }
            templates[path] = t;
            return t;
        }

        public static void Later(int steps, Action action) { later.Add(new KeyValuePair<int, Action>(frame + Math.Max(1, steps), action)); }

        public static void UnitySendMessage(string objectName, string method, string message)
        {
            GameObject g = GameObject.Find(objectName);
            if (g == null) { LogHandler("UnitySendMessage: no object named " + objectName); return; }
            SendMessage(g, method, message, true);
        }

        public static void Click(GameObject go)
        {
            // Goes to every click handler on this one object, with no raycast and no search up the
            // parents as Unity's event system makes.
            if (!Deliverable(go, "Click")) return;
            foreach (Component c in go.components.ToArray())
                if (c is IPointerClickHandler h && Usable(c)) Guard(() => h.OnPointerClick(new PointerEventData()));
        }

        public static void Press(GameObject go)
        {
            if (!Deliverable(go, "Press")) return;
            foreach (Component c in go.components.ToArray())
                if (c is IPointerDownHandler h && Usable(c)) Guard(() => h.OnPointerDown(new PointerEventData()));
        }

        static bool Deliverable(GameObject go, string what)
        {
            if (go != null && go.activeInHierarchy) return true;
            LogHandler(what + " ignored: " + (go == null ? "no object" : "'" + go.name + "' is inactive"));
            return false;
        }
        static bool Usable(Component c) { return !c.destroyed && (!(c is Behaviour b) || b.enabled); }

        public static List<GameObject> SceneRoots()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in objects) if (!g.destroyed && g.transform.parent == null) r.Add(g);
            return r;
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Dt - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            if (inStep) throw new InvalidOperationException("Engine.Step called inside a step");
            inStep = true;
            try
            {
                frame++;
                // Unscaled time moves by exactly one fixed 0.02 s step per frame, whereas Unity's
                // frame times and realtime follow the wall clock.
                realtime += Dt;
                time += Dt * timeScale;

                Behaviour[] starts = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Behaviour b in starts)
                    if (!b.destroyed && !b.started && b.live) { b.started = true; Send(b, "Start"); }

                behaviours.RemoveAll(b => b.destroyed);
                colliders.RemoveAll(c => c.destroyed);
                objects.RemoveAll(g => g.destroyed);
                // Each step sends FixedUpdate and no Update or LateUpdate. It sends FixedUpdate
                // even when timeScale is 0, when Unity skips it.
                foreach (Behaviour b in behaviours.ToArray())
                    if (b.started && b.live && !b.destroyed) Send(b, "FixedUpdate");

                coroutines.RemoveAll(c => c.done);
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (c.done) continue;
                    if (c.owner.destroyed) { c.done = true; continue; }
                    if (Due(c)) Advance(c);
                }

                foreach (Timed t in timed.ToArray())
                {
                    if (t.cancelled) continue;
                    if (t.owner != null && t.owner.destroyed) { t.cancelled = true; continue; }
                    if (frame <= t.frame || time < t.at - 1e-5) continue;
                    if (t.rate > 0) t.at += t.rate; else t.cancelled = true;
                    if (t.action != null) Guard(t.action);
                    else CallNamed(t.owner, t.method);
                }
                timed.RemoveAll(t => t.cancelled);

                Guard(() => DG.Tweening.TweenRunner.Step(Time.deltaTime));

                KeyValuePair<int, Action>[] due = later.FindAll(p => p.Key <= frame).ToArray();
                later.RemoveAll(p => p.Key <= frame);
                foreach (var p in due) Guard(p.Value);

                while (pendingDestroy.Count > 0)
                {
                    Object[] ds = pendingDestroy.ToArray();
                    pendingDestroy.Clear();
                    foreach (Object o in ds) DestroyNow(o);
                }
            }
            finally { inStep = false; }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        // ---- scenes ----
        internal static void LoadScene(string name)
        {
            // Outside a step the new scene is built at once, whereas Unity's LoadScene only takes
            // effect in the next frame.
            if (inStep) { pendingScene = name; return; }
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject g in SceneRoots()) if (!g.keep) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            activeScene = name;
            deferDepth++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { deferDepth--; }
            Activate(behaviours.ToArray());
        }

        // ---- lifecycle ----
        internal static void Register(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Collider col) colliders.Add(col);
        }

        static bool Suppressed(GameObject g) { return g.template || deferDepth > 0 || g.destroyed; }

        internal static void Refresh(GameObject g) { if (!Suppressed(g)) Activate(Subtree(g).ToArray()); }
        internal static void Refresh(GameObject g, Component c) { if (!Suppressed(g) && c is Behaviour b) Activate(new[] { b }); }

        internal static List<Behaviour> Subtree(GameObject g)
        {
            List<Behaviour> r = new List<Behaviour>();
            AddSubtree(g, r);
            return r;
        }
        static void AddSubtree(GameObject g, List<Behaviour> r)
        {
            foreach (Component c in g.components) if (c is Behaviour b) r.Add(b);
            foreach (Transform t in g.transform.children) AddSubtree(t.gameObject, r);
        }

        // Awake for every newly active behaviour first, then OnEnable/OnDisable as their state changed.
        internal static void Activate(Behaviour[] list)
        {
            foreach (Behaviour b in list)
                if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
            foreach (Behaviour b in list)
            {
                if (b.destroyed || !b.awoken) continue;
                bool active = b.gameObject.activeInHierarchy;
                bool want = active && b.enabled;
                if (want && !b.live)
                {
                    b.live = true;
                    if (!b.started) pendingStart.Add(b);
                    Send(b, "OnEnable");
                    Guard(b.OnLive);
                }
                else if (!want && b.live) { b.live = false; Send(b, "OnDisable"); }
                if (!active && b is MonoBehaviour mb && mb.routines.Count > 0) mb.StopAllCoroutines();
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                List<Behaviour> list = Subtree(g);
                foreach (Behaviour b in list) if (b.live) { b.live = false; Send(b, "OnDisable"); }
                foreach (Behaviour b in list) if (b.awoken) Send(b, "OnDestroy");
                Transform p = g.transform.parent;
                if (p != null) p.children.Remove(g.transform);
                g.transform.parentT = null;
                MarkDestroyed(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'"); return; }
                if (c is Behaviour b)
                {
                    if (b.live) { b.live = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Kill(c);
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) Kill(c);
            foreach (Transform t in g.transform.children) MarkDestroyed(t.gameObject);
        }
        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
        }

        // ---- coroutines ----
        static bool Due(Coroutine c)
        {
            if (c.waitFor != null) return c.waitFor.done;
            if (frame <= c.frame) return false;
            return c.until < 0 || time >= c.until - 1e-5;
        }

        internal static void Advance(Coroutine c)
        {
            object cur;
            try
            {
                if (!c.routine.MoveNext()) { Finish(c); return; }
                cur = c.routine.Current;
            }
            catch (Exception e) { Finish(c); Report(e); return; }
            c.frame = frame; c.until = -1; c.waitFor = null;
            // Any other yielded object, such as Unity's WaitForEndOfFrame, gets no special
            // handling: it just resumes in a later step, not at the end of the same frame.
            if (cur is WaitForSeconds w) c.until = time + w.seconds;
            else if (cur is IEnumerator ie) cur = c.owner.StartCoroutine(ie);
            if (cur is Coroutine inner && !inner.done)
            {
                c.waitFor = inner;
                if (inner.waiters == null) inner.waiters = new List<Coroutine>();
                inner.waiters.Add(c);
            }
        }

        // A coroutine that waits on a finished one resumes right away, as Unity does.
        static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.routines.Remove(c);
            if (c.waiters == null) return;
            foreach (Coroutine w in c.waiters) if (!w.done && w.waitFor == c && !w.owner.destroyed) Advance(w);
        }

        // ---- reflection messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The named instance method (private too, base classes walked) taking `args` parameters, else one with 0 or 1.
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            MethodInfo any = null;
            for (Type k = type; k != null && m == null; k = k.BaseType)
                foreach (MethodInfo x in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (x.Name != name || x.IsGenericMethodDefinition) continue;
                    int n = x.GetParameters().Length;
                    if (n == args) { m = x; break; }
                    if (n <= 1 && any == null) any = x;
                }
            m = m ?? any;
            methods[key] = m;
            return m;
        }

        // Engine messages (Awake, Start...): parameterless methods only; an IEnumerator Start runs as a coroutine.
        internal static void Send(Behaviour b, string message)
        {
            if (!(b is MonoBehaviour)) return;
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
            }
            catch (Exception e) { Report(e); }
        }

        static void CallNamed(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return; }
            try { m.Invoke(b, null); } catch (Exception e) { Report(e); }
        }

        internal static void SendMessage(GameObject g, string name, object value, bool require)
        {
            bool found = false;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name, value == null ? 0 : 1);
                if (m == null) continue;
                found = true;
                try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (Exception e) { Report(e); }
            }
            if (!found && require) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ExceptionHandler?.Invoke(e);
        }
    }
}
