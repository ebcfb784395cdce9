// Stand-in for UnityEngine's AudioSource and AudioClip (no Unity here): which clip plays, at what volume; no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;

        bool playing;

        /// <summary>True from Play (with a clip, while enabled) until the source is disabled.</summary>
        public bool isPlaying { get { return playing && isActiveAndEnabled; } }

        public void Play() { playing = clip != null && isActiveAndEnabled; }

        void OnDisable() { playing = false; }
    }
}
