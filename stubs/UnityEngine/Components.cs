// Stand-in for the Unity engine: sound, animation, rendering, camera and navigation components.
// No sound is played and nothing is drawn; each keeps its state for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after Play until Pause or Stop, since no clip runs out; in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>The stand-in has no clips, so every state lasts 0 s.</summary>
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        internal string lastTrigger;
        internal bool playback = true;
        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
        public void SetInteger(string name, int value) { integers[name] = value; }
        public void SetTrigger(string name) { lastTrigger = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public void StopPlayback() { playback = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>The screen is the world seen from straight above: screen x is world x, screen y is
    /// world z.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return EngineHost.Live<Camera>().Find(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        /// <summary>
        /// Ignores the camera's own position, rotation and projection, which Unity's result depends
        /// on.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x, position.z, 0); }
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, 1000, position.y), new Vector3(0, -1, 0));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>A prefab that the host registered under path, else the text file
        /// Resources/path.* next to the program.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsInstanceOfType(prefab))
                return prefab;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            string file = System.IO.Path.GetFileName(path);
            if (!System.IO.Directory.Exists(dir)) return null;
            foreach (string f in System.IO.Directory.GetFiles(dir, file + ".*"))
                return new TextAsset { name = file, text = System.IO.File.ReadAllText(f) };
            return null;
        }
    }

    /// <summary>Kept in a plain text file (EngineHost.PlayerPrefsPath), one key=value a line,
    /// written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(EngineHost.PlayerPrefsPath))
                    foreach (string line in System.IO.File.ReadAllLines(EngineHost.PlayerPrefsPath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                return values;
            }
        }
        static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            System.IO.File.WriteAllLines(EngineHost.PlayerPrefsPath, lines);
        }
        internal static void Forget() { values = null; }

        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit()
        {
            // Only broadcasts OnApplicationQuit and raises quitting; unlike a Unity player, the
            // process does not exit.
            EngineHost.Broadcast("OnApplicationQuit");
            quitting?.Invoke();
        }
        internal static void ClearListeners() { quitting = null; }
    }

    public static class Time
    {
        public static float time { get { return (float)EngineHost.now; } }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A, E, Q, R, W, Z, Alpha1, Alpha2, Alpha3, Ampersand, DoubleQuote, Quote, Escape }

    /// <summary>The host sets the devices through EngineHost; a pressed key counts for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static bool fire1;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        /// <summary>
        /// Any name but Fire1 gives false here, whereas Unity throws for a button not set up in its
        /// input settings.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttonName == "Fire1" && fire1; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object in x and z toward the destination at speed, each frame
    /// (EngineHost), stopping at stoppingDistance. No NavMesh: the way is always straight.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool autoBraking = true;
        public bool updateRotation = true;
        internal Vector3? destination;
        public Vector3 velocity { get; internal set; }

        public float remainingDistance
        {
            get
            {
                if (destination == null) return 0;
                Vector3 d = destination.Value - transform.position;
                return new Vector3(d.x, 0, d.z).magnitude;
            }
        }
        /// <summary>
        /// Always accepts the destination and returns true; Unity returns false when the request
        /// fails, as for an agent off the NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void ResetPath() { destination = null; }
        protected override void OnEnabledChanged() { destination = null; velocity = Vector3.zero; }

        internal void Move(float dt)
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || destination == null || dt <= 0) return;
            float left = remainingDistance - stoppingDistance;
            if (left <= 0) return;
            Vector3 d = destination.Value - transform.position;
            Vector3 dir = new Vector3(d.x, 0, d.z) / remainingDistance;
            float step = Math.Min(speed * dt, left);
            transform.position += dir * step;
            velocity = dir * (step / dt);
        }
    }
}
