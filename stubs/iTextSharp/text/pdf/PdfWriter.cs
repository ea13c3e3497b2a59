// Stands in for iTextSharp's PdfWriter and BaseFont.
using System.IO;

namespace iTextSharp.text.pdf
{
    public class PdfWriter
    {
        private readonly Document document;

        private PdfWriter(Document document)
        {
            this.document = document;
            DirectContent = new PdfContentByte(document);
        }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            document.Output = os;
            return new PdfWriter(document);
        }

        public PdfContentByte DirectContent { get; private set; }

        public void Close()
        {
            document.Close();
        }
    }

    public class BaseFont
    {
        public const string HELVETICA = "Helvetica";

        internal BaseFont(string name, bool bold)
        {
            Name = name;
            Bold = bold;
        }

        /// <summary>
        /// This stub ignores encoding and embedding, which in iTextSharp choose the glyph encoding
        /// and font embedding.
        /// </summary>
        public static BaseFont CreateFont(string name, string encoding, bool embedded)
        {
            return new BaseFont(name, false);
        }

        internal string Name { get; private set; }

        internal bool Bold { get; private set; }
    }
}
