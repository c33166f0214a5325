// Stand-in for the Unity engine (UnityEngine): the player loop. Not a Unity API: the host calls
// it to build scenes, run frames and feed input, and it calls the scripts' messages by name
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause) as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> building = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static bool inFrame, wasDown;
        internal static int pendingScene = -1;
        internal static readonly List<AsyncOperation> sceneOperations = new List<AsyncOperation>();

        /// <summary>The build list: each scene's name and the code that builds it.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        /// <summary>Assets that Resources.Load finds by name.</summary>
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        /// <summary>Screen points of the fingers down; the first finger is the mouse.</summary>
        public static readonly List<Vector2> Fingers = new List<Vector2>();
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }
        internal static bool MouseDownThisFrame { get; private set; }

        /// <summary>Runs the build as a scene file loads: Awake and OnEnable once all of it stands.</summary>
        public static void Load(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            if (loading > 0) return;
            List<GameObject> built = building.ToList();
            building.Clear();
            foreach (Component c in built.SelectMany(go => go.components)) Cloner.Fill(c);
            foreach (GameObject go in built)
                if (go.activeInHierarchy) Activate(go, false);
        }

        /// <summary>Makes a built object a prefab asset: out of the scene, never awoken.</summary>
        public static void Asset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            building.Remove(go);
            foreach (Transform child in go.transform.children) Asset(child.gameObject);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (loading > 0) building.Add(go);
        }

        internal static void Activate(GameObject go, bool recursive)
        {
            if (go.isAsset || loading > 0) return;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && go.activeInHierarchy) Enable(mb);
            }
            if (recursive)
                foreach (Transform child in go.transform.children.ToList())
                    if (child.gameObject.activeInHierarchy) Activate(child.gameObject, true);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.enabledCalled) return;
            mb.enabledCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>OnDisable for the object and its children, and their coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (c.gameObject.activeInHierarchy) Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Calls a message by name, private or public, as Unity does; an exception is logged.</summary>
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, frame = FrameCount };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner) c.done = true;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            object wait = c.routine.Current;
            if (wait is IEnumerator nested) wait = StartCoroutine(c.owner, nested);
            if (wait is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
            if (wait is WaitForSecondsRealtime wr) wr.until = Time.realtimeSinceStartup + wr.seconds;
            c.wait = wait;
        }

        static bool Waiting(object wait)
        {
            switch (wait)
            {
                case WaitForSeconds ws: return Time.time < ws.until;
                case CustomYieldInstruction cy: return cy.keepWaiting;
                case AsyncOperation ao: return !ao.isDone;
                case Coroutine co: return !co.done;
                default: return false;
            }
        }

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, Invoke, then destruction and scene loads.</summary>
        public static void RunFrame(float deltaTime)
        {
            FrameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Real time advances by the given frame length here, not by the wall clock as in
            // Unity. A WaitForSecondsRealtime of 0.5 therefore ends after frames whose lengths add
            // up to 0.5.
            Time.realtimeSinceStartup += deltaTime;
            MouseDownThisFrame = Fingers.Count > 0 && !wasDown;
            wasDown = Fingers.Count > 0;
            inFrame = true;

            List<MonoBehaviour> live = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && mb.started) Call(mb, "Update");

            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.frame < FrameCount && !c.owner.destroyed && !Waiting(c.wait)) Step(c);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);

            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }

            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            inFrame = false;

            // A scene whose operation allows activation is loaded whole at the end of this frame,
            // whereas Unity loads an asynchronous scene over several frames.
            foreach (AsyncOperation ao in sceneOperations.Where(ao => ao.allowSceneActivation).ToList())
            {
                sceneOperations.Remove(ao);
                LoadSceneNow(ao.scene);
                ao.isDone = true;
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadSceneNow(index);
            }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        /// <summary>Loads now outside a frame, at the end of the frame inside one, as Unity does.</summary>
        internal static void LoadScene(int index)
        {
            if (inFrame) pendingScene = index;
            else LoadSceneNow(index);
        }

        static void LoadSceneNow(int index)
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.dontDestroy).ToList())
                DestroyNow(go);
            SceneManagement.SceneManager.active = new SceneManagement.Scene(Scenes[index].name, index);
            Load(Scenes[index].build);
            SceneManagement.SceneManager.RaiseLoaded();
        }

        /// <summary>Sends OnApplicationPause to every live script.</summary>
        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour mb in objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList())
                if (mb.awoken) Call(mb, "OnApplicationPause", pause);
        }

        /// <summary>Ends the run: every object is destroyed (OnDestroy runs) and the engine starts afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneOperations.Clear();
            Fingers.Clear();
            pendingScene = -1;
            wasDown = false;
            QuitRequested = false;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            SceneManagement.SceneManager.Reset();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal float seconds, until;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Before the load finishes, progress stays at a fixed 0.9 here. In Unity the value climbs
        /// from 0 during loading and stops at 0.9 only while activation is held back.
        /// </summary>
        public virtual float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }
}
