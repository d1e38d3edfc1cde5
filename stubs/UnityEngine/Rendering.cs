// Stand-in for the Unity engine (UnityEngine): sprites, renderers, particle systems and audio (nothing is drawn or played).
namespace UnityEngine
{
    // An image asset; here only a name and a size in pixels.
    public sealed class Sprite : Object
    {
        internal Vector2 pixelSize;

        // Stand-in only: a blank sprite (Unity makes sprites from textures).
        public Sprite()
        {
            pixelSize = new Vector2(100f, 100f);
        }

        // Stand-in only: a blank sprite with a name and a size.
        public static Sprite CreateBlank(string name, float width = 100f, float height = 100f) =>
            new Sprite { name = name, pixelSize = new Vector2(width, height) };
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingOrder;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    // Nothing is simulated or drawn.
    public class ParticleSystem : Component
    {
        public void Play() { }

        public void Stop() { }

        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    // A sound asset; here only a name.
    public sealed class AudioClip : Object
    {
        // Stand-in only: a silent clip.
        public AudioClip() { }

        // Stand-in only: a silent clip with a name.
        public static AudioClip CreateBlank(string name) => new AudioClip { name = name };
    }

    // Nothing is heard here.
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_Volume = 1f;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public bool mute
        {
            get => m_Mute;
            set => m_Mute = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
