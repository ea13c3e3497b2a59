/*
 * Holds one calculation as plain auto-properties with no logic of its own: the chosen options as
 * text, customer and supplier details, net, tax and gross amounts for separate components, and the
 * resulting position lists and test data. Nothing is computed or checked here, so selections and
 * amounts stay consistent only through the code that fills and reads them.
 */
using System;
using System.Collections.Generic;

namespace Kalkulationsprogramm.Models
{
    public class Calculation
    {
        /// <summary>
        /// Every selection is a string, including numeric-looking ones such as height and discount,
        /// so any parsing or validation happens wherever these values are read.
        /// </summary>
        public string Kamintyp { get; set; }
        public string Durchmesser { get; set; }
        public string Kaminhoehe { get; set; }
        public string Rabatt { get; set; }
        public string Fertigfuss { get; set; }
        public string Lueftung { get; set; }
        public string ThermoTrennsteine { get; set; }
        public string Rauchrohranschluss { get; set; }
        public string RauchrohranschlussGR { get; set; }
        public string RauchrohranschlussKL { get; set; }
        public string Rauchrohranschluss90EZ { get; set; }
        public string Rauchrohranschluss90GR { get; set; }
        public string Rauchrohranschluss90KL { get; set; }
        public string Putztuer { get; set; }
        public string PutztuerGR { get; set; }
        public string PutztuerKL { get; set; }
        public string Brennwertgeraet { get; set; }
        public string Abdeckplatte { get; set; }
        public string Kaminkopf { get; set; }
        public string KaminkopfStruktur { get; set; }
        public string KaminkopfFarbe { get; set; }
        public string KaminkopfRabatt { get; set; }
        public string KaminkopfRaster { get; set; }
        public string Edelstahlaufsatz { get; set; }
        public string Bewehrungsset { get; set; }
        public string EdelstahlaufsatzBauhoehe { get; set; }
        public string EdelstahlaufsatzPutztuer { get; set; }
        public string EdelstahlaufsatzMuendungsabdeckung { get; set; }
        public string Montageart { get; set; }
        public string Putztueranschluss { get; set; }
        public string RauchrohranschlussES { get; set; }
        public string RAVerlaengerung { get; set; }
        public string Dachdurchfuehrung { get; set; }
        public string Muendungsabdeckung { get; set; }
        public string Wandabstand50 { get; set; }
        public string Anschlussrosette { get; set; }
        public string Wandabstand75 { get; set; }
        public string Darstellung { get; set; }
        /// <summary>
        /// The result lists start as null; a caller must assign a list before adding to it or
        /// reading from it.
        /// </summary>
        public List<SmartCalc.Calc.Position> Positions { get; set; }
        public List<SmartCalc.Calc.Position> PartList { get; set; }
        public List<SmartCalc.Calc.Position> SpecialList { get; set; }
        public List<SmartCalc.Calc.EntityFramework.Testcase> Testcases { get; set; }
        public List<string> Status { get; set; }
        /// <summary>
        /// This is the only property with an initializer. The decimal amounts start at zero by the
        /// language default, and every string and list property starts null.
        /// </summary>
        public double KaminGewicht { get; set; } = 0.0;
        /// <summary>
        /// Net, tax and gross are independent decimals with no derivation between them in this
        /// class, while the freight value stored beside them is text rather than a number.
        /// </summary>
        public decimal KaminkopfNetto { get; set; }
        public string KaminkopfFracht { get; set; }
        public decimal KaminkopfSteuer { get; set; }
        public decimal KaminkopfBrutto { get; set; }
        public decimal EdelstahlaufsatzNetto { get; set; }
        public decimal EdelstahlaufsatzSteuer { get; set; }
        public decimal EdelstahlaufsatzBrutto { get; set; }
        public decimal KaminNetto { get; set; }
        public string KaminFracht { get; set; }
        public decimal KaminSteuer { get; set; }
        public decimal KaminBrutto { get; set; }
        public string Anrede { get; set; }
        public string Name { get; set; }
        public string Strasse { get; set; }
        public string Land { get; set; }
        public string Plz { get; set; }
        public string Ort { get; set; }
        public string Bauvorhaben { get; set; }
        public string Telefon { get; set; }
        public string Datum { get; set; }
        public string AnbieterName { get; set; }
        public string AnbieterAdresse { get; set; }
        public string AnbieterOrt { get; set; }
        public string AnbieterTelefon { get; set; }
        public string Sachbearbeiter { get; set; }
        /// <summary>
        /// Untyped System.Array, unlike the typed lists above, so its element type is known only to
        /// the code that fills it; SpecialString next to it is a separate text value that is not
        /// kept in step with it.
        /// </summary>
        public Array Special { get; set; }
        public string SpecialString { get; set; }
        public string Teststatus { get; set; }
        /// <summary>
        /// Item equality compares only Name, so Contains or IndexOf on these lists match items by
        /// Name and ignore their Code.
        /// </summary>
        public Dictionary<string, List<Item>> AllScopes { get; set; }
        /// <summary>
        /// Durchmesser equality compares only Code, so Contains or IndexOf on this list match
        /// entries by Code and ignore the label and size fields.
        /// </summary>
        public List<Durchmesser> DurchmesserList { get; set; }

    }
}
