// Stands in for iTextSharp's Image: a PDFsharp image placed in PDF coordinates (origin bottom left).
using PdfSharp.Drawing;

namespace iTextSharp.text
{
    public class Image
    {
        private readonly XImage image;
        private float x;
        private float y;

        private Image(XImage image)
        {
            this.image = image;
            ScaledWidth = Width;
            ScaledHeight = Height;
        }

        public static Image GetInstance(string filename)
        {
            return new Image(XImage.FromFile(filename));
        }

        public float Width { get { return image.PixelWidth; } }

        public float Height { get { return image.PixelHeight; } }

        internal float ScaledWidth { get; private set; }

        internal float ScaledHeight { get; private set; }

        public void SetAbsolutePosition(float absoluteX, float absoluteY)
        {
            x = absoluteX;
            y = absoluteY;
        }

        public void ScaleAbsolute(float newWidth, float newHeight)
        {
            ScaledWidth = newWidth;
            ScaledHeight = newHeight;
        }

        public void ScalePercent(float percent)
        {
            ScaledWidth = Width * percent / 100f;
            ScaledHeight = Height * percent / 100f;
        }

        internal void Draw(XGraphics gfx, float pageHeight)
        {
            gfx.DrawImage(image, x, pageHeight - y - ScaledHeight, ScaledWidth, ScaledHeight);
        }
    }
}
