// Stand-in for the Unity engine (not Unity's code): the player loop that the host program drives.
// Scenes and prefabs are built in code by the host, as Unity would load them from the assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        internal static bool buildingAsset, deferAwake;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingLoad;

        public static string SceneName { get; private set; }
        public static bool HasQuit { get; internal set; }
        /// <summary>The GUI labels drawn in the last frame.</summary>
        public static List<string> Labels = new List<string>();
        public static List<GameObject> Roots { get { return new List<GameObject>(roots); } }

        public static void AddScene(string name, Action build) { scenes[name] = build; }
        public static void AddPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        internal static GameObject LoadPrefab(string path)
        {
            if (!prefabs.ContainsKey(path) && prefabBuilders.ContainsKey(path))
            {
                buildingAsset = true;
                try { prefabs[path] = prefabBuilders[path](); }
                finally { buildingAsset = false; }
            }
            return prefabs.ContainsKey(path) ? prefabs[path] : null;
        }

        /// <summary>Starts the app afresh: the saved PlayerPrefs are read again and the first scene is loaded.</summary>
        public static void Launch(string scene)
        {
            HasQuit = false;
            Time.time = 0;
            Input.gyro.enabled = false;
            PlayerPrefs.Load();
            LoadNow(scene);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        static void LoadNow(string name)
        {
            foreach (GameObject go in roots.ToArray())
                go.DestroyNow();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            SceneName = name;
            deferAwake = true;
            // An unregistered scene name makes this lookup throw KeyNotFoundException after the
            // old scene has already been destroyed, whereas Unity logs an error and keeps the
            // current scene.
            try { scenes[name](); }
            finally { deferAwake = false; }
            foreach (GameObject go in roots.ToArray())
                go.AwakeTree();
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is MonoBehaviour && c.enabled && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in roots.ToArray())
                Collect(go, list);
            return list;
        }

        /// <summary>One frame: Start, Update, Invoke, coroutines, visibility, OnGUI, end of frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b)
                {
                    b.started = true;
                    MethodInfo start = Find(b.GetType(), "Start");
                    object routine = start == null ? null : Invoke(b, start);
                    if (routine is IEnumerator) b.StartCoroutine((IEnumerator)routine);
                }
            // The loop sends only Start, Update and OnGUI itself; Unity's player also sends
            // LateUpdate after every Update and FixedUpdate on its own fixed step.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b) Call(b, "Update");
            foreach (KeyValuePair<float, Action> i in invokes.ToArray())
                if (i.Key <= Time.time)
                {
                    invokes.Remove(i);
                    i.Value();
                }
            RunCoroutines(false);
            Renderer.CheckVisibility();
            Labels.Clear();
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "OnGUI");
            RunCoroutines(true);
            foreach (KeyValuePair<float, Object> d in destroys.ToArray())
                if (d.Key <= Time.time)
                {
                    destroys.Remove(d);
                    d.Value.DestroyNow();
                }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
                pendingLoad.isDone = true;
            }
        }

        public static void Wait(float seconds)
        {
            for (float end = Time.time + seconds - Time.deltaTime / 2; Time.time < end && !HasQuit;)
                Frame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.Ready(endOfFrame) && !Step(c)) coroutines.Remove(c);
            }
        }

        internal static bool Step(Coroutine c)
        {
            try { return c.Step(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.ContainsKey(key))
            {
                MethodInfo found = null;
                for (Type t = type; found == null && t != typeof(Component); t = t.BaseType)
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = found;
            }
            return methods[key];
        }

        static object Invoke(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls a method without parameters by name, as Unity sends its messages; false if there is none.</summary>
        internal static bool Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m != null) Invoke(target, m);
            return m != null;
        }
    }
}
