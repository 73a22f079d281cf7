// Stand-in for the Unity engine: the frame loop, scene loading, coroutines, invokes and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1; Unity reports intermediate values while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    internal static class Engine
    {
        internal static int frame;
        internal static bool buildingAsset;
        static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<Object> toDestroy = new List<Object>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingOp;
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static void Reset()
        {
            foreach (var g in objects.ToList()) g.destroyed = true;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            scenes.Clear(); prefabs.Clear();
            pendingLevel = null; pendingOp = null; frame = 0;
        }

        internal static void Register(GameObject g) { if (!g.asset) objects.Add(g); }
        internal static List<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (var g in Objects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToList())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().ToList();
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (hasArg ? 1 : 0));
                if (found != null) break;
            }
            return methods[key] = found;
        }

        internal static object Invoke(Component target, string name, object arg, bool hasArg)
        {
            var m = FindMethod(target.GetType(), name, hasArg);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, hasArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static bool Call(Component target, string name, object arg = null, bool hasArg = false)
        {
            if (FindMethod(target.GetType(), name, hasArg) == null) return false;
            if (Invoke(target, name, arg, hasArg) is IEnumerator e && target is MonoBehaviour mb)
                StartCoroutine(mb, e, null);
            return true;
        }

        internal static void SendMessage(GameObject g, string name, object arg, bool hasArg, bool requireReceiver = true)
        {
            bool received = false;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                received |= Call(mb, name, arg, hasArg);
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(string name, object arg = null, bool hasArg = false)
        {
            foreach (var mb in Behaviours())
                if (mb.isActiveAndEnabled) Call(mb, name, arg, hasArg);
        }

        // ---- activation and destruction ----
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledFrame = frame;
                Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.activeInHierarchy != was) Propagate(g, !was);
        }

        static void Propagate(GameObject g, bool active)
        {
            foreach (var c in g.components.ToList())
            {
                if (active) Wake(c);
                else if (c is Behaviour b && b.awoken && !b.destroyed)
                {
                    if (b.enabled) Call(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.self && child.gameObject.activeInHierarchy == active) Propagate(child.gameObject, active);
        }

        internal static void Destroy(Object o) { if (!(o is null)) toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                bool was = g.activeInHierarchy;
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) Dispose(c, was);
                g.destroyed = true;
                if (!(g.transform.parentT is null)) g.transform.parentT.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                Dispose(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Dispose(Component c, bool wasActive)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (wasActive && b.enabled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void Keep(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g is null) return;
            if (!(g.transform.parentT is null)) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
            else g.kept = true;
        }

        // ---- instantiation: a deep copy whose inner references point into the copy ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList()) Remap(c, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy) Propagate(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, self = source.self };
            map[source] = g;
            foreach (var comp in source.components)
            {
                var c = (Component)comp.CloneShallow();
                c.gameObject = g;
                c.destroyed = false;
                if (c is Behaviour b) { b.awoken = false; b.started = false; }
                if (c is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentT = parent;
                    if (!(parent is null)) parent.children.Add(t);
                    g.SetTransform(t);
                }
                g.components.Add(c);
                map[comp] = c;
            }
            Register(g);
            foreach (var child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    // Only plain fields and arrays are remapped here, not lists; Unity also points
                    // serialized List fields at the copy's objects.
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.frame = frame;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            object current = co.routine.Current;
            if (current is WaitForSeconds w) co.until = Time.time + w.seconds;
            if (current is IEnumerator nested) current = StartCoroutine(co.owner, nested, null);
            co.wait = current;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.wait is Coroutine other) return other.done;
            if (co.wait is AsyncOperation op) return op.isDone;
            if (co.wait is WaitForSeconds) return Time.time >= co.until && frame > co.frame;
            return frame > co.frame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                if (!co.done && Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == owner && (name == null || co.methodName == name)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            invokes.RemoveAll(i => i.owner.destroyed);
            foreach (var i in invokes.ToList())
            {
                if (Time.time < i.due || !invokes.Contains(i)) continue;
                if (i.rate < 0) invokes.Remove(i);
                else i.due += Math.Max(i.rate, 0.0001f);
                Call(i.owner, i.method);
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            frame++;
            // Each frame lasts exactly one Host.FrameRate step, so deltaTime and
            // realtimeSinceStartup advance by fixed amounts, unlike Unity, which measures real
            // elapsed time.
            float dt = 1f / Host.FrameRate;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;
            Time.frameCount = frame;

            Input.BeginFrame();
            // Physics advances once per frame by the frame's deltaTime and FixedUpdate isn't sent
            // in this loop; Unity steps physics by fixedDeltaTime, as many times as the elapsed
            // time needs, and sends FixedUpdate each step.
            Rigidbody.Step(Time.deltaTime);
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled && b.enabledFrame < frame) Call(b, "Update");
            // No LateUpdate is sent in this loop, unlike Unity, which sends it to active
            // behaviours after Update.
            RunInvokes();
            RunCoroutines(false);
            RunCoroutines(true);
            Input.EndFrame();
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            var list = toDestroy.ToList();
            toDestroy.Clear();
            foreach (var o in list) DestroyNow(o);
            if (pendingLevel == null) return;
            string level = pendingLevel;
            var op = pendingOp;
            pendingLevel = null;
            foreach (var g in Objects().Where(g => g.transform.parentT is null && !g.kept)) DestroyNow(g);
            Application.loadedLevelName = level;
            if (scenes.TryGetValue(level, out var build)) build();
            else Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
            op.isDone = true;
        }
    }
}
