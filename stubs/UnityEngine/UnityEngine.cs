// A stand-in for the Unity engine, not Unity: only the members that the scripts in src/Assets
// and the example host call. Nothing is drawn; objects, transforms, input and the sky are plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0f, length);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public class Material
    {
        public string name;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public static GameObject Find(string name) => all.Find(o => o.activeSelf && o.name == name);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        // The point that the last LookAt turned it to face.
        public Vector3 facing { get; private set; }

        /// <summary>
        /// Only records the point and leaves eulerAngles as they were, whereas Unity's LookAt turns
        /// the transform's rotation.
        /// </summary>
        public void LookAt(Vector3 worldPosition) => facing = worldPosition;

        public void Rotate(Vector3 eulers) => eulerAngles = new Vector3(
            Mathf.Repeat(eulerAngles.x + eulers.x, 360f), Mathf.Repeat(eulerAngles.y + eulers.y, 360f), Mathf.Repeat(eulerAngles.z + eulers.z, 360f));

        // Turns the position about the axis through point (Rodrigues' formula); a negative angle about up
        // carries (-3, 0, 0) toward (-2.598, 0, -1.5), as in Unity.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float length = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            float kx = axis.x / length, ky = axis.y / length, kz = axis.z / length;
            float vx = position.x - point.x, vy = position.y - point.y, vz = position.z - point.z;
            float c = Mathf.Cos(angle * Mathf.Deg2Rad), s = Mathf.Sin(angle * Mathf.Deg2Rad);
            float d = (kx * vx + ky * vy + kz * vz) * (1 - c);
            position = new Vector3(
                point.x + vx * c + (ky * vz - kz * vy) * s + kx * d,
                point.y + vy * c + (kz * vx - kx * vz) * s + ky * d,
                point.z + vz * c + (kx * vy - ky * vx) * s + kz * d);
        }
    }

    public enum KeyCode { Escape, H, R, UpArrow, DownArrow }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    // The host sets this frame's input, and Clear()s it after the frame.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouseButton;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 can read as pressed here; Unity reports buttons 1 and 2 as well.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseButton;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static void Clear()
        {
            keys.Clear();
            keysDown.Clear();
            mouseButton = false;
            axes.Clear();
            touches = new Touch[0];
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds in every frame; in Unity it is the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Only sets a flag that the host's loops check; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => quitRequested = true;

        // For the host: drop the last scene's objects, input, sky and quit request.
        public static void LoadEmptyScene()
        {
            GameObject.all.Clear();
            Input.Clear();
            RenderSettings.skybox = null;
            quitRequested = false;
        }
    }
}
