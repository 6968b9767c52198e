// Stands in for UnityEngine.UI.Image: sprite/overrideSprite and fill settings (fillAmount clamped to 0..1).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        Sprite m_OverrideSprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public bool fillClockwise = true, preserveAspect;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        // Read gives the active sprite: the override when set, else sprite.
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the rect to the active sprite's pixels; placeholder sprites have none, so the size stays.
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            RectTransform rt = rectTransform;
            if (s == null || rt == null || s.rect.width <= 0 || s.rect.height <= 0) return;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }
}
