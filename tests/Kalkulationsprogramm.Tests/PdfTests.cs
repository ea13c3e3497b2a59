/*
 * Checks PDF output at two levels. The view model's PDF method writes Angebot.pdf into the export
 * folder, and the SmartCalc PDF class draws pages, images, text and rows directly. Each file is
 * read back with PdfPig: the words of page 1 are joined by spaces, and its images are counted. The
 * offer test sets BROWSER so that opening the file creates a marker file. It also swaps GrafikPath
 * to a folder without the order form and restores it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;
using Xunit;
using Kalkulationsprogramm;
using SmartCalc.Calc;
using SmartCalc.PDFSharpLibrary;
using UglyToad.PdfPig;
using static Window;

public class PdfTests
{
    private static readonly string Offer = Path.Combine(Kalkulationsprogramm.Properties.Settings.Default.ExportPath, "Angebot.pdf");

    /// <summary>
    /// Only page 1 is read. Joining words with single spaces turns column gaps and line breaks into
    /// one space, so a table row can be matched as one phrase.
    /// </summary>
    private static string Read(string file, out int images)
    {
        using (PdfDocument document = PdfDocument.Open(file))
        {
            UglyToad.PdfPig.Content.Page page = document.GetPage(1);
            images = page.GetImages().Count();
            return string.Join(" ", page.GetWords().Select(w => w.Text));
        }
    }

    private static string Money(decimal value)
    {
        // The space is a literal after the thousands digit, so 1900 gives "1 900" with the
        // culture's decimal separator. Below 1000 a leading space is left, which Trim removes.
        return string.Format("{0:# ##0.00}", value).Trim();
    }

    [Fact]
    public void OfferIsWrittenAsPdfAndOpened()
    {
        string opened = Path.GetFullPath(Offer) + ".geoeffnet";
        // Deletes a marker left by an earlier run, so the wait below only succeeds if this run
        // opens the file.
        File.Delete(opened);
        // The test expects the opened PDF to go through the command in BROWSER with %s replaced by
        // its path. A successful open therefore creates the marker beside the offer.
        Environment.SetEnvironmentVariable("BROWSER", "touch %s.geoeffnet");
        ViewModel vm = Open();
        vm.Anrede = "Herr";
        vm.Name = "Huber";
        vm.Strasse = "Hauptstraße 1";
        vm.Plz = "4020";
        vm.Ort = "Linz";
        vm.AnbieterName = "Baustoffe Maier";
        vm.SachbearbeiterName = "Berger";

        Choose(vm, "RU EZ", "16", 9);
        vm.Fertigfuss = Pick(vm.FertigfussList, "ja");
        vm.Kaminkopf = Pick(vm.KaminkopfList, "ja");
        vm.DiscountChimney = 10;
        vm.OptionOrder = true;
        vm.PDF();
        int images;
        string text = Read(Offer, out images);
        Assert.Contains("Herr Huber", text);
        Assert.Contains("A-4020 Linz, Hauptstraße 1", text);
        Assert.Contains("Datum: " + DateTime.Now.ToShortDateString(), text);
        Assert.Contains("9 m RU EZ 16", text);
        foreach (Position p in vm.Positions)
        {
            // Each position row reads quantity, unit, reference number, single price and total
            // price, with prices formatted as in Money.
            Assert.Contains(p.Quantity + " " + p.Article.QuantityUnit + " " + p.Article.ReferenceNumber + " " + Money(p.Singleprice) + " " + Money(p.Totalprice), text);
        }
        Assert.Contains("Kaminkopf:", text);
        Assert.Contains(Money(vm.Prices.PriceWithTaxChimneyTop) + " €", text);
        Assert.Contains(Money(vm.Prices.PriceWithTaxChimney) + " €", text);
        Assert.Contains("Gewicht Kamin: ca. " + vm.WeightChimney + " kg", text);
        Assert.Contains("Bestellung", text);
        Assert.Contains("Baustoffe Maier", text);
        // With order form and prices, page 1 carries 6 images; without the order form the next
        // offer carries 4.
        Assert.Equal(6, images);
        // Polls for up to 100 × 100 ms = 10 s, because the open command may finish after PDF has
        // returned.
        for (int i = 0; i < 100 && !File.Exists(opened); i++)
        {
            Thread.Sleep(100);
        }
        Assert.True(File.Exists(opened));
        File.Delete(opened);
        // The command true does nothing, so the later PDF calls open no file.
        Environment.SetEnvironmentVariable("BROWSER", "true");

        Choose(vm, "EK", "18", 10);
        vm.Edelstahlaufsatz = Pick(vm.EdelstahlaufsatzList, "3-schalig");
        vm.OptionOrder = false;
        vm.OptionPrice = true;
        // Holding Angebot.pdf open for reading keeps PDF from overwriting it. The next line
        // therefore takes the newest Angebot*.pdf, expecting the offer under another name.
        using (new FileStream(Offer, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            vm.PDF();
        }
        string written = Directory.GetFiles(Path.GetDirectoryName(Offer), "Angebot*.pdf").OrderBy(f => File.GetLastWriteTime(f)).Last();
        text = Read(written, out images);
        Assert.Contains("10 m EK 18 Standard", text);
        Assert.Contains("Aufsatz:", text);
        Assert.Contains("3-schalig Putztür Mündungsabdeckung", text);
        // With OptionPrice set and OptionOrder cleared, the offer is expected to show no € sign,
        // no order section and not the main total.
        Assert.DoesNotContain("€", text);
        Assert.DoesNotContain("Bestellung", text);
        Assert.DoesNotContain(Money(vm.Positions[0].Totalprice), text);
        Assert.Equal(4, images);

        Choose(vm, "RU ZZ", "1814", 10);
        vm.Darstellung = Pick(vm.DarstellungList, "Einzelkomponenten");
        vm.OptionPrice = false;
        vm.SpecialStoreAdd("MK", 2);
        vm.PDF();
        text = Read(Offer, out images);
        Assert.Contains("10 m RU ZZ 18/14", text);
        foreach (Position p in vm.Positions)
        {
            Assert.Contains(p.Quantity + " " + p.Article.QuantityUnit + " " + p.Article.ReferenceNumber, text);
        }
        // A special article added by number is printed with its name, quantity and unit.
        Assert.Contains("Montagekleber 2 Stk", text);
        Assert.Contains("Kamin: " + Money(vm.Prices.PriceChimney) + " €", text);

        Choose(vm, "EK", "20", 20);
        vm.Wandabstand50 = Pick(vm.Wandabstand50List, "170-250 mm");
        vm.Darstellung = Pick(vm.DarstellungList, "Einzelkomponenten");
        vm.PDF();
        text = Read(Offer, out images);
        // With Einzelkomponenten the printed rows come from PartList instead of Positions.
        foreach (Position p in vm.PartList)
        {
            Assert.Contains(p.Quantity + " " + p.Article.QuantityUnit + " " + p.Article.ReferenceNumber, text);
        }

        // an images folder without the order form: the offer fails and leaves its file free
        string grafik = Kalkulationsprogramm.Properties.Settings.Default.GrafikPath;
        Directory.CreateDirectory("Bereiche");
        foreach (string image in Directory.GetFiles(grafik, "*bereich.jpg"))
        {
            File.Copy(image, Path.Combine("Bereiche", Path.GetFileName(image)), true);
        }
        Kalkulationsprogramm.Properties.Settings.Default.GrafikPath = "Bereiche";
        try
        {
            // With only the four area images present, the offer throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => vm.PDF());
        }
        finally
        {
            Kalkulationsprogramm.Properties.Settings.Default.GrafikPath = grafik;
        }
        // Opening with FileShare.None throws IOException if the failed PDF call still holds a
        // handle on the file.
        using (new FileStream(Offer, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
        {
        }
    }

    [Fact]
    public void PdfClassWritesPicturesTextAndTheEquipmentRows()
    {
        // Installs a resolver only when none is set, so one already set in this process is kept.
        if (GlobalFontSettings.FontResolver == null)
        {
            GlobalFontSettings.FontResolver = new FailsafeFontResolver();
        }
        string images = Path.GetFullPath(Kalkulationsprogramm.Properties.Settings.Default.GrafikPath) + Path.DirectorySeparatorChar;
        string file = Path.GetFullPath(Path.Combine(Kalkulationsprogramm.Properties.Settings.Default.ExportPath, "Seite.pdf"));
        PDF pdf = new PDF();
        // Margins of 5 mm are checked below in points: 5 / 0.3527 ≈ 14.2 pt, since 1 pt = 25.4 /
        // 72 ≈ 0.3527 mm.
        pdf.addPage(5, 5, 5, 5, 0);
        // A 40 × 20 mm image is expected at about 113.4 × 56.7 pt. The 300 × 150 mm copy is wider
        // than the page.
        pdf.addImage(images + "Kaestchen.jpg", 10, 10, 40, 20, 0);
        pdf.addImage(images + "Kaestchen.jpg", 10, 10, 300, 150, 0);
        pdf.PicturePos(images + "Kopfbereich.jpg", images + "Grafikbereich.jpg", images + "Zubehoerbereich.jpg", images + "Fussbereich.jpg", "");
        for (int i = 0; i < 24; i++)
        {
            pdf.IntArray(1, i);
        }
        pdf.GetLinePositions(images + "Zubehoerbereich.jpg", false);
        // The second row from the accessory image is expected more than 14 units below the first.
        Assert.True(pdf.GetYPosition(2) - pdf.GetYPosition(1) > 14);
        pdf.place(1, "Kamin RU EZ 16", "", "10", "m", "400101", "190,00", "1 900,00");
        pdf.Text("Angebot Huber", 10, 30, "", 12, "Bold", "l");
        pdf.savePDF(file, false);
        int count;
        string text = Read(file, out count);
        Assert.Contains("Kamin RU EZ 16 10 m 400101 190,00 1 900,00", text);
        Assert.Contains("Angebot Huber", text);
        // Two small boxes plus the four area images give 6 images.
        Assert.Equal(6, count);
        using (PdfDocument document = PdfDocument.Open(file))
        {
            Assert.Contains(document.GetPage(1).GetImages(), i => Math.Abs(i.Bounds.Width - 40 / 0.3527) < 1 && Math.Abs(i.Bounds.Height - 20 / 0.3527) < 1);
            // scaled down to the width of the page inside its margins, and kept inside them
            Assert.Contains(document.GetPage(1).GetImages(), i => Math.Abs(i.Bounds.Left - 5 / 0.3527) < 1 && Math.Abs(i.Bounds.Right - (document.GetPage(1).Width - 5 / 0.3527)) < 1);
        }

        PDF standard = new PDF();
        standard.addPage(5, 5, 5, 5, 0);
        standard.PicturePos(images + "Kopfbereich.jpg", images + "Grafikbereich.jpg", images + "Zubehoerbereich.jpg", images + "Fussbereich.jpg", "");
        standard.IntArray(12345, 0);
        standard.GetLinePositions(images + "Zubehoerbereich.jpg", false);
        // The row positions are expected to be the same after one IntArray call with 12345 and 0
        // as after the 24 calls with 1.
        Assert.Equal(pdf.GetYPosition(2), standard.GetYPosition(2));
    }
}
