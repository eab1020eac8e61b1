// Plain stand-in for the Unity engine (not the engine's code), written from the game's callers:
// Time, Input, Application, PlayerPrefs, Debug, audio, sprites, animator (triggers, animation events), camera, canvas group, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Time
{
    internal static double t, unscaled, delta;
    public static float time => (float)t;
    /// <summary>Inside FixedUpdate and trigger messages this is the fixed step.</summary>
    public static float deltaTime => Engine.inFixed ? fixedDeltaTime : (float)delta;
    public static float unscaledTime => (float)unscaled;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
    internal static int frameCount { get; set; }

    internal static void Reset()
    {
        t = unscaled = delta = 0;
        fixedDeltaTime = 0.02f;
        timeScale = 1f;
        frameCount = 0;
    }
}

public enum KeyCode
{
    Return = 13, Escape = 27, Space = 32,
}

/// <summary>Held axes and one-frame key / mouse presses set by the host.</summary>
public static class Input
{
    static readonly Dictionary<string, float> _axes = new();
    static readonly HashSet<KeyCode> _keys = new();
    static readonly HashSet<int> _buttons = new();

    public static Vector3 mousePosition { get; private set; }
    public static float GetAxisRaw(string axisName) => _axes.TryGetValue(axisName, out var v) ? v : 0f;
    public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
    public static bool GetMouseButtonDown(int button) => _buttons.Contains(button);

    /// <summary>Host: holds the axis at this value until changed.</summary>
    public static void SetAxis(string axis, float value) => _axes[axis] = value;
    /// <summary>Host: the mouse position in screen pixels.</summary>
    public static void SetMousePosition(Vector3 screen) => mousePosition = screen;
    /// <summary>Host: the key is down for the next frame only.</summary>
    public static void PressKey(KeyCode key) => _keys.Add(key);
    /// <summary>Host: the button is down for the next frame only.</summary>
    public static void PressMouseButton(int button) => _buttons.Add(button);

    internal static void EndFrame() { _keys.Clear(); _buttons.Clear(); }
    internal static void Reset() { _axes.Clear(); EndFrame(); mousePosition = Vector3.zero; }
}

public static class Application
{
    /// <summary>
    /// The default is a "save" folder under the working directory and the host can reassign it,
    /// while Unity's persistentDataPath is read-only and chosen by the platform.
    /// </summary>
    static string _path = Path.Combine(Directory.GetCurrentDirectory(), "save");
    /// <summary>Settable by the host; the folder is created on read.</summary>
    public static string persistentDataPath
    {
        get { Directory.CreateDirectory(_path); return _path; }
        set => _path = value;
    }
    public static bool QuitRequested { get; internal set; }
    public static void Quit() => QuitRequested = true;
}

/// <summary>Int preferences kept as key=value lines in persistentDataPath/PlayerPrefs.txt.</summary>
public static class PlayerPrefs
{
    static Dictionary<string, string> _cache;
    static string _file;

    static Dictionary<string, string> Data
    {
        get
        {
            var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (_cache != null && _file == file) return _cache;
            _cache = new Dictionary<string, string>();
            _file = file;
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) _cache[line.Substring(0, i)] = line.Substring(i + 1);
                }
            return _cache;
        }
    }

    public static int GetInt(string key, int defaultValue = 0)
        => Data.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
    /// <summary>
    /// Each SetInt rewrites the whole file at once, whereas Unity keeps changes in memory until
    /// Save is called or the application quits.
    /// </summary>
    public static void SetInt(string key, int value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
    public static void Save() { var data = Data; File.WriteAllLines(_file, data.Select(p => p.Key + "=" + p.Value)); }
    internal static void Drop() { _cache = null; _file = null; }
}

/// <summary>Writes to the console: plain for Log, prefixed for warnings, errors and exceptions.</summary>
public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message ?? "Null");
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) => Console.WriteLine("[warning] " + (message ?? "Null"));
    public static void LogError(object message) => Console.WriteLine("[error] " + (message ?? "Null"));
    public static void LogException(Exception exception, Object context) => Console.WriteLine("[exception] " + exception);
}

public class AudioClip : Object { }

public static class AudioListener
{
    public static bool pause { get; set; }
}

/// <summary>No sound: a play writes one console line naming the clip.</summary>
public class AudioSource : Behaviour
{
    [field: SerializeField] public AudioClip clip { get; set; }
    [field: SerializeField] public bool loop { get; set; }
    [field: SerializeField] public float volume { get; set; } = 1f;
    [field: SerializeField] public float pitch { get; set; } = 1f;
    [field: SerializeField] public bool mute { get; set; }
    public bool isPlaying { get; private set; }

    public void Play()
    {
        if (clip == null) return;
        isPlaying = true;
        Console.WriteLine("[audio] " + clip.name);
    }
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip)
    {
        if (clip != null) Console.WriteLine("[audio] " + clip.name);
    }
}

public class Sprite : Object { }
/// <summary>Its clips' animation events, given by the host: a trigger's clip calls the function at the time.</summary>
public class RuntimeAnimatorController : Object
{
    internal readonly Dictionary<int, (float time, string function)> events = new();

    public RuntimeAnimatorController AddEvent(string trigger, float time, string function)
    {
        events[Animator.StringToHash(trigger)] = (time, function);
        return this;
    }
}

public class SpriteRenderer : Component
{
    [field: SerializeField] public Sprite sprite { get; set; }
    [field: SerializeField] public Color color { get; set; } = Color.white;
    [field: SerializeField] public bool flipX { get; set; }
}

/// <summary>Keeps bool parameters and set triggers; plays nothing.</summary>
public class Animator : Behaviour
{
    readonly Dictionary<int, bool> _bools = new();
    readonly HashSet<int> _triggers = new();
    [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }

    public static int StringToHash(string name)
    {
        unchecked
        {
            int h = (int)2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return h;
        }
    }
    public void SetBool(int id, bool value) => _bools[id] = value;

    /// <summary>
    /// Records the trigger and, when the controller holds an event for it, calls that event's
    /// function after its time; no state machine runs, unlike Unity's Animator, where a trigger
    /// drives transitions and is reset once a transition consumes it.
    /// </summary>
    public void SetTrigger(int id)
    {
        _triggers.Add(id);
        if (runtimeAnimatorController != null && runtimeAnimatorController.events.TryGetValue(id, out var e) && GetComponent<MonoBehaviour>() is MonoBehaviour owner)
            owner.StartCoroutine(Fire(e.time, e.function));
    }

    /// <summary>The animation event: the function is sent to the GameObject's behaviours.</summary>
    IEnumerator Fire(float time, string function)
    {
        yield return new WaitForSeconds(time);
        Engine.SendAll(gameObject, function);
    }
}

public static class Screen
{
    /// <summary>
    /// Fixed at 1920 by 1080 here, unlike Unity, where Screen reports the size of the current
    /// window or display.
    /// </summary>
    public static int width => 1920;
    public static int height => 1080;
}

/// <summary>Orthographic view over a 1920 x 1080 screen, centred on the camera's position.</summary>
public class Camera : Behaviour
{
    [field: SerializeField] public float orthographicSize { get; set; } = 5f;
    [field: SerializeField] public bool orthographic { get; set; } = true;

    float UnitsPerPixel => 2f * orthographicSize / Screen.height;

    /// <summary>
    /// Always uses orthographic math, even when orthographic is false, unlike Unity, which projects
    /// through the perspective frustum for a perspective camera.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        var c = transform.position;
        return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
            c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var c = transform.position;
        return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f,
            (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
    }

    /// <summary>The first enabled active camera tagged "MainCamera", else the first enabled active camera.</summary>
    public static Camera main
    {
        get
        {
            var cameras = Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<Camera>().Where(c => c.enabled).ToList();
            // Falls back to any enabled camera when none is tagged MainCamera, while Unity returns
            // null in that case.
            return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
        }
    }
}

public class CanvasGroup : Behaviour
{
    [field: SerializeField] public float alpha { get; set; } = 1f;
    [field: SerializeField] public bool interactable { get; set; } = true;
    [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class)]
public sealed class DefaultExecutionOrder : Attribute
{
    public DefaultExecutionOrder(int order) { this.order = order; }
    public int order { get; }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class TextAreaAttribute : Attribute
{
    public TextAreaAttribute() { }
    public TextAreaAttribute(int minLines, int maxLines) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class MinAttribute : Attribute
{
    public MinAttribute(float min) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName { get; set; }
    public string menuName { get; set; }
}
