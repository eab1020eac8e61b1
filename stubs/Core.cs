// Plain stand-in for the Unity engine (not the engine's code), written from the game's callers:
// Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, ScriptableObject, coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int _nextId;
    internal readonly int id = ++_nextId;
    internal bool destroyed;
    internal string objName = "";

    Object NameOwner => this is Component c && c.go is not null ? c.go : this;
    public string name { get => NameOwner.objName; set => NameOwner.objName = value; }
    public override string ToString() => $"{name} ({GetType().FullName})";

    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
    public override int GetHashCode() => id;

    /// <summary>
    /// Unlike Unity, which applies the rotation argument to the copy, this stub ignores it and uses
    /// only the position.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        => (T)Engine.Clone(original, null, position);
    /// <summary>
    /// Rotation is ignored here as well, unlike in Unity.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        => (T)Engine.Clone(original, parent, position);

    public static void Destroy(Object obj) => Engine.Destroy(obj);
    public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        => Engine.AllObjects().Where(g => includeInactive || g.activeInHierarchy)
            .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
    public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal Transform tr;
    internal bool active = true;
    internal SceneData sceneData;

    internal GameObject(bool rect) { tr = rect ? new RectTransform() : new Transform(); tr.go = this; components.Add(tr); }
    public GameObject(string name, params Type[] components) : this(components != null && components.Contains(typeof(RectTransform)))
    {
        this.name = name;
        Engine.AddRoot(this, Engine.CurrentScene);
        foreach (var t in components ?? Type.EmptyTypes)
            if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }

    public GameObject gameObject => this;
    public Transform transform => tr;
    public string tag { get; set; } = "Untagged";
    public bool CompareTag(string tag) => this.tag == tag;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (tr.parentT is null || tr.parentT.go.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        if (was == activeInHierarchy) return;
        if (value) Engine.Activate(this); else Engine.Deactivate(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) => Engine.AddComponent(this, type);

    public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (var t = tr; t is not null; t = t.parentT)
            if (includeInactive || t.go.activeInHierarchy)
                foreach (var c in t.go.components) if (c is T found) return found;
        return default;
    }

    internal List<GameObject> Tree(bool includeInactive)
    {
        var list = new List<GameObject>();
        void Walk(GameObject g)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.Add(g);
            foreach (var c in g.tr.children) Walk(c.go);
        }
        Walk(this);
        return list;
    }
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.tr;
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string tag) => go.CompareTag(tag);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
}

public class Behaviour : Component
{
    internal bool isEnabled = true;
    public bool enabled
    {
        get => isEnabled;
        set { if (isEnabled == value) return; isEnabled = value; Engine.EnabledChanged(this); }
    }
    public bool isActiveAndEnabled => isEnabled && go is not null && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awakened, enableCalled, started, startQueued;
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);
}

public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    /// <summary>
    /// In this stub the world position is the parent's position plus localPosition, without the
    /// parent's rotation or scale. In Unity a rotated or scaled parent changes the result.
    /// </summary>
    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT is null ? value : value - parentT.position;
    }
    public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
    public void SetParent(Transform parent) => Engine.Reparent(this, parent);
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    IList Siblings => parentT is null ? (IList)go.sceneData.roots : parentT.children;
    object Self => parentT is null ? go : (object)this;
    public int GetSiblingIndex() => Siblings.IndexOf(Self);
    public void SetSiblingIndex(int index)
    {
        var list = Siblings;
        list.Remove(Self);
        list.Insert(Math.Max(0, Math.Min(index, list.Count)), Self);
    }
}

public class RectTransform : Transform { }

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new();
    internal object wait;
    internal int waitFrame;
    internal double waitUntil;
    internal bool done;
}

public sealed class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

/// <summary>An IEnumerator whose MoveNext returns keepWaiting; a coroutine yielding it resumes once that is false.</summary>
public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public virtual void Reset() { }
}

public class WaitForSecondsRealtime : CustomYieldInstruction
{
    double _until = -1;
    public float waitTime { get; set; }
    public WaitForSecondsRealtime(float time) { waitTime = time; }
    public override bool keepWaiting
    {
        get
        {
            if (_until < 0) _until = Time.unscaled + waitTime;
            if (Time.unscaled + 1e-5 < _until) return true;
            _until = -1;
            return false;
        }
    }
}
