// Stand-in for the Unity engine (UnityEngine), the host that loads the game's scripts: only the members
// that src/ and the example's scene building call. No renderer and no physics engine: objects live in
// memory, and a player loop that the host runs once a frame calls the scripts' messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool IsDestroyed => false;

        public static implicit operator bool(Object o) => o != null && !o.IsDestroyed;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            PlayerLoop.Objects.Where(o => includeInactive || o.activeInHierarchy)
                .SelectMany(o => o.Components).OfType<T>().ToArray();

        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).gameObject).KeptOnLoad = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Destroyed;
        internal bool KeptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where Unity gives non-UI objects a plain
            // Transform, so casting any transform to RectTransform succeeds in this stub.
            transform = new RectTransform { gameObject = this };
            Components.Add(transform);
            PlayerLoop.Objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool IsDestroyed => Destroyed;

        /// <summary>
        /// Unity runs Awake and OnEnable inside AddComponent on an active object; here they wait
        /// for the next RunFrame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, SetActive only flips the flag: no OnDisable or OnEnable is sent, and the
        /// object's coroutines keep running.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool IsDestroyed => gameObject.IsDestroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool Awoken;
        internal bool Started;

        public bool enabled { get; set; } = true;

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; private set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get; private set; }

        // Positions are world positions here, so a new parent keeps it where it is.
        public void SetParent(Transform p) => parent = p;

        // Rotations do not turn a move here, so both spaces move alike.
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += translation;

        /// <summary>
        /// Unity turns about the axis and keeps eulerAngles within 0 to 360; this stub only adds
        /// axis times angle, so two turns of 200 leave z at 400.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => eulerAngles += axis * angle;
    }

    public enum Space
    {
        World,
        Self
    }

    public class RectTransform : Transform
    {
    }

    public class Camera : Component
    {
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub takes the first
        /// camera on an active object and checks no tag.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        // The screen maps one to one onto the world.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.transform;
    }

    public static class Physics2D
    {
        // Only the point test that a zero direction makes: the active collider that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            transform = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c =>
                Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2 &&
                Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)?.transform
        };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => default;

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public float magnitude => MathF.Sqrt(Dot(this, this));

        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : default;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public readonly record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Acos(float f) => MathF.Acos(f);

        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();

        /// <summary>
        /// Nothing writes Ints in this stub, so GetInt always returns defaultValue, where Unity
        /// reads values saved by SetInt.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Ints.GetValueOrDefault(key, defaultValue);
    }

    public static class Input
    {
        private static int _releasedButton = -1;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonUp(int button) => _releasedButton == button;

        // Stand-in only: the host releases a mouse button over a screen point for the coming frame.
        public static void ReleaseMouseButton(int button, Vector3 position)
        {
            _releasedButton = button;
            mousePosition = position;
        }

        internal static void EndFrame() => _releasedButton = -1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    /// <summary>
    /// Stand-in only: the frames that Unity runs. The host calls RunFrame once a frame.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Routine[] routines = Routines.ToArray();
            // Unlike Unity, OnEnable is sent even to a disabled behaviour, and Awake comes at the
            // next frame rather than on load or creation.
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.Awoken && b.gameObject.activeInHierarchy))
            {
                b.Awoken = true;
                Send(b, "Awake");
                Send(b, "OnEnable");
            }

            foreach (MonoBehaviour b in Behaviours().Where(b => b.Awoken && !b.Started && Runs(b)))
            {
                b.Started = true;
                Send(b, "Start");
            }

            foreach (MonoBehaviour b in Behaviours().Where(b => b.Started && Runs(b)))
            {
                Send(b, "Update");
            }

            // Coroutines started during this frame wait for the next one.
            foreach (Routine routine in routines)
            {
                routine.Wait -= deltaTime;
                // Only destruction ends a routine here; Unity also stops coroutines when their
                // object is deactivated.
                if (!routine.Owner)
                {
                    Routines.Remove(routine);
                }
                else if (routine.Wait <= 0f)
                {
                    Advance(routine);
                }
            }

            Input.EndFrame();
            SceneManager.EndFrame();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            Routines.Add(routine);
            Advance(routine);
        }

        // Every object but those kept with DontDestroyOnLoad goes, as Unity's scene load does.
        internal static void Unload()
        {
            foreach (GameObject o in Objects.Where(o => !Kept(o)).ToArray())
            {
                o.Destroyed = true;
                Objects.Remove(o);
            }
        }

        private static bool Kept(GameObject o) => o.KeptOnLoad || (o.transform.parent != null && Kept(o.transform.parent.gameObject));

        private static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        private static MonoBehaviour[] Behaviours() =>
            Objects.ToArray().SelectMany(o => o.Components).OfType<MonoBehaviour>().ToArray();

        private static void Advance(Routine routine)
        {
            if (routine.Body.MoveNext())
            {
                routine.Wait = (routine.Body.Current as WaitForSeconds)?.Seconds ?? 0f;
            }
            else
            {
                Routines.Remove(routine);
            }
        }

        // Messages are found by name whatever their access, as Unity finds them.
        private static void Send(MonoBehaviour b, string message)
        {
            if (!Messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                        BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }

                Messages[(b.GetType(), message)] = method;
            }

            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float Wait;
        }
    }
}
