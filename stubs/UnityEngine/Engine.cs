// Stand-in for the Unity engine's player loop, which does not run here: the scene's objects, the
// frames and game time, with the engine's static services the scripts call. The example drives it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;       //game time of one frame, in seconds
        private static float time;
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<IEnumerator, float> waiting = new Dictionary<IEnumerator, float>();

        // Empties the scene and its coroutines, as loading another scene does.
        public static void Clear()
        {
            scene.Clear();
            waiting.Clear();
        }

        // One frame: Start once for each new behaviour of an active object, then Update, then the
        // coroutines that are due. Input that lasts one frame is let go after it.
        public static void Frame()
        {
            time += frameTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in scene)
            {
                if (obj.activeSelf)
                {
                    behaviours.AddRange(obj.components.OfType<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.FindAll(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (scene.Contains(behaviour.gameObject))
                {
                    behaviour.Call("Update");
                }
            }
            foreach (KeyValuePair<IEnumerator, float> routine in new List<KeyValuePair<IEnumerator, float>>(waiting))
            {
                if (time >= routine.Value)
                {
                    waiting.Remove(routine.Key);
                    Resume(routine.Key);
                }
            }
            Input.keyDown = null;
            Input.mouseDown = false;
        }

        // Runs the coroutine to its next yield; a WaitForSeconds holds it for that much game time.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting[routine] = wait != null ? time + wait.seconds : time;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Kept in memory by key; a key never set reads 0.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) && value is float number ? number : 0;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    // Set by the example for the frame to come.
    public static class Input
    {
        public static string keyDown;       //the key pressed this frame
        public static bool mouseDown;       //the left button went down this frame
        public static bool mouseHeld;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(string name)
        {
            return name == keyDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    // The inspector's layout attributes; they do nothing here.
    public class SpaceAttribute : System.Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : System.Attribute
    {
    }
}
