// Stand-in for the Unity engine (UnityEngine): a plain replacement with only the members that the game's
// scripts, the other stand-ins, example/ and the tests call, each doing what Unity does for it.
// There is no rendering, physics solver or editor; Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object, its components' field values and its children into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Wake(copy);
            return copy;
        }

        /// <summary>
        /// Unity defers destruction to the end of the frame and accepts components too; this stub
        /// removes the object from the scene at once and throws on anything that is not a
        /// GameObject.
        /// </summary>
        public static void Destroy(Object obj) => Host.Remove((GameObject)obj);

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unity runs Awake and OnEnable at once when an object becomes active; this stub only sets
        /// the flag, and Awake waits for the host's next Step.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method on every script of this object, as the physics engine does for triggers.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Unity's default SendMessage logs an error when no script has the method; here a
            // missing receiver is ignored.
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Host.Call(script, methodName, value);
        }

        /// <summary>
        /// Unity also accepts a path with '/' separators; this stub matches whole names only.
        /// </summary>
        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>
        /// Unity throws for a tag that is not defined; this stub accepts any string and returns
        /// null when nothing matches.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        // A new Transform (a RectTransform on a UI object) takes the old one's place.
        Component Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.components.Clear();
            foreach (Component component in components)
                copy.Attach(component.Clone());
            copy.transform.SetParent(parent, false);
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs to the first yield now; the host resumes it when its wait is over.</summary>
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public void StopCoroutine(IEnumerator routine) => Host.Stop(routine);

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Call(this, methodName);
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if ((N.Vector3)direction != N.Vector3.Zero) rotation = Quaternion.LookRotation(direction);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        internal override Component Clone()
        {
            var copy = (Transform)base.Clone();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>The host moves each active body by velocity x deltaTime every frame.</summary>
    public class Rigidbody : Component
    {
        /// <summary>
        /// Unlike Unity, no gravity, drag or collision acts on the body; only velocity moves it.
        /// </summary>
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class Sprite : Object { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        N.Quaternion value;
        Quaternion(N.Quaternion value) => this.value = value;
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.value);
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation.value));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * MathF.PI / 180));

        // Turns +z toward forward, keeping +y up (CreateWorld points its -z along the vector given).
        public static Quaternion LookRotation(Vector3 forward) =>
            new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, N.Vector3.UnitY)));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Kept in memory; a key never set reads 0, as on a fresh install.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static RuntimePlatform platform => Host.Platform;
        public static string loadedLevelName => Host.Scene;
        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>
        /// Unity ends the player; here the flag only stops Program's input loop.
        /// </summary>
        public static void Quit() => Host.Quit = true;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.Keys.Contains(key) && !Host.Held.Contains(key);
        public static float GetAxis(string axisName) => Host.Axes.TryGetValue(axisName, out float value) ? value : 0;
        public static int touchCount => Host.TouchCount;
        public static Vector3 acceleration => Host.Acceleration;
    }

    public enum KeyCode { Escape }

    public enum RuntimePlatform { LinuxPlayer, Android }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
