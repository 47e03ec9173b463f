// Stand-in for the Unity engine: the one class that holds what Unity has no public API for.
// The host (example/) registers prefabs and scenes, sets the input devices, runs frames and
// resets the engine between tests through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool buildingPrefab, buildingScene, pointerOverUI;
        internal static double now;
        internal static int frameCount;
        internal static string pendingScene;

        /// <summary>The file PlayerPrefs are kept in.</summary>
        public static string PlayerPrefsPath = "PlayerPrefs.txt";
        /// <summary>The name of the scene loaded last.</summary>
        public static string SceneName { get; private set; }
        /// <summary>Every exception thrown inside a message or a coroutine, as printed to stderr.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>The live objects of the running scene, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => o.Alive).ToList(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a prefab: its objects are never part of the running scene and get no
        /// Awake. A path makes Resources.Load find it.</summary>
        public static GameObject MakePrefab(string path, Func<GameObject> build)
        {
            bool outer = buildingPrefab;
            buildingPrefab = true;
            GameObject go;
            try { go = build(); } finally { buildingPrefab = outer; }
            if (path != null) prefabs[path] = go;
            return go;
        }

        /// <summary>A listener kept with the event, as Unity keeps those set up in a prefab.</summary>
        public static void AddPersistentListener(UnityEvent unityEvent, Object target, string methodName)
        {
            unityEvent.AddPersistent(target, methodName);
        }

        /// <summary>The trigger the animator was given last.</summary>
        public static string LastTrigger(Animator animator) { return animator.lastTrigger; }

        // Input for the next frame only.
        public static void SetMouse(float x, float z) { Input.mousePosition = new Vector3(x, z, 0); }
        public static void Press(KeyCode key) { Input.pressed.Add(key); }
        public static void HoldFire1() { Input.fire1 = true; }
        public static void PointAtUI() { pointerOverUI = true; }

        public static void Reset()
        {
            objects.Clear(); prefabs.Clear(); scenes.Clear(); routines.Clear(); destroyQueue.Clear();
            contacts.Clear(); Errors.Clear();
            now = 0; frameCount = 0; pendingScene = null; SceneName = null;
            buildingPrefab = buildingScene = pointerOverUI = false;
            Input.pressed.Clear(); Input.fire1 = false; Input.mousePosition = Vector3.zero;
            Array.Clear(Physics.ignored, 0, Physics.ignored.Length);
            PlayerPrefs.Forget();
            Application.ClearListeners();
            Time.deltaTime = 0;
        }

        /// <summary>One frame: time, Start, motion, triggers, Update, coroutines, LateUpdate, then
        /// Destroy calls and a pending LoadScene.</summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Runs(b)) { b.started = true; Send(b, "Start", null); }
            // Agents and rigidbodies move once per frame, a rigidbody only by its velocity times
            // deltaTime with no gravity, drag or collision response, unlike Unity, which simulates
            // physics on a fixed timestep ahead of Update.
            foreach (NavMeshAgent agent in Live<NavMeshAgent>()) agent.Move(deltaTime);
            foreach (Rigidbody body in Live<Rigidbody>()) body.transform.position += body.velocity * deltaTime;
            Triggers();
            foreach (MonoBehaviour b in Behaviours()) if (b.started) Send(b, "Update", null);
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.Alive || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (frameCount > c.waitFrame && now >= c.waitUntil - 1e-6) Resume(c);
            }
            routines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in Behaviours()) if (b.started) Send(b, "LateUpdate", null);
            for (int i = 0; i < destroyQueue.Count; i++) DestroyNow(destroyQueue[i]); // OnDestroy may queue more
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.pressed.Clear();
            Input.fire1 = false;
            pointerOverUI = false;
        }

        static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Report(new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered."));
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.Alive && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            SceneName = name;
            int first = objects.Count;
            buildingScene = true;
            try { build(); } finally { buildingScene = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.Alive && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Awake(c);
        }

        // ---- objects ----

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && b.Alive)
            {
                b.awoken = true;
                // Only Awake is sent here and no OnEnable follows it, unlike Unity, which sends
                // OnEnable right after Awake to each enabled behaviour.
                Send(b, "Awake", null, false);
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (go.isPrefab) return;
            // Deactivation stops the coroutines of objects that are now inactive but sends no
            // OnDisable, and reactivation sends no OnEnable, unlike Unity, which sends both.
            if (!go.activeInHierarchy) StopRoutines(c => !c.owner.Alive || !c.owner.gameObject.activeInHierarchy);
            else if (!buildingScene)
                foreach (Component c in go.GetComponentsInChildren<Component>()) Awake(c);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool prefabMode = buildingPrefab;
            buildingPrefab = false;
            GameObject copy;
            try { copy = CopyTree(source, null, map); } finally { buildingPrefab = prefabMode; }
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!buildingScene)
                foreach (var pair in map.ToList())
                    if (pair.Value is Component c && c.gameObject.activeInHierarchy) Awake(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.ToArray())
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies the fields Unity serializes: public or [SerializeField], of a type Unity
        /// can keep. Others keep the new instance's own initial values.</summary>
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && Keeps(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from) ?? Empty(f.FieldType), map));
        }

        static bool Keeps(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Keeps(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Keeps(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        /// <summary>Unity's serializer never leaves a list, array or plain serializable class
        /// null: it makes an empty one.</summary>
        static object Empty(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return typeof(Object).IsAssignableFrom(t) || t == typeof(string) ? null : Activator.CreateInstance(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case System.Collections.IList list:
                    var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            object result = Activator.CreateInstance(t);
            CopyFields(value, result, t, map);
            return result;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is MonoBehaviour dying) OnDestroy(dying);
            if (obj is GameObject go)
            {
                OnDestroy(go);
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            StopRoutines(r => !r.owner.Alive);
        }

        /// <summary>OnDestroy goes to each behaviour that had awoken (its object was once active),
        /// while its object can still be reached.</summary>
        static void OnDestroy(MonoBehaviour b)
        {
            if (b.awoken && !b.destroyed) Send(b, "OnDestroy", null, false);
        }

        static void OnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) OnDestroy(b);
            foreach (Transform child in go.transform.children.ToArray()) OnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- messages and coroutines ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        static bool Runs(MonoBehaviour b) { return b.Alive && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>The components of type T on live, active objects, in creation order.</summary>
        internal static List<T> Live<T>()
        {
            var list = new List<T>();
            foreach (GameObject go in objects)
                if (go.Alive && go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is T t) list.Add(t);
            return list;
        }

        static List<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>(); }

        static void Send(MonoBehaviour b, string message, object argument, bool enabledOnly = true)
        {
            if (enabledOnly && !Runs(b)) return;
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Report(e.InnerException, b); }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours()) Send(b, message, null);
        }

        static void Report(Exception e, Object context = null)
        {
            Errors.Add((context ? context.name + ": " : "") + e);
            Console.Error.WriteLine(Errors[Errors.Count - 1]);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            routines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Report(e); c.done = true; return; }
            c.waitFrame = frameCount;
            // Anything yielded other than WaitForSeconds, another Coroutine included, waits just
            // one frame here, unlike Unity, which waits for a yielded coroutine to finish.
            c.waitUntil = c.routine.Current is WaitForSeconds w ? now + w.seconds : now;
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines) if (match(c)) c.done = true;
        }

        // ---- physics ----

        internal static List<Collider> Colliders() { return Live<Collider>().FindAll(c => c.enabled); }

        static Transform Root(Transform t) { while (t.parent != null) t = t.parent; return t; }

        /// <summary>Sends OnTriggerEnter for each new overlap and OnTriggerExit for each ended one,
        /// between colliders where one is a trigger and one has a Rigidbody, as in Unity.</summary>
        static void Triggers()
        {
            List<Collider> cols = Colliders();
            var min = cols.Select(c => c.Min).ToArray();
            var max = cols.Select(c => c.Max).ToArray();
            var body = cols.Select(c => c.GetComponentInParent<Rigidbody>() != null).ToArray();
            var roots = cols.Select(c => Root(c.transform)).ToArray();
            var current = new HashSet<(int, int)>();
            var events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger || !body[i] && !body[j] || ReferenceEquals(roots[i], roots[j])) continue;
                    if (Physics.ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    // Overlap is tested only between the boxes given by each collider's Min and
                    // Max, and no OnTriggerStay is ever sent, unlike Unity, which tests the
                    // colliders' real shapes and sends OnTriggerStay on each frame of an overlap.
                    bool overlap = min[i].x <= max[j].x && max[i].x >= min[j].x && min[i].y <= max[j].y && max[i].y >= min[j].y
                        && min[i].z <= max[j].z && max[i].z >= min[j].z;
                    if (overlap)
                    {
                        current.Add(key);
                        if (!contacts.Contains(key)) events.Add((a, b, "OnTriggerEnter"));
                    }
                    else if (contacts.Contains(key)) events.Add((a, b, "OnTriggerExit"));
                }
            contacts = current;
            foreach (var (a, b, message) in events)
            {
                // Send skips disabled behaviours, and the messages reach only the two colliders'
                // own objects, unlike Unity, which sends trigger messages to disabled behaviours
                // too and also to the object holding the attached Rigidbody.
                foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour m) Send(m, message, b);
                foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour m) Send(m, message, a);
            }
        }
    }
}
