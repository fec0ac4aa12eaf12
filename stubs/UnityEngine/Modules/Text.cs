// Stand-in for UnityEngine (engine core): Font, TextGenerator and their settings, written from the game's calls; not Unity's code.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public struct CharacterInfo
    {
        public int advance { get; set; }
    }

    // No glyphs here: every character is as wide as the font size.
    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = size };
            return true;
        }
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    // Lays text out as characters of fontSize × fontSize, wrapped at the extents' width and at '\n'.
    public class TextGenerator
    {
        public int characterCountVisible { get; private set; }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            characterCountVisible = Layout(str ?? "", settings, true);
            return true;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings) =>
            Layout(str ?? "", settings, false) * LineHeight(settings);

        private static int Size(TextGenerationSettings s) => s.fontSize > 0 ? s.fontSize : 14;

        private static float LineHeight(TextGenerationSettings s) => Size(s) * (s.lineSpacing > 0f ? s.lineSpacing : 1f);

        // Visible: the number of characters that fit in the extents' height; otherwise: the number of lines.
        private static int Layout(string str, TextGenerationSettings s, bool visible)
        {
            int size = Size(s);
            int perLine = s.generationExtents.x >= size ? (int)(s.generationExtents.x / size) : 1;
            int maxLines = (int)(s.generationExtents.y / LineHeight(s) + 1e-4f);
            int lines = 1, col = 0;
            for (int i = 0; i < str.Length; i++)
            {
                bool newLine = str[i] == '\n';
                if (newLine || col == perLine)
                {
                    lines++;
                    col = 0;
                }
                if (visible && lines > maxLines)
                {
                    return i;
                }
                if (!newLine)
                {
                    col++;
                }
            }
            return visible ? str.Length : lines;
        }
    }
}
