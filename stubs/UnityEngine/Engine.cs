// Plain stand-in for the Unity engine: the host side that the engine's player would be. It keeps
// the objects, sends messages by name, runs coroutines, Invokes and frames, and loads scenes.
// Written for this project; the example and the tests call the public members here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
        }

        class Scene
        {
            internal string name;
            internal Action build;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static Coroutine running;
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int batch;
        static int pendingScene = -1;

        /// <summary>Exceptions thrown by the scripts' callbacks, kept so a test can see that none was.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The project's layer names by index, as its settings would give them.</summary>
        public static readonly string[] LayerNames = new string[32];

        internal static int FrameCount { get; private set; }

        /// <summary>Everything in the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes[index] = new Scene { name = name, build = build };
        }

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, Scene> s in scenes)
            {
                if (s.Value.name == name) return s.Key;
            }
            throw new ArgumentException("Scene '" + name + "' is not registered");
        }

        internal static void RequestLoad(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not registered");
            pendingScene = index;
        }

        /// <summary>Unloads every object not kept and builds the scene at once.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept) DestroyNow(go);
            }
            Compact();
            Application.loadedLevel = index;
            batch++;
            scenes[index].build();
            EndBatch();
        }

        /// <summary>Clears every object, scene, resource, setting and input: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingAwake.Clear();
            scenes.Clear();
            Errors.Clear();
            Array.Clear(LayerNames, 0, LayerNames.Length);
            LayerNames[0] = "Default";
            Physics2D.Reset();
            Resources.Clear();
            Input.Reset();
            PlayerPrefs.Reset();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Screen.width = 560;
            Screen.height = 320;
            Application.isPlaying = true;
            Application.loadedLevel = 0;
            pendingScene = -1;
            batch = 0;
            running = null;
            FrameCount = 0;
        }

        /// <summary>
        /// One frame: triggers, Starts, Updates, coroutines and Invokes, LateUpdates, destroys, then a
        /// pending scene load.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            FrameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            Physics2D.SendTriggerMessages();
            RunStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Runs(b)) Call(b, "Update");
            }
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Runs(b)) Call(b, "LateUpdate");
            }
            RunDestroys();
            if (pendingScene >= 0) LoadScene(pendingScene);
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.stopped = true;
                }
                else if (!c.stopped && c.frame < FrameCount && Time.time >= c.resumeAt && !Step(c))
                {
                    c.stopped = true;
                }
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Coroutine c)
        {
            Coroutine outer = running;
            running = c;
            try
            {
                if (!c.routine.MoveNext() || c.stopped) return false;
                // Only WaitForSeconds delays the resume here. Any other yielded value resumes on
                // the next frame, including a nested coroutine, whereas Unity waits for a yielded
                // coroutine to finish before resuming the outer one.
                WaitForSeconds wait = c.routine.Current as WaitForSeconds;
                c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
                c.frame = FrameCount;
                return true;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            finally
            {
                running = outer;
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                // Removing fails for one that an earlier Invoke cancelled
                if ((i.owner.destroyed || Time.time >= i.at) && invokes.Remove(i))
                {
                    if (!i.owner.destroyed) Call(i.owner, i.method);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            KeyValuePair<Object, float>[] current = destroys.ToArray();
            destroys.Clear();
            foreach (KeyValuePair<Object, float> d in current)
            {
                if (d.Value > Time.time)
                {
                    destroys.Add(d);
                }
                else if (!d.Key.destroyed)
                {
                    if (d.Key is GameObject go) DestroyNow(go);
                    else RemoveComponent((Component)d.Key);
                }
            }
            Compact();
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            go.transform.Detach();
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                // Only OnDestroy is sent here. Unity first sends OnDisable to an enabled behaviour
                // on an active object that is being destroyed.
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                c.destroyed = true;
            }
        }

        static void RemoveComponent(Component c)
        {
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        /// <summary>Registers a new component; a MonoBehaviour is woken now or when its batch ends.</summary>
        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is Collider2D col) colliders.Add(col);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                pendingAwake.Add(b);
                if (batch == 0) Wake();
            }
        }

        static void EndBatch()
        {
            if (--batch == 0 && pendingAwake.Count > 0) Wake();
        }

        static void Wake()
        {
            MonoBehaviour[] waking = pendingAwake.ToArray();
            pendingAwake.Clear();
            batch++;
            foreach (MonoBehaviour b in waking)
            {
                if (!b.awoken && !b.destroyed && !b.gameObject.isAsset && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    // Awake is called alone at this point. Unity calls OnEnable right after Awake
                    // for an enabled behaviour, and no OnEnable is sent here.
                    Call(b, "Awake");
                }
            }
            EndBatch();
        }

        internal static void Activated(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b && !b.awoken) pendingAwake.Add(b);
            }
            foreach (Transform child in go.transform) Activated(child.gameObject);
            if (batch == 0) Wake();
        }

        /// <summary>Takes an object and its children out of the scene: an asset, like a prefab.</summary>
        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) behaviours.Remove(b);
                if (c is Collider2D col) colliders.Remove(col);
            }
            foreach (Transform child in go.transform) MakeAsset(child.gameObject);
        }

        /// <summary>
        /// Copies an object with its children and components; public and [SerializeField] fields are
        /// copied, and references inside the copied hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            batch++;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform)) Added(c);
            }
            EndBatch();
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked [NonSerialized] still counts as serialized here and is
                    // copied, whereas Unity's Instantiate leaves such a field at its default
                    // value.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // Only arrays get a fresh copy with remapped elements. A List field keeps the same
            // list object, and its references are not remapped. Unity's Instantiate gives the
            // clone its own list, with references into the hierarchy pointing at the copies.
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        /// <summary>Calls a method by name on the behaviour's class or its bases, any visibility.</summary>
        internal static object Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount) found = m;
                }
            }
            methods[key] = found;
            return found;
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }
    }
}
