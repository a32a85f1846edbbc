// Stand-in for Unity's AudioSource and AudioClip: silent placeholders whose playing clip can be read (engine not available here).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// The stub has no playOnAwake, so a source plays only after Play(). Unity plays the clip on
    /// enable by default.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        private bool playing;
        private bool paused;
        private float startedAt;
        private float pausedAt;

        private float elapsed { get { return (paused ? pausedAt : Time.unscaledTime) - startedAt; } }

        public bool isPlaying
        {
            get
            {
                return playing && !paused && clip != null && (loop || elapsed < clip.length);
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!playing || paused)
                return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            startedAt += Time.unscaledTime - pausedAt;
        }

        private void OnDisable() { Stop(); }
    }
}
