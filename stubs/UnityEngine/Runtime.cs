// Stand-in for the Unity engine: time, input, application, screen, resources, prefs, and the host API
// through which examples/Play and the tests build scenes, run frames and act as the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    /// <summary>
    /// Cast to int these give 0 to 3, unlike Unity, where Escape, Return and Space are 27, 13 and
    /// 32.
    /// </summary>
    public enum KeyCode { None, Escape, Return, Space }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, up;
        internal static Action pending;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 is ever reported as released here, unlike Unity, which reports the other
        /// mouse buttons too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        internal static void BeginFrame()
        {
            (keysDown, nextDown) = (nextDown, keysDown);
            (keysUp, nextUp) = (nextUp, keysUp);
            var p = pending;
            pending = null;
            p?.Invoke();
            if (held) Host.HoldFrame();
        }

        internal static void EndFrame()
        {
            up = false;
            keysDown.Clear();
            keysUp.Clear();
        }
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; }
        public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }

        public static void LoadLevel(string name) { LoadLevelAsync(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.pendingLevel = name;
            return Engine.pendingOp = new AsyncOperation();
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            // Nothing closes here: quitting only sets the flag that keeps Host.RunFrames from
            // running more frames, unlike Unity, which ends the player.
            Host.QuitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static bool supportsShadows { get { return true; } }
        public static string deviceModel { get { return "Host"; } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// The bytes are the text encoded again as UTF-8, unlike Unity, which gives the file's raw
        /// bytes, so a binary file read through Resources.Load does not come back intact.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Engine.prefabs.TryGetValue(path, out var prefab)) return prefab;
            if (Host.ResourcesFolder == null) return null;
            var dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any file that matches the name is loaded as a TextAsset, whatever its extension,
            // unlike Unity, which loads the kind of asset the file holds.
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string file;

        static JsonElement Of<T>(T value) { return JsonSerializer.SerializeToElement(value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = Of(value); }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void SetString(string key, string value) { values[key] = Of(value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        /// <summary>
        /// Nothing is written unless Host.Reset was given a prefs file, unlike Unity, which stores
        /// prefs on the device.
        /// </summary>
        public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }

        internal static void Open(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }
    }

    /// <summary>The host's side of the engine: what Unity itself would do around the game's scripts.</summary>
    public static class Host
    {
        public static int FrameRate { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60; } }
        public static string ResourcesFolder;
        public static bool QuitRequested;
        /// <summary>Frames keep pace with the clock when set (the program); tests run them at once.</summary>
        public static bool RealTime;
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> Calls = new List<string>();
        static System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static double nextFrameAt;
        static GameObject pressed;

        /// <summary>Clears every object, scene, prefab, timer and input: a fresh start of the engine.</summary>
        public static void Reset(string prefsFile = null)
        {
            Engine.Reset();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            Input.pending = null;
            Input.EndFrame();
            Network.Disconnect();
            TouchScreenKeyboard.current = null;
            Errors.Clear();
            Calls.Clear();
            QuitRequested = false;
            pressed = null;
            PlayerPrefs.Open(prefsFile);
        }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        public static GameObject RegisterPrefab(string name, Action<GameObject> build)
        {
            Engine.buildingAsset = true;
            try
            {
                var g = new GameObject(name);
                build(g);
                return Engine.prefabs[name] = g;
            }
            finally { Engine.buildingAsset = false; }
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Loads the first scene, as the engine does on start.</summary>
        public static void Start(string scene)
        {
            Application.LoadLevel(scene);
            Engine.EndOfFrame();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                if (RealTime)
                {
                    double wait = nextFrameAt - clock.Elapsed.TotalSeconds;
                    if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
                    nextFrameAt = Math.Max(nextFrameAt, clock.Elapsed.TotalSeconds) + 1.0 / FrameRate;
                }
                Engine.Frame();
            }
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * FrameRate)); }

        /// <summary>The active object of that name, if any.</summary>
        public static GameObject Find(string name) { return GameObject.Find(name); }

        public static IEnumerable<GameObject> ActiveObjects() { return Engine.Objects().Where(g => g.activeInHierarchy); }

        /// <summary>Points at the object as the camera that sees it shows it; returns what the pointer is over.</summary>
        static GameObject PointAt(GameObject target)
        {
            var cams = Engine.Find(typeof(Camera)).Cast<Camera>().OrderByDescending(c => c.depth).ToList();
            var cam = cams.FirstOrDefault(c =>
            {
                var v = c.WorldToViewportPoint(target.transform.position);
                return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z > 0;
            }) ?? cams.FirstOrDefault();
            if (cam == null) return target;
            Input.mousePosition = cam.WorldToScreenPoint(target.transform.position);
            return UnderPointer();
        }

        static GameObject UnderPointer()
        {
            foreach (var cam in Engine.Find(typeof(Camera)).Cast<Camera>().OrderByDescending(c => c.depth))
            {
                var hit = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition)).OrderBy(h => h.distance).FirstOrDefault();
                if (hit.collider != null) return hit.collider.gameObject;
            }
            return null;
        }

        /// <summary>Presses the pointer on the object; returns what received it.</summary>
        public static GameObject Press(GameObject target)
        {
            pressed = PointAt(target);
            Input.pending = () =>
            {
                Input.held = true;
                if (pressed != null) Engine.SendMessage(pressed, "OnMouseDown", null, false, false);
            };
            RunFrames(1);
            return pressed;
        }

        /// <summary>Moves the held pointer by dx pixels over a few frames.</summary>
        public static void Drag(float dx, int frames = 6)
        {
            for (int i = 0; i < frames; i++)
            {
                Input.pending = () => Input.mousePosition.x += dx / frames;
                RunFrames(1);
            }
        }

        /// <summary>While the pointer is held, the pressed object gets OnMouseDrag every frame.</summary>
        internal static void HoldFrame()
        {
            if (pressed != null) Engine.SendMessage(pressed, "OnMouseDrag", null, false, false);
        }

        public static void Release()
        {
            var target = pressed;
            pressed = null;
            Input.pending = () =>
            {
                Input.held = false;
                Input.up = true;
                if (target == null) return;
                Engine.SendMessage(target, "OnMouseUp", null, false, false);
                if (UnderPointer() == target) Engine.SendMessage(target, "OnMouseUpAsButton", null, false, false);
            };
            RunFrames(1);
        }

        public static GameObject Click(GameObject target)
        {
            var received = Press(target);
            Release();
            return received;
        }

        public static void Key(KeyCode key)
        {
            Input.nextDown.Add(key);
            RunFrames(1);
            Input.nextUp.Add(key);
            RunFrames(1);
        }

        /// <summary>Types on the open on-screen keyboard and finishes it.</summary>
        public static bool Type(string text)
        {
            var kb = TouchScreenKeyboard.current;
            if (kb == null || kb.done) return false;
            kb.text = text;
            kb.done = true;
            kb.active = false;
            RunFrames(2);
            return true;
        }

        /// <summary>Two bodies touch: each gets OnCollisionEnter, or OnTriggerEnter where the other is a trigger.</summary>
        public static void Contact(Collider a, Collider b)
        {
            Tell(a, b);
            Tell(b, a);
            RunFrames(1);
        }

        static void Tell(Collider self, Collider other)
        {
            var receivers = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
            // These messages go out whether or not either collider has a rigidbody, unlike Unity,
            // which sends collision and trigger events only when at least one side has one.
            foreach (var g in receivers)
                if (self.isTrigger || other.isTrigger) Engine.SendMessage(g, "OnTriggerEnter", other, true, false);
                else Engine.SendMessage(g, "OnCollisionEnter", new Collision(other), true, false);
        }

        /// <summary>A player on the LAN connects to the table this device hosts.</summary>
        public static bool ConnectPlayer(string ip = "127.0.0.2")
        {
            if (Network.peerType != NetworkPeerType.Server) return false;
            var player = new NetworkPlayer(ip, 6023);
            Network.players.Add(player);
            Engine.Broadcast("OnPlayerConnected", player, true);
            RunFrames(1);
            return true;
        }

        internal static void Record(string call)
        {
            Calls.Add(call);
            Output(call);
        }
    }
}
