// Stand-in for Unity's Renderer, SpriteRenderer and ParticleSystem: blank placeholders whose state can be read (engine not available here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int particleCount;
        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Emit(int count) { particleCount += count; }
    }
}
