// Stands in for UnityEngine.UI.Text: the string and font settings only.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public bool supportRichText = true;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
