// Stand-in for the Unity engine (UnityEngine): what the scripts and the example call, doing its plain work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;
namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// Unity also gives false for a destroyed object; here only null does.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;
}

public class GameObject : Object
{
    public readonly Transform transform = new();
    readonly List<Component> components = new();
    public bool activeSelf = true;
    public GameObject(string name) { this.name = name; components.Add(transform); transform.gameObject = this; }
    public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Unlike Unity, no OnEnable or OnDisable is sent.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    /// <summary>
    /// Components without the method are skipped silently; Unity by default logs an error when no
    /// component receives the message.
    /// </summary>
    public void SendMessage(string methodName) =>
        components.ForEach(c => c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null));
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => transform.children.Aggregate(GetComponent<T>(), (found, c) => found ?? c.GetComponentInChildren<T>());
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    /// <summary>
    /// A child's position does not follow its parent here, unlike Unity's world position.
    /// </summary>
    public Vector3 position, eulerAngles;
    public Vector2 sizeDelta; // a RectTransform's size: a UI object's position is its centre on the screen
    internal readonly List<Transform> children = new();
    public Transform parent { get; set { field = value; value.children.Add(this); } }
    public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    public Vector3 TransformDirection(Vector3 d)
    {
        var e = eulerAngles * (MathF.PI / 180);
        var t = N.Vector3.Transform(new(d.x, d.y, d.z), N.Quaternion.CreateFromYawPitchRoll(e.y, e.x, e.z));
        return new(t.X, t.Y, t.Z);
    }
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : v;
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public record struct Vector2(float x, float y)
{
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Clamp01(float value) => Clamp(value, 0, 1);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float Abs(float f) => MathF.Abs(f);
}

public enum ForceMode { Acceleration, VelocityChange }

public class Rigidbody : Component // no mass and no gravity of its own: the scripts add gravity
{
    public Vector3 velocity, angularVelocity;
    static Vector3 Change(Vector3 v, ForceMode mode) => mode == ForceMode.Acceleration ? v * Time.fixedDeltaTime : v;
    public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode);
    public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += Change(torque, mode);
    public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode); // at the centre: no torque
}

public static class Physics { public static Vector3 gravity = new(0, -9.81f, 0); }

public static class Time
{
    /// <summary>
    /// Unity's deltaTime and frameCount are read-only; here the host sets them.
    /// </summary>
    public static float deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
    public static int frameCount;
}

public class Camera : Component { public float fieldOfView = 60; }

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip, oneShot;
    public float volume = 1;
    public bool loop, isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip) => oneShot = clip;
}

public enum WrapMode { Default, Once }
public class AnimationClip : Object { public WrapMode wrapMode; }

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    public string state;
    public void Play(string stateName) => state = stateName;
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public enum CursorLockMode { None, Locked, Confined }
public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Input
{
    public static Vector3 mousePosition, mouseDelta;
    /// <summary>
    /// Unity scales mouse axes by the Input Manager's sensitivity and throws for an axis not set
    /// up; here the raw delta is returned and other names give 0.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0;
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public class HeaderAttribute(string header) : Attribute { public readonly string header = header; }
public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
