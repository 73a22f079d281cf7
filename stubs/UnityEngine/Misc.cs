// Stand-in for the Unity engine: rendering and sound (state only), logging, attributes, legacy
// networking without transport, the Android bridge and the on-screen keyboard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// Both accessors share one field, so reading material gives the shared instance itself;
        /// Unity's getter hands back a copy owned by this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Every name yields a new Shader here, never null, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void WarmupAllShaders() { }
    }
    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
    }
    public class TextMesh : Component
    {
        public string text = "";
    }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed;
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Output(message?.ToString()); }
        public static void LogWarning(object message) { Host.Output("Warning: " + message); }
        public static void LogError(object message)
        {
            Host.Errors.Add(message?.ToString());
            Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e) { LogError(e.ToString()); }
        /// <summary>Pauses the editor; there is none here.</summary>
        public static void Break() { }
    }

    /// <summary>Gizmos draw in the editor's scene view only; there is none here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Ray r) { }
    }

    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

    // ---- legacy networking: no transport ----
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

    public struct NetworkPlayer
    {
        public string ipAddress { get; private set; }
        public int port { get; private set; }
        public NetworkPlayer(string ip, int port) { ipAddress = ip; this.port = port; }
    }

    public class HostData
    {
        public bool useNat;
        public string gameType, gameName, comment;
        public int connectedPlayers, playerLimit, port;
        public string[] ip;
    }

    public static class Network
    {
        internal static List<NetworkPlayer> players = new List<NetworkPlayer>();
        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }
        public static NetworkPlayer[] connections { get { return players.ToArray(); } }

        public static void InitializeServer(int connections, int listenPort)
        {
            peerType = NetworkPeerType.Server;
            player = new NetworkPlayer("127.0.0.1", listenPort);
            Engine.Broadcast("OnServerInitialized");
        }

        public static void Connect(string ip, int port)
        {
            peerType = NetworkPeerType.Client;
            player = new NetworkPlayer("127.0.0.1", 0);
            players.Add(new NetworkPlayer(ip, port));
            // The connection and its callback happen at once here, with no transport; Unity's
            // legacy Connect only starts connecting and sends OnConnectedToServer later.
            Engine.Broadcast("OnConnectedToServer");
        }

        public static void Disconnect()
        {
            peerType = NetworkPeerType.Disconnected;
            players.Clear();
        }
    }

    public class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Host.Record("RPC " + name + "(" + string.Join(", ", args) + ") to " + mode);
        }
    }

    // ---- the Android bridge: calls reach the host's record ----
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args)
        {
            Host.Record(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a)) + ")");
        }
        public T GetStatic<T>(string fieldName)
        {
            // No Java field is read: it returns a new object named after the field, and the cast
            // throws for any T that an AndroidJavaObject cannot be cast to, unlike Unity, which
            // reads the static field's value.
            return (T)(object)new AndroidJavaObject(fieldName);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // ---- the on-screen keyboard: the host types into it ----
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard current;
        public static bool visible { get { return current != null && current.active; } }
        public string text;
        public bool active, done;
        public TouchScreenKeyboardType type;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            return current = new TouchScreenKeyboard { text = text, type = keyboardType, active = true };
        }
    }
}


namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly System.Collections.Generic.List<System.Action> listeners = new System.Collections.Generic.List<System.Action>();
        public void AddListener(System.Action call) { listeners.Add(call); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Unity's UI button: a tap on it calls what its onClick holds.</summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        void OnMouseUpAsButton() { onClick.Invoke(); }
    }
}
