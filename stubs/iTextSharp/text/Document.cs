// Stands in for iTextSharp's Document, Rectangle, PageSize and Element: the pages are PDFsharp pages.
using System;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

namespace iTextSharp.text
{
    public class Rectangle
    {
        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; private set; }

        internal float Height { get; private set; }
    }

    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(595, 842);
    }

    public static class Element
    {
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_RIGHT = 2;
    }

    public class Document
    {
        private readonly PdfDocument pdf = new PdfDocument();
        private XGraphics graphics;

        public Document(Rectangle pageSize)
        {
            PageSize = pageSize;
            // iTextSharp brings its own fonts; PDFsharp takes those of Windows under Windows and needs a resolver elsewhere
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            }
            else if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            }
        }

        internal Rectangle PageSize { get; private set; }

        internal Stream Output { get; set; }

        // The page being written; a new one is begun by the first drawing after NewPage
        internal XGraphics Graphics
        {
            get
            {
                if (graphics == null)
                {
                    PdfPage page = pdf.AddPage();
                    page.Width = XUnit.FromPoint(PageSize.Width);
                    page.Height = XUnit.FromPoint(PageSize.Height);
                    graphics = XGraphics.FromPdfPage(page);
                }
                return graphics;
            }
        }

        /// <summary>
        /// Opening does nothing in this stub, unlike iTextSharp, where content can only be added
        /// after Open; here the first drawing begins a page.
        /// </summary>
        public void Open()
        {
        }

        public bool Add(Image image)
        {
            image.Draw(Graphics, PageSize.Height);
            return true;
        }

        public bool NewPage()
        {
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
            return true;
        }

        public void Close()
        {
            if (Output == null)
            {
                return;
            }
            NewPage();
            // The output stream stays open after saving here, whereas iTextSharp's Close also
            // closes it by default.
            pdf.Save(Output, false);
            Output = null;
        }
    }
}
