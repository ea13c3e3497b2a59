/*
 * Builds an A4 PDF with PDFsharp by drawing images, text and framed areas onto one page graphics
 * object, whose origin is moved with saved and restored graphics states. addPage creates the page
 * and calls BeginBox, which frames the margins and moves the origin into them. CreateBox,
 * PicturePos and GetLinePositions move it further into a sub-area, while CloseBox, EndBox and
 * savePDF undo those moves. PicturePos lays out four images and records the header size, which
 * GetLinePositions then needs to place a ruled image and turn its horizontal lines into row y
 * positions. place and GetYPosition read those positions back, so the calls must run in that order
 * after faktor and IntArray have set the scale and row split.
 */
using System.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
namespace SmartCalc.PDFSharpLibrary
{
    public class PDF
    {
        //objects
        protected PdfDocument g_doc;
        protected PdfPage g_page;
        protected XGraphics pageGraphics;
        /// <summary>
        /// g_gfxBox and g_ActiveGfx are only ever assigned pageGraphics, so saving, translating or
        /// restoring through any of them changes one shared transform.
        /// </summary>
        protected XGraphics g_gfxBox;
        protected XGraphics g_ActiveGfx;
        protected XImage g_img;
        /// <summary>
        /// Current drawing area in points; checkImgSize, addImage and addAlImage fit and clamp
        /// images against its width and height, not against the page.
        /// </summary>
        protected XRect g_rec;
        protected XRect g_boxrec;
        /// <summary>
        /// Saved before the main margin translation, so restoring it in EndBox returns the page to
        /// untranslated coordinates.
        /// </summary>
        protected XGraphicsState g_state;
        /// <summary>
        /// Saved before a sub-area translation; null means no sub-area is open, which CloseBox
        /// relies on to do nothing.
        /// </summary>
        protected XGraphicsState g_boxstate;
        protected double g_t_margin;
        protected double g_l_margin;
        protected double g_r_margin;
        protected double g_b_margin;
        private double KopftextWidth;
        private double KopftextHeight;
        /// <summary>
        /// Number of rows each gap between detected lines is split into, indexed by gap (line index
        /// minus two); IntArray can make this the same array as sDruckPositionen.
        /// </summary>
        private int[] Teilung = new int[500];
        /// <summary>
        /// When true, GetLinePositions derives each row count from the gap height instead of taking
        /// it from IntArray.
        /// </summary>
        private bool posdefault = false;
        /// <summary>
        /// Row y positions in points; filling starts at index 1, so index 0 stays 0.
        /// </summary>
        private double[] Position = new double[500];
        /// <summary>
        /// Y of each detected line; index 0 is never written and stays 0, so the first gap is
        /// measured from the area top.
        /// </summary>
        private double[] Line = new double[500];
        private double[] Dif = new double[500];
        private int[] sDruckPositionen = new int[500];
        /// <summary>
        /// Next free index in Position; it is never reset, so a second GetLinePositions call
        /// appends after the first call's rows.
        /// </summary>
        private int pos = 1;
        /// <summary>
        /// Main box size in points, stored before the border offset; CreateBox clamps its corners
        /// to it.
        /// </summary>
        protected double g_MainBox_width;
        protected double g_MainBox_height;
        private double g_page_width;
        private double g_page_height;

        /// <summary>
        /// Scale applied to image sizes in PicturePos and to line and row positions in
        /// GetLinePositions; defaults to 1.
        /// </summary>
        private double Faktor = 1;

        public PDF()
        {
            //init required pdfsharp objects
            g_doc = new PdfDocument();
        }

        protected void BeginBox(double rmargin, double lmargin, double tmargin, double bmargin, double border)
        {
            // Margins arrive in millimetres and are converted here, so the page size and the box
            // use points from this point on.
            rmargin = mmToPoint(rmargin);
            lmargin = mmToPoint(lmargin);
            tmargin = mmToPoint(tmargin);
            bmargin = mmToPoint(bmargin);

            // Example on A4 (about 595 x 842 points) with 20 mm left and right margins: each is
            // about 56.7 points, giving a width of about 481.6.
            double width = g_page_width - (lmargin + rmargin);
            double height = g_page_height - (tmargin + bmargin);

            g_MainBox_width = width;
            g_MainBox_height = height;

            g_rec = new XRect(lmargin, tmargin, width, height);

            XPen pen;

            // A zero or negative border draws the frame in white, so no visible frame appears on a
            // white page.
            if (border > 0)
                pen = new XPen(XColors.Black, border);
            else
                pen = new XPen(XColors.White, border);




            // Shifts the frame right and down by the border width; the stored main box size does
            // not include this shift.
            g_rec.Offset(border, border);       // i want a border which can be set by user, so going one border to the right and move up... else the border vanish .. 

            pageGraphics.DrawRectangle(pen, g_rec);

            // Must be saved before the translation so EndBox can undo it.
            g_state = pageGraphics.Save();         // save the current graphics state

            // From here on, coordinates passed to drawing calls are relative to the top-left of
            // the margin box.
            pageGraphics.TranslateTransform(g_rec.X, g_rec.Y);

            g_ActiveGfx = pageGraphics;        // set active gfx to main box

        }

        protected void EndBox(XGraphics gfx)
        {
            // With no saved state, a state is saved and then restored at once, so restoring does
            // not move the page.
            if (g_state == null)
                g_state = pageGraphics.Save();

            // Restoring a state also discards any sub-area states saved after it, so an open
            // CreateBox translation is undone as well.
            gfx.Restore(g_state);
        }

        protected double mmToPoint(double mm)
        {
            // Divides by the millimetres in one point; for example 10 mm becomes about 28.35
            // points.
            double points = mm / 0.3527;

            return points;
        }

        ///////////////////// START PUBLIC FUNCTIONS ////////////////////

        // adds a page to the pdf 
        public void addPage(double rmargin, double lmargin, double tmargin, double bmargin, double border)
        {
            // Undoes the previous page's margin translation before the new page and graphics
            // object replace it.
            if (pageGraphics != null)
            {
                EndBox(pageGraphics);
            }

            //set the margins
            g_r_margin = rmargin;
            g_l_margin = lmargin;
            g_t_margin = tmargin;
            g_b_margin = bmargin;

            //create a new page and graphics object for it
            g_page = g_doc.AddPage();
            // Page size is fixed to A4 regardless of the margins passed in.
            g_page.Size = PageSize.A4;
            pageGraphics = XGraphics.FromPdfPage(g_page);
            g_ActiveGfx = pageGraphics;

            // Read after FromPdfPage so BeginBox measures the margin box against this page's real
            // size.
            g_page_width = pageGraphics.PageSize.Width;
            g_page_height = pageGraphics.PageSize.Height;

            BeginBox(rmargin, lmargin, tmargin, bmargin, border);
        }
        public void faktor(double wert)
        {
            Faktor = wert;
        }
        public void PicturePos(string KopfPath, string GrafikPath, string ZubehörPath, string FussbereichPath, string sDruck)
        {
            string[] path = { KopfPath, GrafikPath, ZubehörPath, FussbereichPath };

            #region Kopf
            //Bild-----------------------------------------------------------
            XImage imgKopf = XImage.FromFile(path[0]);
            // Width is the point width rescaled by 1553/1540 and then Faktor; for example a point
            // width of 400 gives about 403.4. Both values are kept for GetLinePositions.
            KopftextWidth = 1553 / (1540 / imgKopf.PointWidth) * Faktor;
            KopftextHeight = imgKopf.PointHeight * Faktor;
            XRect recKopf = new XRect(0, 0, KopftextWidth, KopftextHeight);
            #endregion

            #region Zubehörbereich
            //Bild-----------------------------------------------------------
            XImage imgZubehoer = XImage.FromFile(path[2]);
            double CBWidth = imgZubehoer.PointWidth * Faktor; //Zubehörbereich
            double CBHeight = imgZubehoer.PointHeight * Faktor;
            // Right-aligned to the header width and placed directly below the header.
            XRect recZubehoer = new XRect(KopftextWidth - CBWidth, KopftextHeight, CBWidth, CBHeight);
            #endregion

            #region Grafikbereich

            //Bild-----------------------------------------------------------
            XImage imgGrafik = XImage.FromFile(path[1]);
            double GBWidth = imgGrafik.PointWidth * Faktor; //Grafikbereich
            double GBHeight = imgGrafik.PointHeight * Faktor;
            // Centred horizontally in the space left of the accessory area and vertically within
            // the accessory area's height; for example header 403, accessory 100 and graphic 200
            // wide give x = 51.5.
            XRect recGrafik = new XRect((KopftextWidth - CBWidth - GBWidth) / 2, (CBHeight - GBHeight) / 2 + KopftextHeight, GBWidth, GBHeight);

            #endregion

            #region Fussbereich
            //Bild-----------------------------------------------------------
            XImage imgFuss = XImage.FromFile(path[3]);
            double FBWidth = imgFuss.PointWidth * Faktor; //Fussbereich
            double FBHeight = imgFuss.PointHeight * Faktor;
            // Placed at the left edge below the accessory area; the 12 used as width does not
            // limit the drawing, because imgPos always draws at the image's own size.
            XRect recFuss = new XRect(0, KopftextHeight + CBHeight, 12, FBHeight);

            #endregion

            // The order matches the path array, so each image is drawn into its own rectangle.
            XRect[] recs = new XRect[4] { recKopf, recGrafik, recZubehoer, recFuss };

            for (int i = 0; i < 4; i++)
            {
                // Closes the previous area first so each translation starts from the margin box
                // origin rather than stacking on the last one.
                CloseBox();
                g_rec = recs[i];

                g_gfxBox = pageGraphics;

                // The state is saved before translating, so CloseBox can return to the margin box
                // coordinates.
                g_boxstate = g_gfxBox.Save();

                g_gfxBox.TranslateTransform(g_rec.X, g_rec.Y);

                g_ActiveGfx = g_gfxBox;
                imgPos(path[i], Faktor);
            }
            // Closes the footer area, leaving the margin box translation active.
            CloseBox();

        }
        public void IntArray(int wert, int element)
        {
            // The value 12345 only switches on automatic row counts and stores nothing; any other
            // value is stored as the row count of gap index element.
            if (wert == 12345)
            {
                posdefault = true;
            }
            else
            {
                sDruckPositionen[element] = wert;
                // Teilung then refers to sDruckPositionen itself, so row counts written later by
                // GetLinePositions also land in that array.
                Teilung = sDruckPositionen;
            }
        }
        public void GetLinePositions(string ImagePath, bool showpositions)
        {
            #region Drucker
            #region Bild
            //Bild-----------------------------------------------------------
            XImage img = XImage.FromFile(ImagePath);
            // The image is right-aligned to the header width and placed below it, so PicturePos
            // must have run to set KopftextWidth and KopftextHeight.
            double BildWidth = img.PointWidth;
            double BildHeight = img.PointHeight;
            #endregion

            #region Bereich
            //Bereich--------------------------------------------------------
            g_rec = new XRect(KopftextWidth - BildWidth, KopftextHeight, BildWidth, BildHeight);
            g_gfxBox = pageGraphics;

            // This area is left open, so the translation stays active and later place and Text
            // calls draw relative to its top-left until CloseBox runs.
            g_boxstate = g_gfxBox.Save();

            g_gfxBox.TranslateTransform(g_rec.X, g_rec.Y);

            g_ActiveGfx = g_gfxBox;
            #endregion

            Bitmap bitmap = new Bitmap(ImagePath);
            g_img = XImage.FromFile(ImagePath);
            int lineIndex = 0;
            // Scans one pixel column (x = 640) from row 50 down, stopping 3 rows early so the
            // reads at i + 1 and i + 2 stay inside the bitmap.
            for (double i = 50; i < bitmap.Height - 3; i++)
            {
                // Converts a pixel row to points by dividing by pixels per point and truncating;
                // for example row 300 in a 1200-pixel-high image of 600 points gives 150.
                int pointY = (int)(i / ((double)bitmap.Height / g_img.PointHeight));
                string color;
                color = bitmap.GetPixel(640, (int)i).ToString();
                // A line is detected where an opaque white pixel is followed by two non-white
                // pixels, so each line counts once, at its top edge.
                if (color == "Color [A=255, R=255, G=255, B=255]")
                {
                    color = bitmap.GetPixel(640, (int)i + 1).ToString();
                    if (color != "Color [A=255, R=255, G=255, B=255]")
                    {
                        color = bitmap.GetPixel(640, (int)i + 2).ToString();
                        if (color != "Color [A=255, R=255, G=255, B=255]")
                        {
                            lineIndex++;
                            Line[lineIndex] = pointY * Faktor;
                            // Gap from the previous line; for the first line this is the distance
                            // from the area top, because Line[0] is 0.
                            Dif[lineIndex] = Line[lineIndex] - Line[lineIndex - 1];

                            // The gap above the first line is skipped, so rows exist only between
                            // detected lines.
                            if (lineIndex >= 2)
                            {
                                // Gaps over 95, 75, 40 and 30 points give 5, 4, 3 and 2 rows, and
                                // anything smaller gives 1; without automatic mode, the counts
                                // from IntArray are used.
                                if (Dif[lineIndex] > 95 && posdefault)
                                {
                                    Teilung[lineIndex - 2] = 5;
                                }
                                else if (Dif[lineIndex] > 75 && posdefault)
                                {
                                    Teilung[lineIndex - 2] = 4;
                                }
                                else if (Dif[lineIndex] > 40 && posdefault)
                                {
                                    Teilung[lineIndex - 2] = 3;
                                }
                                else if (Dif[lineIndex] > 30 && posdefault)
                                {
                                    Teilung[lineIndex - 2] = 2;
                                }
                                else if (Dif[lineIndex] <= 30 && posdefault)
                                {
                                    Teilung[lineIndex - 2] = 1;
                                }
                                // Turns the gap into a row height; a row count of 0 makes the loop
                                // below add no positions.
                                Dif[lineIndex] = Dif[lineIndex] / Teilung[lineIndex - 2];
                                for (double part = Teilung[lineIndex - 2]; part >= 1; part--)
                                {
                                    // Rows are filled from the top of the gap down, centred and
                                    // moved 4.8 points (scaled) towards the baseline; for example
                                    // lines at 100 and 180 give 4 rows of 20, at 114.8, 134.8,
                                    // 154.8 and 174.8.
                                    Position[pos] = Line[lineIndex] - ((part - 1) * Dif[lineIndex]) - Dif[lineIndex] / 2 + 4.8 * Faktor;
                                    if (showpositions)
                                    {
                                        // Debug labels are right-aligned 20 points left of the
                                        // area, so they sit outside it.
                                        Text("pos. " + pos.ToString(), -20, Position[pos], "", 8, "Bold", "r");
                                    }
                                    pos++;
                                }
                            }
                        }
                    }
                }
            }
            bitmap.Dispose();
            #endregion
        }

        public double GetYPosition(int position)
        {
            // Returns a value filled by GetLinePositions; index 0, or any index not yet filled,
            // returns 0.
            return Position[position];
        }

        public void addImage(string imgpath, double x_pos, double y_pos, double width, double height, double pOfSize)
        {
            // Position and explicit size are in millimetres, and pOfSize is a percentage, with 0
            // meaning 100.
            x_pos = mmToPoint(x_pos);
            y_pos = mmToPoint(y_pos);

            if (pOfSize == 0)
                pOfSize = 100;

            double ns_width;        // new width
            double ns_height;       // new height
            double ratio;

            g_img = XImage.FromFile(imgpath);

            // If either size is 0, the image's own point size scaled by the percentage is used
            // instead.
            if (width == 0 || height == 0)
            {
                width = (g_img.PointWidth * (pOfSize / 100));
                height = (g_img.PointHeight * (pOfSize / 100));
                ratio = checkImgSize(g_img, width, height);
            }
            else
            {
                width = mmToPoint(width);
                height = mmToPoint(height);
                width = width * (pOfSize / 100);
                height = height * (pOfSize / 100);

                ratio = checkImgSize(g_img, width, height);
            }

            // The ratio from checkImgSize only shrinks, so the image fits inside g_rec while
            // keeping its proportions.
            ns_width = width * ratio;
            ns_height = height * ratio;

            //check if position out of area

            if (ns_width + x_pos > g_rec.Width)
                x_pos = g_rec.Width - ns_width;

            // Pulls the image back so it ends at the area's right or bottom edge; the position
            // becomes negative if the image is larger than the area.
            if (ns_height + y_pos > g_rec.Height)
                y_pos = g_rec.Height - ns_height;


            // Draws through pageGraphics, so any open area translation applies.
            pageGraphics.DrawImage(g_img, x_pos, y_pos, ns_width, ns_height);


        }
        public void addAlImage(string imgpath, string align, double width, double height, double pOfSize)
        {
            double nx_pos;
            double ny_pos;

            if (pOfSize == 0)
                pOfSize = 100;

            double ns_width;        // new width
            double ns_height;       // new height
            double ratio;

            // Sizing follows addImage, but the position comes from an alignment code rather than
            // coordinates.
            g_img = XImage.FromFile(imgpath);

            if (width == 0 || height == 0)
            {
                width = (g_img.PointWidth * (pOfSize / 100));
                height = (g_img.PointHeight * (pOfSize / 100));
                ratio = checkImgSize(g_img, width, height);
            }
            else
            {
                width = mmToPoint(width);
                height = mmToPoint(height);
                width = width * (pOfSize / 100);
                height = height * (pOfSize / 100);

                ratio = checkImgSize(g_img, width, height);
            }



            ns_width = width * ratio;
            ns_height = height * ratio;



            // The first letter picks the vertical position (t, c, b) and the second the horizontal
            // one (l, c, r), relative to the current area's origin.
            switch (align)
            {
                case "tc":
                    nx_pos = 0 + g_rec.Width / 2 - (ns_width / 2);
                    ny_pos = 0;
                    break;
                case "cc":
                    nx_pos = 0 + g_rec.Width / 2 - (ns_width / 2);
                    ny_pos = 0 + g_rec.Height / 2 - (ns_height / 2);
                    break;
                case "bc":
                    nx_pos = 0 + g_rec.Width / 2 - (ns_width / 2);
                    ny_pos = 0 + g_rec.Height - (ns_height);
                    break;
                case "tl":
                    nx_pos = 0;
                    ny_pos = 0;
                    break;
                case "cl":
                    nx_pos = 0;
                    ny_pos = 0 + g_rec.Height / 2 - (ns_height / 2);
                    break;
                case "bl":
                    nx_pos = 0;
                    ny_pos = 0 + g_rec.Height - (ns_height);
                    break;
                case "tr":
                    nx_pos = 0 + g_rec.Width - (ns_width);
                    ny_pos = 0;
                    break;
                case "cr":
                    nx_pos = 0 + g_rec.Width - (ns_width);
                    ny_pos = 0 + g_rec.Height / 2 - (ns_height / 2);
                    break;
                case "br":
                    nx_pos = 0 + g_rec.Width - (ns_width);
                    ny_pos = 0 + g_rec.Height - (ns_height);
                    break;
                // Stretches the image to the whole area, ignoring its proportions.
                case "fp":
                    nx_pos = 0;
                    ny_pos = 0;
                    ns_width = g_rec.Width;
                    ns_height = g_rec.Height;
                    break;
                // Unknown codes centre the image like "cc".
                default:
                    nx_pos = 0 + g_rec.Width / 2 - (ns_width / 2);
                    ny_pos = 0 + g_rec.Height / 2 - (ns_height / 2);
                    break;

            }

            g_ActiveGfx.DrawImage(g_img, nx_pos, ny_pos, ns_width, ns_height);

        }
        public void addText(string txt, string font, double fsize, string fonts, double x_pos, double y_pos, double width, double height, string align)
        {

            XFontStyle fstyle;

            XFont xfont;
            XRect rec;
            XStringFormat stringAlign = new XStringFormat();

            #region Box, pos
            // Only the box size is converted from millimetres; x_pos and y_pos are used as points.
            if (width != 0 && height != 0)
            {
                width = mmToPoint(width);
                height = mmToPoint(height);


                // y_pos is taken as the box's bottom edge, so the top is y_pos minus the height,
                // clamped at 0; for example 100 with 10 mm gives about 71.65.
                double ny_pos = y_pos - height;

                if (ny_pos < 0)
                    y_pos = 0;
                else
                    y_pos = ny_pos;

                rec = new XRect(x_pos, y_pos, width, height);

            }
            else
            {
                rec = new XRect();
            }
            #endregion

            #region style

            // Two-letter style codes, with unknown codes falling back to regular.
            switch (fonts)
            {
                case "re":
                    fstyle = XFontStyle.Regular;
                    break;
                case "bo":
                    fstyle = XFontStyle.Bold;
                    break;
                case "it":
                    fstyle = XFontStyle.Italic;
                    break;
                case "bi":
                    fstyle = XFontStyle.BoldItalic;
                    break;
                case "ul":
                    fstyle = XFontStyle.Underline;
                    break;
                case "so":
                    fstyle = XFontStyle.Strikeout;
                    break;
                default:
                    fstyle = XFontStyle.Regular;
                    break;
            }


            // Fonts are encoded as WinAnsi.
            XPdfFontOptions fontoptions = new XPdfFontOptions(PdfFontEncoding.WinAnsi, PdfFontEmbedding.Default);
            xfont = new XFont(font, fsize, fstyle, fontoptions);


            #endregion
            #region stringalign
            // Every case puts text at the bottom of the box and changes only the horizontal
            // alignment.
            switch (align)
            {
                case "l":
                    stringAlign.LineAlignment = XLineAlignment.Far;
                    stringAlign.Alignment = XStringAlignment.Near;
                    break;
                case "c":
                    stringAlign.LineAlignment = XLineAlignment.Far;
                    stringAlign.Alignment = XStringAlignment.Center;
                    break;
                case "r":
                    stringAlign.LineAlignment = XLineAlignment.Far;
                    stringAlign.Alignment = XStringAlignment.Far;
                    break;
                default:
                    stringAlign.LineAlignment = XLineAlignment.Far;
                    stringAlign.Alignment = XStringAlignment.Near;
                    break;
            }
            #endregion

            // Without a box, the text is drawn at the point and alignment is not applied.
            if (width == 0 || height == 0)
                g_ActiveGfx.DrawString(txt, xfont, XBrushes.Black, x_pos, y_pos);
            else
                g_ActiveGfx.DrawString(txt, xfont, XBrushes.Black, rec, stringAlign);
        }


        public void Text(string Text, double xpos, double ypos, string font, double size, string style, string alignment)
        {
            // The font argument is overwritten, so every call draws in Arial.
            font = "Arial";
            XFontStyle fontStyle;
            switch (style)
            {
                case "Regular": fontStyle = XFontStyle.Regular; break;
                case "Bold": fontStyle = XFontStyle.Bold; break;
                default: fontStyle = XFontStyle.Regular; break;
            }
            XFont xfont = new XFont(font, size, fontStyle);
            XBrush brush = XBrushes.Black;
            XStringFormat stringAlign = new XStringFormat();
            // Text sits on its baseline at ypos, and "r" makes the text end at xpos rather than
            // start there.
            switch (alignment)
            {
                case "l": stringAlign.Alignment = XStringAlignment.Near; stringAlign.LineAlignment = XLineAlignment.BaseLine; break;
                case "r": stringAlign.Alignment = XStringAlignment.Far; stringAlign.LineAlignment = XLineAlignment.BaseLine; break;
                default: stringAlign.Alignment = XStringAlignment.Near; stringAlign.LineAlignment = XLineAlignment.BaseLine; break;
            }
            // Uses pageGraphics, so positions are relative to whatever translation is active,
            // usually the area left open by GetLinePositions.
            pageGraphics.DrawString(Text, xfont, brush, new XPoint(xpos, ypos), stringAlign);
        }

        public void place(int position, string Bezeichnung, string AbdeckPlatte, string Menge, string Einheit, string Bestellnummer, string Preis, string Gesamt)
        {
            #region Bezeichnung
            // Names of 33 or more characters get a smaller font so they fit the column.
            if (Bezeichnung.Length >= 33)
                Text(Bezeichnung, -13.6, Position[position], "", 8.8, "Regular", "l");
            else
                Text(Bezeichnung, -13.6, Position[position], "", 9.3, "Regular", "l");
            #endregion

            // The cover-plate text goes 5 points below the row baseline, in a smaller font.
            Text(AbdeckPlatte, -12.6, Position[position] + 5, "", 6.6, "", "");
            Text(Menge, 172, Position[position], "", 8, "", "r");
            Text(Einheit, 178, Position[position], "", 8, "", "");
            // Order numbers of 13 or more characters are drawn one size smaller.
            if (Bestellnummer.Length >= 13)
                Text(Bestellnummer, 196, Position[position], "", 7, "", "");
            else
                Text(Bestellnummer, 196, Position[position], "", 8, "", "");
            Text(Preis, 290, Position[position], "", 8, "", "r");
            Text(Gesamt, 335.6, Position[position], "", 8, "", "r");
        }

        public void CreateBox(double TLeftCorner_x, double TLeftCorner_y, double BRightCorner_x, double BRightCorner_y, double border)
        {
            TLeftCorner_x = mmToPoint(TLeftCorner_x);
            TLeftCorner_y = mmToPoint(TLeftCorner_y);
            BRightCorner_x = mmToPoint(BRightCorner_x);
            BRightCorner_y = mmToPoint(BRightCorner_y);



            // Corners in millimetres are clamped to the main box size, so a sub-area can't reach
            // past the margins; a top-left beyond the bottom-right gives negative width or height.
            if (TLeftCorner_x > g_MainBox_width)
                TLeftCorner_x = g_MainBox_width;

            if (TLeftCorner_y > g_MainBox_height)
                TLeftCorner_y = g_MainBox_height;

            if (BRightCorner_x > g_MainBox_width)
                BRightCorner_x = g_MainBox_width;

            if (BRightCorner_y > g_MainBox_height)
                BRightCorner_y = g_MainBox_height;




            // Closes any open area first, so the new rectangle is measured from the margin box
            // origin.
            CloseBox();

            double width = BRightCorner_x - TLeftCorner_x;
            double height = BRightCorner_y - TLeftCorner_y;

            XPen pen;

            // A zero border draws the frame in white.
            if (border == 0)
                pen = new XPen(XColors.White);
            else
                pen = new XPen(XColors.Black, border);

            g_rec = new XRect(TLeftCorner_x, TLeftCorner_y, width, height);

            g_gfxBox = pageGraphics;

            g_gfxBox.DrawRectangle(pen, g_rec);

            // Saved after drawing the frame, so the frame is placed in margin box coordinates and
            // only later content is translated.
            g_boxstate = g_gfxBox.Save();

            g_gfxBox.TranslateTransform(g_rec.X, g_rec.Y);


            g_ActiveGfx = g_gfxBox;
        }

        public void CloseBox()
        {
            // Does nothing when no area is open; clearing the state afterwards makes repeated
            // calls harmless.
            if (g_boxstate != null)
            {
                g_ActiveGfx.Restore(g_boxstate);

                g_boxstate = null;
            }
        }

        public void savePDF(string spath, bool show)
        {
            // Undoes the margin translation, and with it any open area, before saving.
            if (pageGraphics != null)
            {
                EndBox(pageGraphics);
            }

            g_doc.Save(spath);
        }
        public void imgPos(string ImagePath, double faktor)
        {
            double width;
            double height;
            Bitmap bitmap = new Bitmap(ImagePath);
            g_img = XImage.FromFile(ImagePath);

            width = g_img.PointWidth * faktor;
            height = g_img.PointHeight * faktor;

            // A bitmap exactly 1540 pixels wide gets its width rescaled by 1553/1540, and one
            // exactly 1567 pixels high gets its height rescaled by 1569/1567; for example a point
            // width of 369.6 becomes about 372.7.
            if (bitmap.Width == 1540)
                width = 1553 / (bitmap.Width / g_img.PointWidth) * faktor;
            if (bitmap.Height == 1567)
                height = 1569 / (bitmap.Height / g_img.PointHeight) * faktor;
            bitmap.Dispose();

            // Drawn at the active area's origin, so the caller must have translated to the target
            // rectangle first.
            g_ActiveGfx.DrawImage(g_img, 0, 0, width, height);


        }
        /// <summary>
        /// Returns the factor that shrinks width and height to fit g_rec, or 1 when both already
        /// fit, so images are never enlarged.
        /// </summary>
        protected double checkImgSize(XImage img, double width, double height)       // width & height must be in points
        {

            // A zero size falls back to the image's own point size.
            if (width == 0 || height == 0)
            {
                width = img.PointWidth;
                height = img.PointHeight;
            }

            double DifW;
            double DifH;

            if (width > g_rec.Width)
            {
                DifW = width - g_rec.Width;
            }
            else
            {
                DifW = 0;
            }


            if (height > g_rec.Height)
            {
                DifH = height - g_rec.Height;
            }
            else
            {
                DifH = 0;
            }


            // The axis with the larger overflow sets the scale; for example a 200 x 100 area and a
            // 300 x 120 image overflow by 100 and 20, giving 200/300, so the image becomes 200 x
            // 80.
            if (DifW > DifH)
            {
                return g_rec.Width / width;
            }
            else if (DifW < DifH)
            {
                return g_rec.Height / height;
            }
            else if (DifW == DifH)
            {
                // Equal nonzero overflow scales by height; equal zero overflow means both fit and
                // returns 1.
                if (DifW != 0)
                {
                    return g_rec.Height / height;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }
        }
    }
}
