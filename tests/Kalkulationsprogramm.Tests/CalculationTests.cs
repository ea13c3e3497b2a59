/*
 * Checks the chimney calculation in two ways: through the window's view model, and directly
 * through a Calculation engine loaded from the configured condition file. Run builds an engine,
 * has each name/value pair accepted by SetVariable, and then runs it. The view-model tests use
 * helpers from Window to pick a type, diameter and height. They then set options, discounts and
 * freight, call Recalc, and read Positions, PartList and Prices. The Programm collection is shared
 * with SaveTests, so xUnit runs none of these tests in parallel with those. One test briefly edits
 * the work database and restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Xunit;
using Kalkulationsprogramm;
using Kalkulationsprogramm.Models;
using SmartCalc.Calc;
using SmartCalc.Calc.EntityFramework;
using static Window;
using Calculation = SmartCalc.Calc.Calculation;

[Collection("Programm")]
public class CalculationTests
{
    /// <summary>
    /// Keeps the order of the positions, so Assert.Equal against an array also checks the order in
    /// which the articles are listed.
    /// </summary>
    private static List<string> Numbers(List<Position> positions)
    {
        return positions.Select(p => p.Article.Number).ToList();
    }

    /// <summary>
    /// The variables alternate name, value, name, value. An odd count makes variables[i + 1] throw,
    /// and a name that is not a string fails the cast.
    /// </summary>
    internal static Calculation Run(params object[] variables)
    {
        Calculation calc = new Calculation();
        calc.ReadXmlCondition(Kalkulationsprogramm.Properties.Settings.Default.ConditionFile);
        for (int i = 0; i < variables.Length; i += 2)
        {
            // The variable name is the failure message, so a value that SetVariable rejects points
            // straight at its variable.
            Assert.True(calc.SetVariable((string)variables[i], variables[i + 1]), (string)variables[i]);
        }
        calc.Run();
        return calc;
    }

    [Fact]
    public void DealerCalculatesChimneysOfEveryKind()
    {
        ViewModel vm = Open();

        // RU EZ heights go in thirds of a metre, so 8.4 m becomes the nearest step, 8.33. That
        // value is the quantity of the first position.
        Choose(vm, "RU EZ", "18", 8.4);
        vm.Fertigfuss = Pick(vm.FertigfussList, "ja");
        vm.Kaminkopf = Pick(vm.KaminkopfList, "ja");
        vm.DiscountChimney = 10;
        vm.DiscountChimneyTop = 5;
        vm.FreightChimney = 50;
        vm.Recalc();
        Assert.Equal("RU EZ 18", vm.Positions[0].Article.Number);
        Assert.Equal(8.33, vm.Positions[0].Quantity);
        Assert.Equal(new[] { "RU EZ 18", "SK 7", "FFE", "RA 90", "PT", "AP Edelstahl" }, Numbers(vm.Positions));
        Assert.Equal(new[] { "rechts", "links", "gegenüber" }, vm.LueftungList.Select(i => i.Name));
        // A 10 % chimney discount is applied to the single price: 199 × 0.9 = 179.10.
        Assert.Equal(Math.Round(199m * 0.9m, 2), vm.Positions[0].Singleprice);
        Assert.Equal(vm.Positions.Sum(p => p.Totalprice), vm.Prices.PriceChimney);
        // Tax is 20 % of the chimney price plus the 50 freight, rounded to cents.
        Assert.Equal(Math.Round((vm.Prices.PriceChimney + 50) * 0.2m, 2), vm.Prices.TaxChimney);
        Assert.Equal(vm.Prices.PriceChimney + 50 + vm.Prices.TaxChimney, vm.Prices.PriceWithTaxChimney);
        Assert.Equal(Worker.GetChimneyTopPrice("RU EZ 18", 75), vm.Prices.PriceChimneyTopListprice);
        // The chimney top gets its own 5 % discount on the list price that Worker gives for RU EZ
        // 18 with 75.
        Assert.Equal(Math.Round(vm.Prices.PriceChimneyTopListprice * 0.95m, 2), vm.Prices.PriceChimneyTop);
        Assert.True(vm.Prices.PriceChimneyTop > 0);
        Assert.True(vm.WeightChimney > 0);
        // An empty output means the calculation reported no messages, such as the missing-article
        // message forced at the end of this test.
        Assert.Empty(vm.GetOutput());

        decimal standardPrice = vm.Prices.PriceChimney;
        // With Einzelkomponenten the main article is replaced by its parts (SR 18, MS EZ). The
        // chimney price is then the sum of PartList and differs from the standard price.
        vm.Darstellung = Pick(vm.DarstellungList, "Einzelkomponenten");
        vm.Recalc();
        Assert.Contains("SR 18", Numbers(vm.Positions));
        Assert.Contains("MS EZ", Numbers(vm.Positions));
        Assert.DoesNotContain("RU EZ 18", Numbers(vm.Positions));
        Assert.Equal(vm.PartList.Sum(p => p.Totalprice), vm.Prices.PriceChimney);
        Assert.NotEqual(standardPrice, vm.Prices.PriceChimney);

        // A two-flue L type: the small diameter is shown as ø 16, there are no single-flue smoke
        // pipe connection options, and two cleaning doors (PT) are listed.
        Choose(vm, "RU ZZ L", "20L16", 10);
        Assert.Equal("ø 16", vm.DurchmesserKL);
        Assert.Empty(vm.Rauchrohranschluss_EZList);
        vm.Recalc();
        Assert.Equal("RU ZZ 20/16 L", vm.Positions[0].Article.Number);
        Assert.Equal(2, vm.Positions.Single(p => p.Article.Number == "PT").Quantity);

        // RU PLUS offers no Fertigfuss choice. Its heights go in quarters, so 10.7 becomes 10.75.
        Choose(vm, "RU PLUS", "16", 10.7);
        Assert.Empty(vm.FertigfussList);
        vm.Recalc();
        Assert.Equal(new[] { "RU PLUS 16", "RA 90", "PT", "AP Edelstahl" }, Numbers(vm.Positions));
        Assert.Equal(10.75, vm.Positions[0].Quantity);

        // EK offers only "nein" for Kaminkopf and no 75 mm wall distances, so the 50 mm list is
        // used. The list price of the 3-schalig top at 179 cm is 520 + 85.
        Choose(vm, "EK", "20", 20);
        Assert.Equal(new[] { "nein" }, vm.KaminkopfList.Select(i => i.Name));
        Assert.Empty(vm.Wandabstand75List);
        vm.Wandabstand50 = Pick(vm.Wandabstand50List, "170-250 mm");
        vm.Edelstahlaufsatz = Pick(vm.EdelstahlaufsatzList, "3-schalig");
        vm.EdelstahlaufsatzBauhoehe = Pick(vm.EdelstahlaufsatzBauhoeheList, "179 cm");
        vm.EdelstahlaufsatzMuendungsabdeckung = Pick(vm.EdelstahlaufsatzMuendungsabdeckungList, "nein");
        vm.Recalc();
        Assert.Equal(new[] { "EK 20", "WK", "PTA", "ES RA 90", "RH", "WA 170-250 mm", "AH", "WH" }, Numbers(vm.Positions));
        Assert.Equal(520m + 85m, vm.Prices.PriceESAListprice);
        Assert.Equal(Math.Round(vm.Prices.PriceESA * 0.2m, 2), vm.Prices.TaxESA);

        // EDW carries a 15 % variant surcharge on the chimney price. The test expects no ESA price
        // and WS as the only special article.
        Choose(vm, "EDW", "15", 9);
        vm.Recalc();
        Assert.Equal(15m, vm.Prices.ExtraChargeVariant);
        Assert.Equal(Math.Round(vm.Prices.PriceChimney * 0.15m, 2), vm.Prices.ExtraPriceChimneyVariant);
        Assert.Equal(0m, vm.Prices.PriceESA);
        Assert.Equal(new[] { "WS" }, vm.SpecialList.Select(p => p.Article.Number));

        using (SQLiteConnection con = new SQLiteConnection("Data Source=" + Kalkulationsprogramm.Properties.Settings.Default.workDbFile))
        {
            con.Open();
            // Renames RH in the work database so that the article lookup fails during the next
            // Recalc.
            new SQLiteCommand("UPDATE Artikel SET Artikelnummer = 'RH fehlt' WHERE Artikelnummer = 'RH'", con).ExecuteNonQuery();
            try
            {
                vm.Height = 10;
                vm.Recalc();
                // The failed lookup is reported as a message ending in the article number, and the
                // article is left out of the positions rather than added without data.
                Assert.Contains(vm.GetOutput(), m => m.EndsWith("Artikel nicht gefunden: RH"));
                Assert.DoesNotContain("RH", Numbers(vm.Positions));
            }
            finally
            {
                // Runs even when an assertion fails, so later tests still find RH under its real
                // number.
                new SQLiteCommand("UPDATE Artikel SET Artikelnummer = 'RH' WHERE Artikelnummer = 'RH fehlt'", con).ExecuteNonQuery();
            }
        }
    }

    [Fact]
    public void EveryTypeWithEachOfItsDiametersHasItsMainArticle()
    {
        // Tries every chimney type with every diameter of its code. The failure message names the
        // pair and includes the engine output.
        foreach (Kamintyp kamintyp in Kamintyp.GetKamintypList())
        {
            foreach (Durchmesser durchmesser in Durchmesser.GetDurchmesser().Where(d => d.KamintypCode == kamintyp.Code))
            {
                // All three diameter variables are set for every type; heights are passed as
                // double.
                Calculation calc = Run("Kamintyp", kamintyp.Typ, "Luftschacht", kamintyp.Luftschacht, "Höhe", 10d,
                    "Durchmesser", durchmesser.DurchmesserEZ, "kleiner Durchmesser", durchmesser.DurchmesserKL, "großer Durchmesser", durchmesser.DurchmesserGR);
                Assert.True(calc.HauptArtikel.Article.Price > 0, kamintyp.Code + " " + durchmesser.DurchmesserName + ": " + string.Join(", ", calc.Output));
                Assert.Empty(calc.Output);
            }
        }
    }

    /// <summary>
    /// Each type rounds to the nearest step of its elements and keeps the result within its limits.
    /// RU EZ uses thirds between 3 and 30: 10.2 is 0.13 from 10.33 but 0.2 from 10.0, and 10.5 is
    /// nearer 10.66 than 10.33. EK uses halves (10.3 becomes 10.5). RU PLUS uses quarters (10.2
    /// becomes 10.25).
    /// </summary>
    [Theory]
    [InlineData("RU EZ", 2.0, 3.0)]
    [InlineData("RU EZ", 31.0, 30.0)]
    [InlineData("RU EZ", 10.1, 10.0)]
    [InlineData("RU EZ", 10.2, 10.33)]
    [InlineData("RU EZ", 10.5, 10.66)]
    [InlineData("RU EZ", 10.9, 11.0)]
    [InlineData("EK", 10.2, 10.0)]
    [InlineData("EK", 10.3, 10.5)]
    [InlineData("EK", 10.8, 11.0)]
    [InlineData("RU PLUS", 10.2, 10.25)]
    [InlineData("RU PLUS", 10.4, 10.5)]
    [InlineData("RU PLUS", 10.7, 10.75)]
    [InlineData("RU PLUS", 10.9, 11.0)]
    public void HeightIsRoundedToTheElementsOfTheType(string kamintyp, double input, double height)
    {
        ViewModel vm = Open();
        vm.Kamintyp = vm.KamintypList.Single(k => k.Code == kamintyp);
        vm.Height = input;
        vm.Recalc();
        // The rounded height is written back to the view model as well as used as the quantity of
        // the main position.
        Assert.Equal(height, vm.Height);
        Assert.Equal(height, vm.Positions[0].Quantity);
    }

    [Fact]
    public void DiscountsStayWithinZeroAndHundredAndFreightIsNotNegative()
    {
        ViewModel vm = Open();
        vm.DiscountChimney = -5;
        vm.DiscountChimneyTop = 120;
        vm.FreightChimney = -1;
        vm.FreightChimneyTop = -1;
        // The setters clamp at once, without Recalc: -5 becomes 0, 120 becomes 100, and a negative
        // freight becomes 0.
        Assert.Equal(0, vm.DiscountChimney);
        Assert.Equal(100, vm.DiscountChimneyTop);
        Assert.Equal(0, vm.FreightChimney);
        Assert.Equal(0, vm.FreightChimneyTop);
        vm.DiscountChimney = 100;
        // A 100 % discount brings the chimney price down to exactly 0.
        vm.Recalc();
        Assert.Equal(0m, vm.Prices.PriceChimney);
    }

    [Fact]
    public void PartsListRoundsEachPartAndMergesEqualParts()
    {
        Calculation calc = Run("Kamintyp", "RU ZZ", "Luftschacht", "nein", "kleiner Durchmesser", "14", "großer Durchmesser", "18",
            "Höhe", 10.33, "Fertigfuß", "als Bausatz", "zusätzliche Putztür_GR", "ja", "zusätzliche Putztür_KL", "2 Stk.");
        // At 10.33 m the parts list holds whole numbers of each element, rounded per part.
        Assert.Equal(16, calc.Stueckliste["SR 18"].Quantity);
        Assert.Equal(31, calc.Stueckliste["MS ZZ"].Quantity);
        Assert.Equal(25, calc.Stueckliste["DM"].Quantity);
        Assert.Equal(5, calc.Stueckliste["KL"].Quantity);
        // The parts list holds 4 PT while the extra articles hold 3 (1 for GR plus 2 for KL). PT
        // from different sources is therefore added up under one key.
        Assert.Equal(4, calc.Stueckliste["PT"].Quantity);
        Assert.Equal(3, calc.ZusatzArtikel.Single(p => p.Article.Number == "PT").Quantity);
        // The main article itself is not a part, but its extra articles such as SK 7 are.
        Assert.False(calc.Stueckliste.ContainsKey("RU ZZ 18/14"));
        Assert.True(calc.Stueckliste.ContainsKey("SK 7"));

        Article halves = new Article() { PrintParts = true, Partslist = new List<Part>() { new Part() { Element = Worker.GetArticle("DM"), Quantity = 1.25m, Rounding = "K" } } };
        // With rounding "K", 2 × 1.25 = 2.5 becomes 3, so this half is rounded up.
        Assert.Equal(3, new Position(halves, 2).Partslist.Single().Quantity);
    }

    [Fact]
    public void QuantitiesFollowTheHeight()
    {
        Calculation ek = Run("Kamintyp", "EK", "Luftschacht", "nein", "Durchmesser", "20", "Höhe", 20d, "Montageart", "Wandmontage");
        // At 20 m an EK on wall mounting needs 28 AH and 2 WH, while an EDW of the same height
        // needs 3 WH and 4 ZS.
        Assert.Equal(28, ek.ZusatzArtikel.Single(p => p.Article.Number == "AH").Quantity);
        Assert.Equal(2, ek.ZusatzArtikel.Single(p => p.Article.Number == "WH").Quantity);

        Calculation edw = Run("Kamintyp", "EDW", "Luftschacht", "nein", "Durchmesser", "20", "Höhe", 20d, "Montageart", "Wandmontage");
        Assert.Equal(3, edw.ZusatzArtikel.Single(p => p.Article.Number == "WH").Quantity);
        Assert.Equal(4, edw.ZusatzArtikel.Single(p => p.Article.Number == "ZS").Quantity);

        Calculation low = Run("Kamintyp", "EDW", "Luftschacht", "nein", "Durchmesser", "20", "Höhe", 12.5, "Montageart", "Wandmontage");
        // At a low height the derived quantities never go negative, and AH drops to zero or out of
        // the list.
        Assert.All(low.ZusatzArtikel, p => Assert.True(p.Quantity >= 0, p.Article.Number));
        Assert.DoesNotContain(low.ZusatzArtikel, p => p.Article.Number == "AH" && p.Quantity > 0);

        // The SK article changes between 6.66 m and 7 m. Below 7 only SK 4 appears; at 7 only SK 7
        // appears, and SK 4 is not in the parts list either.
        Calculation sk4 = Run("Kamintyp", "RU EZ", "Luftschacht", "nein", "Durchmesser", "14", "Höhe", 6.66);
        Assert.Contains(sk4.ZusatzArtikel, p => p.Article.Number == "SK 4");
        Assert.DoesNotContain(sk4.ZusatzArtikel, p => p.Article.Number == "SK 7");
        Calculation sk7 = Run("Kamintyp", "RU EZ", "Luftschacht", "nein", "Durchmesser", "14", "Höhe", 7d);
        Assert.Equal(new[] { "SK 7" }, sk7.ZusatzArtikel.Where(p => p.Article.Number.StartsWith("SK")).Select(p => p.Article.Number));
        Assert.False(sk7.Stueckliste.ContainsKey("SK 4"));
    }

    [Fact]
    public void OnlyEffectiveConditionsRunAndOnlyPossibleOnesOfferValues()
    {
        Calculation calc = Run("Kamintyp", "RU EZ", "Luftschacht", "nein", "Durchmesser", "14", "Höhe", 10d,
            "Fertigfuß", "nein", "Thermo-Trennsteine", "2 Stk.", "Kaminkopf", "ja", "Struktur Kaminkopf", "Holland", "Raster Kaminkopf", "100 cm",
            "Edelstahlaufsatz", "4-schalig", "Bauhöhe Edelstahlaufsatz", "179 cm", "Putztür Edelstahlaufsatz", "ja");
        Assert.Equal(2, calc.ZusatzArtikel.Single(p => p.Article.Number == "TTS").Quantity);
        // Lüftung offers nothing while Fertigfuß is "nein".
        Assert.Empty(calc.GetScope("Lüftung"));
        Assert.Equal(new object[] { "nein", "ja" }, calc.GetScope("Kaminkopf"));
        // The Holland structure at 100 cm is the list price × 1.1, rounded to cents.
        Assert.Equal(Math.Round(Worker.GetChimneyTopPrice("RU EZ 14", 100) * 1.1m, 2), calc.CalcChimneyTopPrice());
        // A 4-schalig top at 179 cm with a cleaning door costs 520 + 120 + 85.
        Assert.Equal(520m + 120m + 85m, calc.CalcESAPrice());
        Assert.Equal(new object[] { "nein", "ja" }, calc.GetScope("Bewehrungsset"));

        calc.SetVariable("Fertigfuß", "ja");
        // GetScope follows SetVariable at once; no Run is needed for the Lüftung values to appear.
        Assert.Equal(new object[] { "rechts", "links", "gegenüber" }, calc.GetScope("Lüftung"));

        calc.SetVariable("Kamintyp", "EK");
        // After switching to EK and running again, RU EZ-only articles and options disappear. The
        // diameter 14 is kept, giving EK 14.
        calc.Run();
        Assert.DoesNotContain(calc.ZusatzArtikel, p => p.Article.Number == "TTS");
        Assert.Empty(calc.GetScope("Fertigfuß"));
        Assert.Equal(new object[] { "nein" }, calc.GetScope("Kaminkopf"));
        Assert.Empty(calc.GetScope("Bewehrungsset"));
        Assert.Equal("EK 14", calc.HauptArtikel.Article.Number);
    }
}
