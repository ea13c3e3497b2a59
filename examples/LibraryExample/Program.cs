/*
 * Drives the SmartCalc library from the console, from a calculation to finished PDFs. It sets up
 * fonts, fills one Calculation with chimney variables after reading the condition file, and prints
 * the articles, prices and weight. It then saves, changes, lists and reloads that calculation,
 * lists and checks test cases, and refills the Kaminkopf table through Worker.CheckSQLite. Finally
 * it writes an offer PDF through iText.Start and a single page built with the PDF class. The same
 * calc and prices objects carry through the steps, so the offer and the page use what the earlier
 * steps set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;
using SmartCalc.Calc;
using SmartCalc.Calc.EntityFramework;
using SmartCalc.PDFSharpLibrary;
using Settings = Kalkulationsprogramm.Properties.Settings;

namespace LibraryExample
{
    public class Program
    {
        public static void Main()
        {
            // UTF-8 without a byte-order mark, so umlauts, ø and € print correctly and no mark
            // precedes the first line.
            Console.OutputEncoding = new UTF8Encoding(false);
            // PDFsharp takes the installed fonts under Windows but needs a font resolver
            // elsewhere, here the failsafe one from its snippets.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            }
            else
            {
                GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            }
            // the program's start prepares the data files: the work copy of the article database and the save file
            new Kalkulationsprogramm.ViewModel();
            string saveFile = Settings.Default.SaveFile;
            // The trailing separator lets image names be appended directly, as in grafik +
            // "Kopfbereich.jpg" below.
            string grafik = Path.GetFullPath(Settings.Default.GrafikPath) + Path.DirectorySeparatorChar;
            // Ensures the export folder exists for both PDFs below; an existing folder is left as
            // it is.
            Directory.CreateDirectory(Settings.Default.ExportPath);

            // Kalkulation
            Calculation calc = new Calculation();
            calc.ReadXmlCondition(Settings.Default.ConditionFile);
            calc.SetVariable("Kamintyp", "RU EZ");
            calc.SetVariable("Luftschacht", "nein");
            calc.SetVariable("Durchmesser", "18");
            calc.SetVariable("Höhe", 10.33);
            // Asks for the permitted Abdeckplatte values once the preceding variables are set,
            // then sets Abdeckplatte in the next line.
            Console.WriteLine("Abdeckplatte zur Auswahl: " + string.Join(", ", calc.GetScope("Abdeckplatte")));
            calc.SetVariable("Abdeckplatte", "Beton");
            calc.SetVariable("Fertigfuß", "ja");
            calc.SetVariable("Lüftung", "links");
            calc.SetVariable("Rauchrohranschluss_EZ", "90° + 45°");
            calc.SetVariable("zusätzliche Putztür_EZ", "ja");
            calc.SetVariable("Kaminkopf", "ja");
            calc.SetVariable("Struktur Kaminkopf", "Ziegelglatt");
            calc.SetVariable("Farbe Kaminkopf", "ziegelrot");
            calc.SetVariable("Raster Kaminkopf", "100 cm");
            calc.SetVariable("Edelstahlaufsatz", "nein");
            calc.SetVariable("Darstellung", "Standard");
            // Evaluates the variables; the outcome is read below from HauptArtikel, ZusatzArtikel,
            // Stueckliste and Output.
            calc.Run();
            Console.WriteLine("Hauptartikel: " + calc.HauptArtikel + " " + calc.HauptArtikel.Description);
            foreach (Position p in calc.ZusatzArtikel)
            {
                Console.WriteLine("Zusatzartikel: " + p + " " + p.Description);
            }
            foreach (Position p in calc.Stueckliste.Values)
            {
                Console.WriteLine("Stückliste: " + p + " " + p.Description);
            }
            foreach (string message in calc.Output)
            {
                Console.WriteLine("Meldung: " + message);
            }
            Prices prices = new Prices { DiscountChimney = 10, FreightChimney = 50 };
            // The discount goes in as a percentage, 10 here, matching the printed text.
            prices.PriceChimney = calc.CalcPrice(prices.DiscountChimney);
            // Tax is 20 % of price plus freight, rounded to cents; a price of 1000 € would give
            // (1000 + 50) × 0.2 = 210 € tax and 1260 € in total.
            prices.TaxChimney = Math.Round((prices.PriceChimney + prices.FreightChimney) * 0.2M, 2);
            prices.PriceWithTaxChimney = prices.PriceChimney + prices.FreightChimney + prices.TaxChimney;
            prices.PriceChimneyTop = calc.CalcChimneyTopPrice();
            // The chimney top has no freight, so its tax is 20 % of its price alone; 300 € would
            // give 60 € tax and 360 € in total.
            prices.TaxChimneyTop = Math.Round(prices.PriceChimneyTop * 0.2M, 2);
            prices.PriceWithTaxChimneyTop = prices.PriceChimneyTop + prices.TaxChimneyTop;
            Console.WriteLine("Kamin mit 10 % Rabatt: " + prices.PriceChimney + " €, mit Fracht und Steuer: " + prices.PriceWithTaxChimney + " €");
            Console.WriteLine("Kaminkopf: " + prices.PriceChimneyTop + " €");
            Console.WriteLine("Gewicht: " + calc.CalcWeight() + " kg");

            // Speichern und Laden
            calc.SetTextVariable("Name", "Muster");
            calc.SetTextVariable("Bauvorhaben", "EFH Muster");
            calc.SetTextVariable("Kamintyp", calc.HauptArtikel.Article.Number);
            calc.SetTextVariable("Datum", DateTime.Now.ToShortDateString());
            // The first save passes 0 as ID and keeps the returned id, which the second save and
            // LoadCalc then use.
            long id = calc.SaveCalc(saveFile, 0, prices, "Beispiel");
            prices.DiscountChimney = 12;
            calc.SaveCalc(saveFile, id, prices, "Beispiel geändert");
            foreach (Save save in Worker.GetSaveList(saveFile))
            {
                Console.WriteLine("Gespeichert: " + save.ID + " " + save.Customer + ", " + save.BuildingProject + ", " + save.Chimney + ", Rabatt " + save.DiscountChimney);
            }
            Prices loadedPrices;
            Dictionary<string, double> special;
            string description;
            // Gives back a new Calculation; prices, special quantities and the save description
            // come through the out parameters.
            Calculation loaded = Worker.LoadCalc(saveFile, id, out loadedPrices, out special, out description);
            Console.WriteLine("Geladen: " + description + ", " + loaded.vars["Kamintyp"].Value + " ø" + loaded.vars["Durchmesser"].Value + ", " + loaded.vars["Höhe"].Value + " m, " + loaded.GetTextVariable("Name") + ", Rabatt " + loadedPrices.DiscountChimney);

            // Testfälle
            calc.CreateTestcase("ok", 1);
            foreach (Testcase testcase in calc.GetTestcases())
            {
                Console.WriteLine("Testfall zur Auswahl: " + testcase.ID + " " + testcase.Status + " " + testcase.Created);
            }
            foreach (Test test in Calculation.GetAllTests())
            {
                Console.WriteLine("Testfall: " + test.ID + " " + test.Kamintyp + " " + test.Durchmesser + " " + test.Hoehe + " m " + test.Status);
            }
            Worker.CheckTestcases(Settings.Default.ConditionFile);
            // Empties Kaminkopf first, so the count printed after CheckSQLite covers only rows
            // added by that call.
            using (SQLiteContext sqlite = new SQLiteContext())
            {
                sqlite.Database.ExecuteSqlCommand("DELETE FROM Kaminkopf");
            }
            Worker.CheckSQLite();
            using (SQLiteContext sqlite = new SQLiteContext())
            {
                Console.WriteLine("Kaminkopfpreise übertragen: " + sqlite.KaminkopfDbSet.Count());
            }

            // Angebot
            List<Position> positions = new List<Position> { calc.HauptArtikel };
            positions.AddRange(calc.ZusatzArtikel);
            calc.SetTextVariable("Anrede", "Frau");
            calc.SetTextVariable("Land", "A");
            calc.SetTextVariable("Plz", "1010");
            calc.SetTextVariable("Ort", "Wien");
            string offer = Path.GetFullPath(Path.Combine(Settings.Default.ExportPath, "Beispiel.pdf"));
            // The offer PDF goes to an absolute path inside the export folder, with its images
            // taken from grafik.
            iText.Start(offer, grafik, calc, prices, positions);
            Console.WriteLine("Angebot: " + offer);

            // Seite mit der Klasse PDF
            PDF pdf = new PDF();
            pdf.addPage(5, 5, 5, 5, 0);
            pdf.PicturePos(grafik + "Kopfbereich.jpg", grafik + "Grafikbereich.jpg", grafik + "Zubehoerbereich.jpg", grafik + "Fussbereich.jpg", "");
            for (int i = 0; i < 24; i++)
            {
                pdf.IntArray(1, i);
            }
            pdf.GetLinePositions(grafik + "Zubehoerbereich.jpg", false);
            int row = 1;
            foreach (Position p in positions)
            {
                pdf.place(row++, p.Description, "", p.Quantity.ToString(), p.Article.QuantityUnit, p.Article.ReferenceNumber, p.Singleprice.ToString("N2"), p.Totalprice.ToString("N2"));
            }
            pdf.CreateBox(10, 255, 100, 275, 0.5);
            pdf.addText("Materialaufstellung Muster", "Arial", 10, "bo", 5, 20, 0, 0, "l");
            pdf.CloseBox();
            pdf.Text("Gewicht: " + calc.CalcWeight() + " kg", 20, 760, "", 9, "Regular", "l");
            string page = Path.GetFullPath(Path.Combine(Settings.Default.ExportPath, "Seite.pdf"));
            pdf.savePDF(page, false);
            Console.WriteLine("Seite: " + page);
        }
    }
}
