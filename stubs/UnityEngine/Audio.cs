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
        private float oneShotUntil = float.MinValue;

        private float elapsed { get { return (paused ? pausedAt : Time.unscaledTime) - startedAt; } }

        public bool isPlaying
        {
            get
            {
                bool main = playing && !paused && clip != null && (loop || elapsed < clip.length);
                return main || Time.unscaledTime < oneShotUntil;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
                oneShotUntil = Mathf.Max(oneShotUntil, Time.unscaledTime + clip.length);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotUntil = float.MinValue;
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
