// Stand-in for the Unity engine: the UI components the game reads and writes; nothing is drawn.
namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public sealed class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        [SerializeField]
        float m_FillAmount = 1f;

        // Kept between 0 and 1, as Unity does.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public sealed class Outline : Behaviour
    {
        public Color effectColor = Color.black;
    }
}
