// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image and Text (nothing is drawn).
namespace UnityEngine.UI
{
    // A UI element with a color, on an object whose transform is a RectTransform.
    public abstract class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        // Nothing is clicked through graphics here: the value is not kept.
        public virtual bool raycastTarget
        {
            set { }
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        // 0..1
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        // Sizes the rectangle to the sprite's pixel size.
        public void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.pixelSize;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public int fontSize
        {
            get => m_FontSize;
            set => m_FontSize = value;
        }
    }
}
