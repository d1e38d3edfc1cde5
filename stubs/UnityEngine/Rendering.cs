// Stand-in for the Unity engine (UnityEngine): sprites, renderers, particle systems and audio (nothing is drawn or played).
namespace UnityEngine
{
    // An image asset; here only a name and a size in pixels.
    public sealed class Sprite : Object
    {
        // Stand-in only: every sprite is blank, 100 x 100 (Unity makes sprites from textures).
        internal Vector2 pixelSize = new Vector2(100f, 100f);

        // Stand-in only: a blank sprite with a name.
        public static Sprite CreateBlank(string name) => new Sprite { name = name };
    }

    public class Renderer : Component
    {
        [SerializeField] private int m_SortingOrder;

        // Nothing is drawn: the value is not kept.
        public bool enabled
        {
            set { }
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    // Nothing is simulated or drawn.
    public class ParticleSystem : Component
    {
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    // A sound asset; here only a name.
    public sealed class AudioClip : Object
    {
        // Stand-in only: a silent clip.
        public AudioClip() { }
    }

    // Nothing is heard here.
    public class AudioSource : Behaviour
    {
        [SerializeField] private bool m_Mute;

        public bool mute
        {
            get => m_Mute;
            set => m_Mute = value;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
