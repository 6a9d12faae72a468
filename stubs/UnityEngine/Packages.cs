// Stand-in for UnityEvent, SceneManager, UI Button, the Input System's CallbackContext and
// TextMesh Pro's text: written from what the game's scripts call, not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex => 0; // the game has one scene
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene();

        // Takes every object of the scene out; the host builds it again on sceneLoaded.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick;
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            private readonly object value;

            // The stand-in's addition: the host types the input with its phase and value.
            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public InputActionPhase phase { get; }
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct => value is TValue typed ? typed : default;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }
}
