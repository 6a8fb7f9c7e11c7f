// Stand-in for Unity's media types (Sprite, Texture2D, AudioClip, AudioSource, Animation), written for this
// project. Art and sound are blank placeholders known by name; playing a sound prints one line.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1;

        public float volume { get => m_Volume; set => m_Volume = value; }

        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Console.WriteLine($"[sound] {(clip ? clip.name : "none")} at volume {volume * volumeScale:0.##}");
    }

    /// <summary>Keeps which clip plays; the clips themselves are art and are not here.</summary>
    public class Animation : Behaviour
    {
        public string playing { get; private set; }
        public void Play() => playing = "default";
        public void Play(string animation) => playing = animation;
        public void Stop() => playing = null;

        public void Stop(string animation)
        {
            if (playing == animation) playing = null;
        }
    }
}
