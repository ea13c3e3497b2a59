// Stands in for iTextSharp's ColumnText: the phrases flow word by word into the column, a line per leading.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;

namespace iTextSharp.text.pdf
{
    public class ColumnText
    {
        private readonly PdfContentByte canvas;
        private readonly List<Phrase> phrases = new List<Phrase>();
        private float left;
        private float right;
        private float top;
        private float bottom;
        private float leading;

        public ColumnText(PdfContentByte canvas)
        {
            this.canvas = canvas;
        }

        /// <summary>
        /// The alignment argument is ignored in this stub, so every line starts at the left edge;
        /// iTextSharp aligns the lines as asked.
        /// </summary>
        public void SetSimpleColumn(float llx, float lly, float urx, float ury, float leading, int alignment)
        {
            left = Math.Min(llx, urx);
            right = Math.Max(llx, urx);
            top = Math.Max(lly, ury);
            bottom = Math.Min(lly, ury);
            this.leading = leading;
        }

        public void AddText(Phrase phrase)
        {
            phrases.Add(phrase);
        }

        public void Go()
        {
            double x = left;
            float y = top - leading;
            foreach (Phrase phrase in phrases)
            {
                XFont font = PdfContentByte.CreateFont(phrase.Font.GetCalculatedBaseFont(false), phrase.Font.Size);
                foreach (Match word in Regex.Matches(phrase.Text, @"\S+\s*|\s+"))
                {
                    if (x > left && x + canvas.Measure(word.Value.TrimEnd(), font) > right)
                    {
                        x = left;
                        y -= leading;
                    }
                    if (y < bottom)
                    {
                        return;
                    }
                    x = canvas.DrawText(word.Value, font, x, y);
                }
            }
            phrases.Clear();
        }
    }
}
