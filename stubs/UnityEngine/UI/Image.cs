// Stand-in for UnityEngine.UI's Image and Text (no Unity here): sprite, fill and text kept; a text's preferred size is estimated from its characters and font size.
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (ReferenceEquals(m_Sprite, value)) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v) return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }

        /// <summary>Sizes the rect to the sprite's pixel size (a sprite of unknown size leaves it as it is).</summary>
        public virtual void SetNativeSize()
        {
            if (m_Sprite == null || rectTransform == null) return;
            Rect r = m_Sprite.rect;
            if (r.width <= 0f || r.height <= 0f) return;
            rectTransform.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                SetVerticesDirty();
            }
        }

        static bool IsWide(char c) { return c >= 0x1100 && !(c >= 0xFF61 && c <= 0xFFDC); }

        static float Advance(char c, int size) { return IsWide(c) ? size : size * 0.55f; }

        static string Plain(string s)
        {
            // rich-text tags take no room
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '<')
                {
                    int end = s.IndexOf('>', i);
                    if (end > i)
                    {
                        string tag = s.Substring(i + 1, end - i - 1).TrimStart('/');
                        if (tag.StartsWith("color") || tag.StartsWith("size") || tag == "b" || tag == "i")
                        {
                            i = end;
                            continue;
                        }
                    }
                }
                b.Append(s[i]);
            }
            return b.ToString();
        }

        /// <summary>The width of the widest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float best = 0f;
                foreach (string line in Plain(m_Text).Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line) w += Advance(c, fontSize);
                    best = Math.Max(best, w);
                }
                return best;
            }
        }

        /// <summary>The height of the text wrapped at the rect's width.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform == null ? 0f : rectTransform.rect.width;
                int lines = 0;
                foreach (string line in Plain(m_Text).Split('\n'))
                {
                    lines++;
                    float w = 0f;
                    foreach (char c in line)
                    {
                        float a = Advance(c, fontSize);
                        if (width > 0f && w > 0f && w + a > width)
                        {
                            lines++;
                            w = 0f;
                        }
                        w += a;
                    }
                }
                return lines * fontSize * 1.15f;
            }
        }
    }
}
