// Stand-in for the parts of Unity that the game's scripts call, as Unity cannot run here; Engine.Step plays a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;
using Rotation = System.Numerics.Quaternion;

namespace UnityEngine;

public class GameObject
{
    public static List<GameObject> scene = new();
    public string name;
    public string tag = "";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name, GameObject parent = null)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        transform.parent = parent?.transform;
        scene.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Call(component, "Awake");
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A name that no component defines is skipped silently, unlike Unity, whose SendMessage logs
    /// an error by default when no receiver is found.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.ToList().ForEach(c => Call(c, methodName, value));

    internal static void Call(object target, string methodName, object value = null)
    {
        var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    internal List<(float due, string methodName)> invokes = new();
    internal List<IEnumerator> coroutines = new();

    public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

    /// <summary>
    /// Yielded values are ignored, so every yield resumes one Step later, unlike Unity, which
    /// honours WaitForSeconds.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add(routine);
        }
    }

    /// <summary>
    /// Removal is immediate and leaves children in the scene, unlike Unity, which destroys at the
    /// end of the frame along with the children.
    /// </summary>
    public static void Destroy(GameObject obj) => GameObject.scene.Remove(obj);
}

public class Transform : Component
{
    public Transform parent;
    public Rotation rotation = Rotation.Identity;
    Vector3 localPosition;

    public Vector3 position
    {
        get => (parent?.position ?? Vector3.Zero) + localPosition;
        set => localPosition = value - (parent?.position ?? Vector3.Zero);
    }

    public Vector3 forward => Vector3.Transform(Vector3.UnitZ, rotation);

    public Transform GetChild(int index) => GameObject.scene.Where(o => o.transform.parent == this).ElementAt(index).transform;
}

public static class Quaternion
{
    // Unity's forward is +Z, where System.Numerics' world matrix looks down -Z.
    public static Rotation LookRotation(Vector3 forward) => Rotation.CreateFromRotationMatrix(Matrix4x4.CreateWorld(Vector3.Zero, -forward, Vector3.UnitY));

    public static Rotation Slerp(Rotation a, Rotation b, float t) => Rotation.Slerp(a, b, t);
}

public class Collider : Component
{
    public float radius;
}

public class Animator : Component
{
    /// <summary>
    /// Empty here, unlike Unity, which sets the named trigger parameter.
    /// </summary>
    public void SetTrigger(string name)
    {
    }
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.scene.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
        .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c?.enabled == true);
}

public class AudioSource : Component
{
    float end = -1;
    public bool isPlaying => Time.time < end;

    public void Play()
    {
        end = Time.time + 1;
        Console.WriteLine("Sound: " + gameObject.name + " plays");
    }
}

public static class AudioListener
{
    public static bool pause;
}

public static class Screen
{
    public static int sleepTimeout;
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> saved = new();
    /// <summary>
    /// Kept only in memory for this process, unlike Unity, which stores prefs between runs.
    /// </summary>
    public static int GetInt(string key) => saved.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => saved[key] = value;
}

public static class Application
{
    public static string identifier = "com.busdriver.game";
    public static event Action quitting;
    public static void OpenURL(string url) => Console.WriteLine("Open: " + url);
    public static void Quit() => quitting?.Invoke();
}

public class AsyncOperation
{
    internal Action activate;
    public float progress = 0.9f;

    /// <summary>
    /// Setting true loads the scene within the same call, where Unity activates it on a later
    /// frame.
    /// </summary>
    public bool allowSceneActivation
    {
        set
        {
            if (value)
            {
                activate();
            }
        }
    }
}

public static class Engine
{
    static readonly HashSet<(Collider, Collider)> contacts = new();

    public static void Step(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (var behaviour in Live().Where(b => !b.started))
        {
            behaviour.started = true;
            GameObject.Call(behaviour, "Start");
        }
        var colliders = Active<Collider>();
        foreach (var a in colliders)
        {
            foreach (var b in colliders.Where(c => c != a))
            {
                bool touching = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                bool was = touching ? !contacts.Add((a, b)) : contacts.Remove((a, b));
                if (touching || was)
                {
                    a.gameObject.SendMessage(touching ? (was ? "OnTriggerStay" : "OnTriggerEnter") : "OnTriggerExit", b);
                }
            }
        }
        Live().Where(b => b.started).ToList().ForEach(b => GameObject.Call(b, "Update"));
        foreach (var behaviour in Live())
        {
            foreach (var due in behaviour.invokes.Where(i => i.due <= Time.time).ToList())
            {
                behaviour.invokes.Remove(due);
                GameObject.Call(behaviour, due.methodName);
            }
            behaviour.coroutines.RemoveAll(c => !c.MoveNext());
        }
    }

    static List<T> Active<T>() => GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    static List<MonoBehaviour> Live() => Active<MonoBehaviour>().Where(b => b.enabled).ToList();
}
