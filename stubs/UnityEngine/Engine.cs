// Stand-in for Unity's player loop, not Unity's code: messages, coroutines, cloning and a plain 2D
// physics of circles. Engine.RunFrame is the one call it adds to Unity's names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Objects built before a frame are awoken as a loaded scene's are: at the start of the next frame.
        // Destroyed objects go at its end.
        public static void RunFrame()
        {
            foreach (var component in Live().Where(c => !c.awoken))
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            foreach (var component in Live().Where(c => !c.started))
            {
                component.started = true;
                Send(component, "Start");
            }
            foreach (var component in Live())
                Send(component, "FixedUpdate");
            Physics();
            foreach (var component in Live())
                Send(component, "Update");
            foreach (var coroutine in coroutines.ToArray())
                Step(coroutine);
            foreach (var gameObject in destroying.ToArray())
                Destroy(gameObject);
            destroying.Clear();
        }

        private static List<Component> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        // Calls a message method, private ones too; an exception is logged and the game goes on, as in Unity.
        internal static void Send(Component component, string message, object argument = null)
        {
            if (component.destroyed || !component.gameObject.activeInHierarchy)
                return;
            var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Every yield waits one frame.
        private static void Step(Coroutine coroutine)
        {
            bool more = false;
            if (!coroutine.stopped && !coroutine.owner.destroyed)
            {
                try
                {
                    // The yielded value is never read, so a WaitForSeconds waits one frame here
                    // just as null does, unlike Unity, where it waits that many seconds.
                    more = coroutine.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            if (!more || coroutine.stopped)
                coroutines.Remove(coroutine);
        }

        // Colliders are circles. Overlaps that begin or end send OnTrigger… to both objects when either
        // collider is a trigger, else OnCollision….
        private static void Physics()
        {
            var colliders = Live().OfType<CircleCollider2D>().ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject == b.gameObject)
                        continue;
                    // Overlap needs no Rigidbody2D and solid circles never push apart, unlike
                    // Unity, where contact messages need a Rigidbody2D on one side and solid
                    // colliders block each other; the radius also ignores localScale.
                    bool now = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                    if (now == touching.Contains((a, b)))
                        continue;
                    if (now)
                        touching.Add((a, b));
                    else
                        touching.Remove((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    string message = (trigger ? "OnTrigger" : "OnCollision") + (now ? "Enter2D" : "Exit2D");
                    foreach (var (self, other) in new[] { (a, b), (b, a) })
                    {
                        object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
                        foreach (var component in self.gameObject.components.ToArray())
                            Send(component, message, argument);
                    }
                }
            }
        }

        internal static Component Add(GameObject gameObject, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            FillEmpty(component);
            return component;
        }

        // A copy of the object with its children and its components' serialized fields (lists and
        // arrays shared); references into the copied tree point at the copies. It is active and awoken.
        internal static GameObject Clone(GameObject original, Vector3 position, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = CloneTree(original, copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component component)
                {
                    // Lists and arrays keep the same instance in the copy, unlike Unity's
                    // Instantiate, which gives the copy its own.
                    foreach (var field in Serialized(component.GetType()))
                        field.SetValue(pair.Value, Map(field.GetValue(component), copies));
                    FillEmpty((Component)pair.Value);
                }
            }
            copy.name = original.name + "(Clone)";
            // The copy is always active, unlike Unity, where an instance of an inactive original
            // is inactive too.
            copy.SetActive(true);
            copy.transform.parent = parent;
            copy.transform.position = position;
            foreach (var component in copies.Values.OfType<Component>())
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
                copies[component] = Add(copy, component.GetType());
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        private static object Map(object value, Dictionary<Object, Object> copies) =>
            value is Object obj && copies.TryGetValue(obj, out var copy) ? copy : value;

        // Fields Unity serializes: public or [SerializeField], not readonly.
        private static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != typeof(Component); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                        yield return field;
        }

        // Unity's serializer never leaves an event, list or array field null.
        private static void FillEmpty(Component component)
        {
            foreach (var field in Serialized(component.GetType()))
            {
                var type = field.FieldType;
                if (field.GetValue(component) == null && (type.IsArray || typeof(IList).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type)))
                    field.SetValue(component, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.transform.parent = null;
            Remove(gameObject);
        }

        private static void Remove(GameObject gameObject)
        {
            // No OnDisable or OnDestroy is sent, unlike Unity.
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var component in gameObject.components)
                component.destroyed = true;
            foreach (var child in gameObject.transform.children)
                Remove(child.gameObject);
        }

        // Takes every object of the scene out, for SceneManager.LoadScene.
        internal static void Unload()
        {
            // Objects go at once, unlike Unity, where a scene load finishes in a later frame.
            foreach (var gameObject in objects.ToArray())
                Remove(gameObject);
            coroutines.Clear();
            destroying.Clear();
            touching.Clear();
        }
    }
}
