// Stand-in for UnityEngine's renderers, particles, text and audio assets and sources (not Unity's code).
namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Emit(int count) { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioClip : Object { }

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
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}
