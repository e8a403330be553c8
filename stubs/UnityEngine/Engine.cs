// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs, as a host API (not Unity API) for the example and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        const float DefaultFrameTime = 1f / 30f;

        public static Action<string> SceneBuilder;          // builds the named scene's objects (asked by SceneManager.LoadScene)
        public static float frameTime = DefaultFrameTime;   // simulated seconds per frame (unscaled)
        public static int frameCount;
        public static List<string> log = new List<string>();
        public static bool quiet;
        public static List<Exception> exceptions = new List<Exception>();
        public static Vector3 mousePosition { get; set; }    // what Input.mousePosition answers

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static double scaledTime, unscaledTime, levelLoadTime;
        internal static float deltaTime, timeScale = 1f;
        internal static string pendingScene, activeScene = "";

        // ---- host API ----

        // Back to the state at process start: every object destroyed (OnDestroy runs), all queues, clocks and settings cleared.
        // SceneBuilder and quiet are kept (they are the host's wiring).
        public static void Reset()
        {
            Quit();
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); prefabs.Clear();
            pendingScene = null; activeScene = "";
            frameTime = DefaultFrameTime; frameCount = 0;
            scaledTime = unscaledTime = levelLoadTime = 0; deltaTime = 0; timeScale = 1f;
            mousePosition = Vector3.zero;
            Camera.hidden = null;
            Resources.cache.Clear();
            PlayerPrefs.prefs.Clear(); PlayerPrefs.file = null;
            Application.ResetSettings();
            Ping.host = "127.0.0.1";
            Random.InitState(Random.DefaultSeed);
            lock (log) log.Clear();
            exceptions.Clear();
        }

        // What the player does when the game ends: every object destroyed (OnDestroy runs); PlayerPrefs are kept.
        public static void Quit()
        {
            // No OnApplicationQuit is sent before the objects go, unlike Unity, which sends it to
            // scripts when the player quits. Objects that OnDestroy keeps creating are given up
            // after ten rounds.
            for (int round = 0; round < 10 && objects.Count > 0; round++)   // OnDestroy may make new objects
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parentTransform is null) DestroyNow(g);
        }

        // PlayerPrefs kept in this file from run to run, as the player keeps them on the device: read now, written on Save.
        public static void KeepPlayerPrefs(string path) => PlayerPrefs.Load(path);

        // One frame: scene load, clock, Start, FixedUpdate, Update, coroutines and Invoke, LateUpdate, OnGUI, end of frame, Destroy.
        public static void Step()
        {
            frameCount++;
            if (pendingScene != null) LoadPendingScene();
            unscaledTime += frameTime;
            // Every frame lasts exactly frameTime, scaled by timeScale. Unity measures deltaTime
            // from real frame durations instead. For example, the default 1/30 s with timeScale
            // 0.5 gives a deltaTime of about 0.0167 every frame.
            deltaTime = frameTime * timeScale;
            scaledTime += deltaTime;

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && !b.destroyed && b.enabledFlag && b.go.live)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate and WaitForFixedUpdate resumes run exactly once per frame here, with no
            // fixed timestep. Unity may run them zero or several times in a frame, depending on
            // how much time has passed.
            SendAll("FixedUpdate");
            Resume(Coroutine.Wait.Fixed);
            SendAll("Update");
            Resume(Coroutine.Wait.Frame);
            Resume(Coroutine.Wait.Seconds);
            RunInvokes();
            SendAll("LateUpdate");
            // OnGUI is called once per frame here, unlike Unity, which calls it once for each GUI
            // event (layout, repaint and input), so often more than once per frame.
            SendAll("OnGUI");
            Resume(Coroutine.Wait.EndOfFrame);
            RunDestroyQueue();
        }

        public static void Run(float seconds) => RunUntil(() => false, seconds);

        // Steps until cond() holds (checked before stepping and after each frame), at most maxSeconds of unscaled time.
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            if (cond()) return true;
            double end = unscaledTime + maxSeconds - 1e-6;
            while (unscaledTime < end)
            {
                Step();
                if (cond()) return true;
            }
            return false;
        }

        // Resources.Load<GameObject>(path) returns the prefab. The prefab (root and everything under it, also what is
        // added later) becomes an asset: outside the scene, no messages, kept across scene loads; Instantiate makes live copies.
        // Register the root before adding script components to it, or they get Awake as scene objects.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.asset = true;
            prefabs[path] = prefab;
        }

        public static void SetFocus(bool focused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.go.live) Send(b, "OnApplicationFocus", focused);
        }

        public static void MouseDown(GameObject go) => Mouse(go, "OnMouseDown");
        public static void MouseDrag(GameObject go) => Mouse(go, "OnMouseDrag");
        public static void MouseUp(GameObject go) => Mouse(go, "OnMouseUp");
        static void Mouse(GameObject go, string message)
        {
            // No raycast from a camera is made here, so the host decides which object was clicked.
            // The only check is that the object is live and has an enabled 2D collider, whereas
            // Unity hit-tests the object's collider under the pointer.
            if (go == null || !go.live || !go.GetComponents<Collider2D>().Any(c => c.enabled)) return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b.awoken && b.enabled && !b.destroyed) Send(b, message);
        }

        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.IsAsset).ToList();

        // An active object by name, or by names joined by '/' matching the end of its hierarchy path.
        public static GameObject FindPath(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject g in objects)
            {
                if (g.name != parts[parts.Length - 1] || !g.live) continue;
                Transform t = g.transform.parentTransform;
                int i = parts.Length - 2;
                for (; i >= 0 && !(t is null) && t.gameObject.name == parts[i]; i--) t = t.parentTransform;
                if (i < 0) return g;
            }
            return null;
        }

        // ---- loop internals ----

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Write(string line)
        {
            lock (log) log.Add(line);
            if (!quiet) Console.WriteLine(line);
        }

        // Calls a script message if the script has it; a returned IEnumerator (e.g. IEnumerator Start) runs as a coroutine.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = Messages.Find(b.GetType(), message, arg?.GetType());
            if (m == null) return;
            try
            {
                if (Messages.Call(b, m, arg == null ? null : new[] { arg }) is IEnumerator e) StartCoroutine(b, e, null);
            }
            catch (Exception e) { Report(e); }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabledFlag && !b.destroyed && b.go.live) Send(b, message);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.onEnabled || !b.enabledFlag || b.destroyed || !b.go.live) return;
            b.onEnabled = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        // The object's activity in the scene changed: Awake/OnEnable, or OnDisable and its coroutines stopped,
        // for it and the descendants whose own flag is on.
        internal static void ActiveChanged(GameObject go, bool nowLive)
        {
            var list = new List<GameObject>();
            void Collect(GameObject g)
            {
                list.Add(g);
                foreach (Transform c in g.transform.children)
                    if (c.gameObject.activeFlag) Collect(c.gameObject);
            }
            Collect(go);
            foreach (GameObject g in list)
            {
                if (g.destroyed || g.live != nowLive) continue;
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                {
                    if (b.destroyed) continue;
                    if (nowLive) Awaken(b);
                    else
                    {
                        Disable(b);
                        StopCoroutines(c => c.owner == (object)b);
                    }
                }
            }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.live) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.go is null || !owner.go.live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, method);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && which(c)) c.Stop();
        }

        static void Resume(Coroutine.Wait phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready(phase)) c.Advance();
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            invokes.Add((owner, method, scaledTime + time));

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.due).ToList())
            {
                if (inv.due > scaledTime + 1e-6 || !invokes.Remove(inv)) continue;
                if (inv.owner == null) continue;
                var m = Messages.Find(inv.owner.GetType(), inv.method, null);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                try { Messages.Call(inv.owner, m, null); }
                catch (Exception e) { Report(e); }
            }
        }

        // ---- destruction and scenes ----

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, scaledTime + t));

        static void RunDestroyQueue()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = destroyQueue.Where(d => d.due <= scaledTime + 1e-6).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.due <= scaledTime + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                GameObject owner = c.go;
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                owner.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.dying) return;
            List<GameObject> list = go.Subtree(true);
            foreach (GameObject g in list) g.dying = true;
            foreach (GameObject g in list)
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Disable(b);
            foreach (GameObject g in list)
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                    if (b.awoken) Send(b, "OnDestroy");
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (GameObject g in list)
            {
                g.destroyed = true;
                foreach (Component c in g.components) { c.destroyed = true; Forget(c); }
                objects.Remove(g);
            }
            foreach (var p in prefabs.Where(p => p.Value == (object)go).ToList()) prefabs.Remove(p.Key);
        }

        static void Forget(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Remove(b);
            StopCoroutines(co => co.owner == (object)b);
            invokes.RemoveAll(i => i.owner == (object)b);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentTransform is null && !g.dontDestroy && !g.asset) DestroyNow(g);
            activeScene = name;
            levelLoadTime = scaledTime;
            try { SceneBuilder?.Invoke(name); }
            catch (Exception e) { Report(e); }
        }
    }
}
