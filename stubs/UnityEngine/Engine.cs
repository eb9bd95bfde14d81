// Stand-in for the Unity engine (Unity itself can't be had here): time, keys and the frame loop that
// the host runs, with only the members that src/ and example/ call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode { A, C, D, Escape, LeftArrow, RightArrow }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => timeScale / 60;
    }

    public static class Input
    {
        static KeyCode? pressed, down, up;

        // The host presses a key for one frame; it is released on the next.
        public static void Press(KeyCode key) => pressed = key;
        public static bool GetKeyDown(KeyCode key) => down == key;
        public static bool GetKeyUp(KeyCode key) => up == key;

        internal static void NextFrame()
        {
            up = down;
            down = pressed;
            pressed = null;
        }
    }

    public static class Engine
    {
        static HashSet<(Collider, Collider)> touching = new();

        // Start once before a behaviour's first Update, then Update, trigger checks and LateUpdate,
        // on active objects; destroyed objects go at the end of the frame.
        public static void Run(int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                Input.NextFrame();
                var active = SceneManager.objects.Where(obj => obj.activeInHierarchy).ToList();
                var behaviours = active.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
                foreach (var behaviour in behaviours.Where(b => !b.started).ToList())
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                foreach (var behaviour in behaviours)
                    Send(behaviour, "Update");
                CheckTriggers(active.SelectMany(obj => obj.components.OfType<Collider>()).ToList());
                foreach (var behaviour in behaviours)
                    Send(behaviour, "LateUpdate");
                Object.DestroyDoomed();
            }
        }

        // OnTriggerEnter goes to both objects once, when two colliders start to overlap.
        static void CheckTriggers(List<Collider> colliders)
        {
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.Overlaps(b) && overlapping.Add((a, b)) && !touching.Contains((a, b)))
                        foreach (var (self, other) in new[] { (a, b), (b, a) })
                            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                                Send(behaviour, "OnTriggerEnter", other);
                }
            touching = overlapping;
        }

        // Messages are found by name, private ones too.
        static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }
}
