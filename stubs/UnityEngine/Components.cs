// Stand-in for the Unity engine (Unity itself can't be had here): cameras, renderers, lights,
// colliders and audio, with only the members that src/ and example/ call. Audio is a plain
// stand-in device: each sound it plays is a line in AudioSource.heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera".
        public static Camera main => SceneManager.objects.Where(obj => obj.activeInHierarchy && obj.tag == "MainCamera")
            .Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null && camera.enabled);
    }

    public class Material : Object
    {
        public Color color;

        public void SetColor(string property, Color value)
        {
            if (property == "_Color")
                color = value;
        }
    }

    // One material a renderer.
    public class Renderer : Component
    {
        public Material material = new();
    }

    public class Light : Behaviour
    {
        public Color color;
    }

    // A box of the given size about the object's position.
    public class Collider : Component
    {
        public Vector3 size;

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position;
            return Math.Abs(gap.x) < (size.x + other.size.x) / 2 && Math.Abs(gap.y) < (size.y + other.size.y) / 2
                && Math.Abs(gap.z) < (size.z + other.size.z) / 2;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        // Nothing is heard while it holds.
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> heard = new();
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        bool paused;

        static void Hear(string sound)
        {
            if (!AudioListener.pause)
                heard.Add(sound);
        }

        public void Play()
        {
            isPlaying = true;
            paused = false;
            Hear(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot) => Hear(oneShot.name);

        public void Stop()
        {
            if (isPlaying)
                Hear(clip.name + " stopped");
            isPlaying = paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                Hear(clip.name + " paused");
                paused = true;
            }
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused)
                Play();
        }
    }
}
