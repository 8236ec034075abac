// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not the
// engine, only the members that the game's scripts call, and Host, which does the engine's part of
// running them: the life cycle, coroutines, Invoke and game time, stepped at a fixed frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine loop. Run advances game time by a span, frame by frame at a fixed step and never
    /// from the wall clock, so every run repeats exactly; Reset forgets every object, as a new scene.
    /// </summary>
    public static class Host
    {
        public const float Step = 0.02f;
        internal static double now;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> doomed = new List<Object>();

        public static void Reset()
        {
            now = 0;
            behaviours.Clear();
            doomed.Clear();
            PlayerPrefs.values.Clear();
            Random.generator = new System.Random(0);
            SceneManagement.SceneManager.loadedScene = null;
        }

        public static void Run(float seconds)
        {
            Flush();
            for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
            {
                now += Step;
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (behaviour.Running && !behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                    if (behaviour.Running)
                        behaviour.Call("Update");
                }
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    behaviour.Tick();
                }
                Flush();
            }
        }

        // Destroy takes effect here, at the end of the frame.
        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object target = doomed[0];
                doomed.RemoveAt(0);
                Component component = target as Component;
                // A destroyed GameObject is only flagged here, while its components and behaviours
                // stay and keep running, unlike Unity, which removes them with the object.
                if (target.destroyed || component == null)
                {
                    target.destroyed = true;
                    continue;
                }
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && component.gameObject.activeSelf)
                    behaviour.Sleep();
                component.gameObject.components.Remove(component);
                behaviours.Remove(behaviour);
                target.destroyed = true;
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object exists)
        {
            return exists != null && !exists.destroyed;
        }

        public static void Destroy(Object target)
        {
            Host.doomed.Add(target);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && value)
                    behaviour.Wake();
                else if (behaviour != null)
                    behaviour.Sleep();
            }
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Host.behaviours.Add(behaviour);
                if (active)
                    behaviour.Wake();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// A method that no component has is silently skipped here, unlike Unity, whose default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                (component as MonoBehaviour)?.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls neither OnEnable nor OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // An Invoke (method) or a coroutine (routine), due at game time 'at'.
        class Timer
        {
            public double at;
            public string method;
            public IEnumerator routine;
        }

        internal bool awake, started;
        readonly List<Timer> timers = new List<Timer>();

        internal bool Running { get { return awake && enabled && !destroyed && gameObject.activeSelf; } }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Starts even on an inactive object and returns nothing, unlike Unity, which refuses with
        /// an error there and returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Timer timer = new Timer { routine = routine };
            timers.Add(timer);
            Resume(timer);
        }

        public void Invoke(string methodName, float time)
        {
            timers.Add(new Timer { at = Host.now + time, method = methodName });
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeSelf)
                Call("OnEnable");
        }

        internal void Sleep()
        {
            if (awake && enabled)
                Call("OnDisable");
            timers.RemoveAll(timer => timer.routine != null);
        }

        internal void Tick()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (destroyed || !timers.Contains(timer) || timer.at > Host.now + 1e-6)
                    continue;
                if (timer.routine != null)
                {
                    Resume(timer);
                    continue;
                }
                timers.Remove(timer);
                Call(timer.method);
            }
        }

        // Runs the coroutine to its next yield: WaitForSeconds waits game time, anything else a frame.
        void Resume(Timer timer)
        {
            bool more;
            try
            {
                more = timer.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                more = false;
            }
            if (!more)
            {
                timers.Remove(timer);
                return;
            }
            WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
            timer.at = Host.now + (wait != null ? wait.seconds : 0);
        }

        // Calls a method of the script by name, private ones too; an exception is printed.
        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public static class Time
    {
        public static float time { get { return (float)Host.now; } }
        /// <summary>
        /// Always the fixed 0.02 s step, unlike Unity, where it varies with the real frame time.
        /// </summary>
        public static float deltaTime { get { return Host.Step; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 here and reseeded by Host.Reset, unlike Unity's generator, which is seeded
        /// differently for each run.
        /// </summary>
        internal static System.Random generator = new System.Random(0);

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // No sound device: Play only marks the source as playing.
    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Sprite : Object
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are not written: LoadScene logs the scene asked for and keeps its name in loadedScene.
    public static class SceneManager
    {
        public static string loadedScene;

        public static void LoadScene(string sceneName)
        {
            Debug.Log("LoadScene " + sceneName);
            loadedScene = sceneName;
        }
    }
}
