// Stands in for iTextSharp's PdfContentByte: text and images drawn with PDFsharp in PDF coordinates (origin bottom left).
using PdfSharp.Drawing;

namespace iTextSharp.text.pdf
{
    public class PdfContentByte
    {
        private readonly Document document;
        private XFont font;

        internal PdfContentByte(Document document)
        {
            this.document = document;
        }

        internal static XFont CreateFont(BaseFont bf, float size)
        {
            return new XFont(bf.Name, size, bf.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }

        // Draws text with its baseline at y, its left end at x, and returns where it ends
        internal double DrawText(string text, XFont textFont, double x, float y)
        {
            XGraphics gfx = document.Graphics;
            gfx.DrawString(text, textFont, XBrushes.Black, x, document.PageSize.Height - y);
            return x + gfx.MeasureString(text, textFont).Width;
        }

        internal double Measure(string text, XFont textFont)
        {
            return document.Graphics.MeasureString(text, textFont).Width;
        }

        public void BeginText()
        {
        }

        public void EndText()
        {
        }

        public void SetFontAndSize(BaseFont bf, float size)
        {
            font = CreateFont(bf, size);
        }

        /// <summary>
        /// This stub ignores rotation and always draws the text horizontally, whereas iTextSharp
        /// turns it by the given angle in degrees.
        /// </summary>
        public void ShowTextAligned(int alignment, string text, float x, float y, float rotation)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            double left = x;
            if (alignment == Element.ALIGN_RIGHT)
            {
                left = x - Measure(text, font);
            }
            else if (alignment == Element.ALIGN_CENTER)
            {
                left = x - Measure(text, font) / 2;
            }
            DrawText(text, font, left, y);
        }

        public void AddImage(Image image, bool inlineImage)
        {
            image.Draw(document.Graphics, document.PageSize.Height);
        }
    }
}
