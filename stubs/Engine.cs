// Plain stand-in for the Unity engine (not the engine's code), written from the game's callers:
// the host-driven frame loop, lifecycle messages, Instantiate/Destroy, coroutines, trigger physics, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

internal sealed class SceneData
{
    public int buildIndex = -1;
    public bool started = true;
    public readonly List<GameObject> roots = new();
}

public static class Engine
{
    internal static SceneData active = new SceneData(), ddol = new SceneData();
    internal static readonly Dictionary<int, Action> builds = new();
    internal static int? pendingLoad;
    internal static bool inFixed;
    static readonly List<Coroutine> running = new();
    static readonly List<MonoBehaviour> startQueue = new();
    static readonly List<Object> toDestroy = new();
    static Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new();
    static double fixedAccumulator;

    internal static SceneData CurrentScene => active;

    /// <summary>Runs one frame of the given length in unscaled seconds.</summary>
    public static void Step(float seconds)
    {
        Time.frameCount++;
        Time.unscaled += seconds;
        // The delta is the full step length times timeScale with no upper limit, so one long Step
        // runs every fixed step it covers, unlike Unity, which clamps deltaTime to
        // Time.maximumDeltaTime.
        Time.delta = seconds * (double)Time.timeScale;
        Time.t += Time.delta;
        RunStarts();
        fixedAccumulator += Time.delta;
        double step = Time.fixedDeltaTime;
        while (step > 0 && fixedAccumulator >= step - 1e-7)
        {
            fixedAccumulator -= step;
            inFixed = true;
            try { Each("FixedUpdate"); Physics(); }
            finally { inFixed = false; }
        }
        RunStarts();
        // Only FixedUpdate and Update are sent each frame; this stub has no LateUpdate pass, while
        // Unity calls LateUpdate after Update and coroutines.
        Each("Update");
        foreach (var co in running.ToList())
            if (!co.done && Ready(co)) Advance(co);
        FlushDestroys();
        Input.EndFrame();
        if (pendingLoad is int index) { pendingLoad = null; LoadNow(index); }
    }

    /// <summary>Drops all static state without sending any message.</summary>
    public static void Reset()
    {
        foreach (var g in AllObjects()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
        active = new SceneData();
        ddol = new SceneData();
        builds.Clear(); running.Clear(); startQueue.Clear(); toDestroy.Clear(); contacts.Clear();
        pendingLoad = null; inFixed = false; fixedAccumulator = 0;
        Time.Reset(); Input.Reset(); Application.QuitRequested = false; AudioListener.pause = false;
        PlayerPrefs.Drop();
    }

    static void Each(string message)
    {
        foreach (var mb in Behaviours().Where(m => m.started).ToList())
            if (!mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
    }

    static IEnumerable<MonoBehaviour> Behaviours()
        => Sorted(AllObjects().SelectMany(g => g.components).OfType<MonoBehaviour>());

    internal static List<GameObject> AllObjects()
    {
        var list = new List<GameObject>();
        foreach (var scene in new[] { ddol, active })
            foreach (var root in scene.roots) AddTree(root, list);
        return list;
    }

    static void AddTree(GameObject g, List<GameObject> list)
    {
        list.Add(g);
        foreach (var c in g.tr.children) AddTree(c.go, list);
    }

    static List<GameObject> Subtree(GameObject g) { var l = new List<GameObject>(); AddTree(g, l); return l; }

    static readonly Dictionary<(Type, string), MethodInfo> messages = new();
    static readonly Dictionary<Type, int> orders = new();

    static int Order(Type t)
    {
        if (!orders.TryGetValue(t, out int o))
            orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
        return o;
    }

    static IEnumerable<MonoBehaviour> Sorted(IEnumerable<MonoBehaviour> list) => list.OrderBy(m => Order(m.GetType()));

    static MethodInfo FindMessage(Type type, string name)
    {
        if (messages.TryGetValue((type, name), out var m)) return m;
        int maxParams = name.StartsWith("OnTrigger") ? 1 : 0;
        for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(x => x.Name == name && !x.IsAbstract && !x.ContainsGenericParameters && x.GetParameters().Length <= maxParams)
                .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
        return messages[(type, name)] = m;
    }

    internal static void Send(MonoBehaviour mb, string name, object arg = null)
    {
        var m = FindMessage(mb.GetType(), name);
        if (m == null) return;
        try
        {
            var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine && mb.go.activeInHierarchy)
                StartCoroutine(mb, routine);
        }
        catch (Exception e) { Debug.LogException(e, mb); }
    }

    /// <summary>Awake then OnEnable, per component in execution order, for the active part of a hierarchy.</summary>
    internal static void Activate(GameObject root) => StartObjects(new[] { root });

    static void StartObjects(IEnumerable<GameObject> roots)
    {
        var list = roots.Where(r => r.sceneData.started).SelectMany(r => r.Tree(false)).SelectMany(g => g.components).OfType<MonoBehaviour>();
        foreach (var mb in Sorted(list).ToList())
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) continue;
            if (!mb.awakened) { mb.awakened = true; Send(mb, "Awake"); }
            Enable(mb);
        }
    }

    static void Enable(MonoBehaviour mb)
    {
        if (mb.enableCalled || mb.destroyed || !mb.isActiveAndEnabled) return;
        mb.enableCalled = true;
        Send(mb, "OnEnable");
        if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
    }

    static void Disable(MonoBehaviour mb)
    {
        if (!mb.enableCalled) return;
        mb.enableCalled = false;
        Send(mb, "OnDisable");
    }

    internal static void Deactivate(GameObject root)
    {
        var objects = Subtree(root);
        DropContacts(objects);
        foreach (var mb in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
        {
            Disable(mb);
            StopCoroutines(c => c.owner == mb);
        }
    }

    internal static void EnabledChanged(Behaviour b)
    {
        if (b is Collider2D col && !b.enabled) DropContacts(col);
        if (!(b is MonoBehaviour mb) || !mb.awakened) return;
        if (mb.enabled) Enable(mb); else Disable(mb);
    }

    static void RunStarts()
    {
        while (startQueue.Count > 0)
        {
            var batch = Sorted(startQueue).ToList();
            startQueue.Clear();
            foreach (var mb in batch)
            {
                mb.startQueued = false;
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }
    }

    internal static Component AddComponent(GameObject go, Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) throw new ArgumentException("A GameObject has exactly one Transform.");
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = go;
        go.components.Add(c);
        if (c is MonoBehaviour mb && go.sceneData.started && go.activeInHierarchy)
        {
            mb.awakened = true;
            Send(mb, "Awake");
            Enable(mb);
        }
        return c;
    }

    internal static void AddRoot(GameObject go, SceneData scene)
    {
        scene.roots.Add(go);
        SetScene(go, scene);
    }

    static void SetScene(GameObject go, SceneData scene) { foreach (var g in Subtree(go)) g.sceneData = scene; }

    static void Detach(GameObject go)
    {
        var t = go.tr;
        if (t.parentT is null) go.sceneData.roots.Remove(go); else t.parentT.children.Remove(t);
        t.parentT = null;
    }

    internal static void Reparent(Transform t, Transform parent)
    {
        if (t.parentT == (object)parent) return;
        var go = t.go;
        bool was = go.activeInHierarchy;
        var world = t.position;
        Detach(go);
        if (parent is null) AddRoot(go, go.sceneData);
        else { t.parentT = parent; parent.children.Add(t); SetScene(go, parent.go.sceneData); }
        // Only the world position is kept across the reparent and localScale is left as it was,
        // whereas Unity's parent setter keeps world position, rotation and scale.
        t.position = world;
        bool now = go.activeInHierarchy;
        if (now && !was) Activate(go);
        else if (was && !now) Deactivate(go);
    }

    internal static void DontDestroyOnLoad(Object target)
    {
        var go = target as GameObject ?? (target as Component)?.go;
        if (go is null) return;
        while (go.tr.parentT is not null) go = go.tr.parentT.go;
        if (go.sceneData == ddol) return;
        Detach(go);
        AddRoot(go, ddol);
        if (go.activeInHierarchy) Activate(go);
    }

    internal static void Destroy(Object obj)
    {
        if (obj is null || obj.destroyed || toDestroy.Contains(obj)) return;
        if (obj is GameObject || obj is Component) toDestroy.Add(obj);
        else obj.destroyed = true;
    }

    static void FlushDestroys()
    {
        while (toDestroy.Count > 0)
        {
            var obj = toDestroy[0];
            toDestroy.RemoveAt(0);
            if (obj.destroyed) continue;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses Destroy on
            // a Transform with an error and destroys nothing.
            if (obj is GameObject g) DestroyNow(new List<GameObject> { g });
            else if (obj is Transform t) DestroyNow(new List<GameObject> { t.go });
            else if (obj is Component c) DestroyComponent(c);
        }
    }

    /// <summary>OnDisable for all, then OnDestroy for all, then they count as destroyed (== null).</summary>
    static void DestroyNow(List<GameObject> roots)
    {
        roots = roots.Where(r => !r.destroyed).ToList();
        var objects = roots.SelectMany(Subtree).ToList();
        DropContacts(objects);
        var mbs = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        foreach (var mb in mbs) { Disable(mb); StopCoroutines(c => c.owner == mb); }
        foreach (var mb in mbs) if (mb.awakened && !mb.destroyed) Send(mb, "OnDestroy");
        foreach (var r in roots) if (!r.destroyed) Detach(r);
        foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
    }

    static void DestroyComponent(Component c)
    {
        if (c is Collider2D col) DropContacts(col);
        if (c is MonoBehaviour mb)
        {
            Disable(mb);
            StopCoroutines(x => x.owner == mb);
            if (mb.awakened) Send(mb, "OnDestroy");
        }
        c.go.components.Remove(c);
        c.destroyed = true;
    }

    static void LoadNow(int index)
    {
        DestroyNow(active.roots.ToList());
        FlushDestroys();
        active = new SceneData { buildIndex = index, started = false };
        try { builds[index](); }
        finally { active.started = true; }
        StartObjects(active.roots.ToList());
    }

    internal static Object Clone(Object original, Transform parent, Vector3 position)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        if (original is ScriptableObject so)
        {
            var copy = (ScriptableObject)Create(so.GetType());
            CopyFields(so, copy, map, 0);
            copy.name = so.name + "(Clone)";
            return copy;
        }
        var source = original as GameObject ?? ((Component)original).go;
        var root = CloneTree(source, map);
        foreach (var pair in map)
            if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
        root.name = source.name + "(Clone)";
        if (parent is null) AddRoot(root, CurrentScene);
        else { root.tr.parentT = parent; parent.children.Add(root.tr); SetScene(root, parent.go.sceneData); }
        root.tr.position = position;
        if (root.activeInHierarchy) Activate(root);
        return original is GameObject ? root : map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var g = new GameObject(src.tr is RectTransform) { objName = src.name, tag = src.tag, active = src.active };
        map[src] = g;
        map[src.tr] = g.tr;
        g.tr.localPosition = src.tr.localPosition;
        g.tr.localScale = src.tr.localScale;
        foreach (var c in src.components)
        {
            if (c is Transform) continue;
            var n = (Component)Create(c.GetType());
            n.go = g;
            if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
            g.components.Add(n);
            map[c] = n;
        }
        foreach (var child in src.tr.children)
        {
            var cg = CloneTree(child.go, map);
            cg.tr.parentT = g.tr;
            g.tr.children.Add(cg.tr);
        }
        return g;
    }

    static object Create(Type t)
    {
        try { return Activator.CreateInstance(t, true); }
        catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
    }

#pragma warning disable SYSLIB0050 // the [Serializable] / [NonSerialized] flags are read, not used to serialize
    static readonly Dictionary<Type, FieldInfo[]> serializedFields = new();

    static FieldInfo[] SerializedFields(Type type)
    {
        if (serializedFields.TryGetValue(type, out var cached)) return cached;
        var list = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
             && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, true))
                    list.Add(f);
        return serializedFields[type] = list.ToArray();
    }

    static bool CanSerialize(Type t, bool top)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (t.IsArray) return top && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), false);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return top && CanSerialize(t.GetGenericArguments()[0], false);
        if (t.IsValueType && t.Namespace == "UnityEngine") return true;
        return !t.IsAbstract && !t.ContainsGenericParameters && !typeof(Delegate).IsAssignableFrom(t)
               && (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
    }

#pragma warning restore SYSLIB0050

    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
    }

    static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
    {
        switch (value)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
            case string _: return value;
            case Array a:
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
            {
                var r = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in l) r.Add(CopyValue(e, map, depth));
                return r;
            }
        }
        var t = value.GetType();
        if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Namespace == "UnityEngine")) return value;
        // Past eight levels of nested plain classes a copy becomes null (structs are kept as they
        // are), while Unity's serializer stops at a depth of ten.
        if (depth >= 8) return t.IsValueType ? value : null;
        var copy = t.IsValueType ? value : Create(t);
        CopyFields(value, copy, map, depth + 1);
        return copy;
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
        if (!owner.go.activeInHierarchy)
        {
            Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = owner };
        co.stack.Push(routine);
        running.Add(co);
        Advance(co);
        return co;
    }

    internal static void StopCoroutine(Coroutine co)
    {
        if (co == null) return;
        co.done = true;
        running.Remove(co);
    }

    internal static void StopCoroutines(Func<Coroutine, bool> which)
    {
        foreach (var co in running.Where(which).ToList()) StopCoroutine(co);
    }

    static bool Ready(Coroutine co)
    {
        if (co.wait is Coroutine other) return other.done;
        if (Time.frameCount <= co.waitFrame) return false;
        return !(co.wait is WaitForSeconds) || Time.t + 1e-5 >= co.waitUntil;
    }

    static void Advance(Coroutine co)
    {
        try
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    if (co.done) return;
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    StopCoroutine(co);
                    foreach (var waiter in running.Where(w => w.wait == co).ToList()) Advance(waiter);
                    return;
                }
                if (co.done) return;
                var yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (yielded is Coroutine other && other.done) continue;
                co.wait = yielded;
                co.waitFrame = Time.frameCount;
                if (yielded is WaitForSeconds w) co.waitUntil = Time.t + w.seconds;
                return;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e, co.owner);
            StopCoroutine(co);
        }
    }

    static bool Valid(Collider2D c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

    /// <summary>
    /// Contacts removed here raise no OnTriggerExit2D, unlike Unity's Physics2D, which by default
    /// sends the exit message when a collider is disabled or destroyed.
    /// </summary>
    static void DropContacts(Collider2D col)
    {
        foreach (var key in contacts.Where(p => p.Value.a == (object)col || p.Value.b == (object)col).Select(p => p.Key).ToList())
            contacts.Remove(key);
    }

    static void DropContacts(List<GameObject> objects)
    {
        var set = new HashSet<GameObject>(objects);
        foreach (var key in contacts.Where(p => set.Contains(p.Value.a.go) || set.Contains(p.Value.b.go)).Select(p => p.Key).ToList())
            contacts.Remove(key);
    }

    static void Physics()
    {
        var colliders = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
            .OfType<Collider2D>().Where(c => c.enabled).ToList();
        var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
        for (int i = 0; i < colliders.Count; i++)
        for (int j = i + 1; j < colliders.Count; j++)
        {
            var a = colliders[i];
            var b = colliders[j];
            // A trigger pair needs no Rigidbody2D in this stub, though Unity reports trigger
            // messages only when one of the two has one, and overlapping non-trigger pairs raise
            // no collision messages here at all.
            if (a.go == (object)b.go || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
            now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = (a, b);
        }
        var events = new List<(string, Collider2D, Collider2D)>();
        foreach (var pair in contacts)
            if (!now.ContainsKey(pair.Key)) events.Add(("OnTriggerExit2D", pair.Value.a, pair.Value.b));
        foreach (var pair in now)
            events.Add((contacts.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Value.a, pair.Value.b));
        contacts = now;
        foreach (var (message, a, b) in events)
        {
            if (!Valid(a) || !Valid(b)) continue;
            SendAll(a.go, message, b);
            if (Valid(a) && Valid(b)) SendAll(b.go, message, a);
        }
    }

    internal static void SendAll(GameObject go, string message, Collider2D other = null)
    {
        foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            if (!mb.destroyed && mb.awakened) Send(mb, message, other);
    }

    /// <summary>
    /// Boxes are tested as axis-aligned whatever the transform's rotation, where Unity's boxes turn
    /// with their transform, and any pair with a collider that is neither a circle nor a box never
    /// overlaps.
    /// </summary>
    static bool Overlap(Collider2D a, Collider2D b)
    {
        if (a is BoxCollider2D && b is CircleCollider2D) (a, b) = (b, a);
        Vector2 ca = a.WorldCenter, cb = b.WorldCenter;
        if (a is CircleCollider2D circle)
        {
            float ra = circle.WorldRadius;
            if (b is CircleCollider2D c2) return (ca - cb).sqrMagnitude < (ra + c2.WorldRadius) * (ra + c2.WorldRadius);
            if (!(b is BoxCollider2D box)) return false;
            var h = box.WorldHalfSize;
            var p = new Vector2(Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x), Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y));
            return (p - ca).sqrMagnitude < ra * ra;
        }
        if (a is BoxCollider2D b1 && b is BoxCollider2D b2)
        {
            Vector2 h1 = b1.WorldHalfSize, h2 = b2.WorldHalfSize;
            return Math.Abs(ca.x - cb.x) < h1.x + h2.x && Math.Abs(ca.y - cb.y) < h1.y + h2.y;
        }
        return false;
    }
}

public class Collider2D : Behaviour
{
    [field: SerializeField] public bool isTrigger { get; set; }
    [field: SerializeField] public Vector2 offset { get; set; }
    internal Vector2 WorldCenter
    {
        get { var s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
    }
}

public class CircleCollider2D : Collider2D
{
    [field: SerializeField] public float radius { get; set; } = 0.5f;
    internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
}

public class BoxCollider2D : Collider2D
{
    [field: SerializeField] public Vector2 size { get; set; } = new Vector2(1, 1);
    internal Vector2 WorldHalfSize { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
}
