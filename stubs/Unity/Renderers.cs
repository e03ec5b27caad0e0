// Stand-in for UnityEngine's renderers, particles, text and audio assets and sources (not Unity's code).
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    // Only remembers what it was asked to do.
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { particleCount += count; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
        public float length => 0f;
    }

    // The sound device: keeps what is playing, at what volume, muted or not.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }
    }
}
