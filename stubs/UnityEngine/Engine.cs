// Stand-in for the Unity engine: the frame loop, contacts, time, input, logging, scenes and the
// list of what would be drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static int? pendingScene;

        // One frame: every Start, then the contacts that began, then every Update; objects made
        // during the frame start on the next one.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            GameObject[] frame = objects.ToArray();
            foreach (MonoBehaviour b in Behaviours(frame).Where(b => !b.started).ToArray())
            {
                b.started = true;
                Send(b, "Start");
            }
            Contacts(frame);
            foreach (MonoBehaviour b in Behaviours(frame))
                if (b.started) Send(b, "Update");
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (GameObject o in objects) o.destroyed = true;
                objects.Clear();
                touching.Clear();
                SceneManager.active = index;
                SceneManager.scenes[index]();
            }
        }

        // Lazy, so an object destroyed or deactivated earlier in the frame is passed over.
        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] frame) =>
            frame.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());

        static void Contacts(GameObject[] frame)
        {
            Collider2D[] colliders = frame.Where(o => o.live).SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToArray()) Send(c, "OnTriggerEnter2D", b);
                    foreach (Component c in b.gameObject.components.ToArray()) Send(c, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
        }

        // Calls a script's message method, private or not, found by name as the engine does.
        internal static void Send(Component c, string method, params object[] args)
        {
            try
            {
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // What would be drawn: each enabled sprite with its position and each slider with its value.
        public static List<string> Draw()
        {
            var lines = new List<string>();
            foreach (GameObject o in objects.Where(o => o.live))
                foreach (Component c in o.components)
                {
                    if (c is SpriteRenderer r && r.enabled && r.sprite != null)
                        lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:0.00}, {3:0.00})", o.name, r.sprite.name, o.transform.position.x, o.transform.position.y));
                    if (c is Slider s)
                        lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} slider {1:0.00}", o.name, s.value));
                }
            return lines;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        // Host: holds these buttons and axes from the next frame on; each button is down on that frame.
        public static void Hold(IEnumerable<string> buttons, IDictionary<string, float> axisValues)
        {
            held = new HashSet<string>(buttons);
            heldBefore.Clear();
            axes = new Dictionary<string, float>(axisValues);
        }

        internal static void EndFrame() => heldBefore = new HashSet<string>(held);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Host: the action that builds each scene, by build index.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int active;

        // Carried out at the end of the frame: every object is destroyed and the scene built anew.
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
