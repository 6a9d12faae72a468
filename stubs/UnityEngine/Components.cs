// Stand-in for Unity's built-in components, Debug, Application, Gizmos and inspector attributes:
// written from what the game's scripts call, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// MovePosition sets the position at once in this stub, whereas Unity moves the body during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    // Keeps its parameters; a trigger stays set, as no state machine consumes it.
    public class Animator : Component
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var value) ? (float)value : 0;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting here, while a Unity player build also shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // The scene view is not rebuilt: Gizmos draw nothing.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute
    {
    }
}
