// Stands in for iTextSharp's Font, FontFactory and Phrase.
using iTextSharp.text.pdf;

namespace iTextSharp.text
{
    public class Font
    {
        internal const int NORMAL = 0;
        public const int BOLD = 1;

        public Font(string family, float size, int style)
        {
            Family = family;
            Size = size;
            Style = style;
        }

        internal string Family { get; private set; }

        internal float Size { get; private set; }

        internal int Style { get; private set; }

        public BaseFont GetCalculatedBaseFont(bool specialEncoding)
        {
            return new BaseFont(Family, (Style & BOLD) != 0);
        }
    }

    public static class FontFactory
    {
        /// <summary>
        /// Real iTextSharp FontFactory looks the name up among its registered fonts. This stub only
        /// wraps the name, size and style in a new Font.
        /// </summary>
        public static Font GetFont(string fontname, float size, int style)
        {
            return new Font(fontname, size, style);
        }

        public static Font GetFont(string fontname, float size)
        {
            return new Font(fontname, size, Font.NORMAL);
        }
    }

    public class Phrase
    {
        public Phrase(string text, Font font)
        {
            Text = text;
            Font = font;
        }

        internal string Text { get; private set; }

        internal Font Font { get; private set; }
    }
}
