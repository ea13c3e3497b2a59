/*
 * Checks saving and loading of calculations in the save file named in settings. This is done
 * through the view model (Save, GetSaveList, Load, DeleteFromSaveList) and through the library
 * (SaveCalc, Worker.GetSaveList, Worker.LoadCalc). Snapshots are taken before saving: every Item
 * option by reflection, each position as number, quantity and total, and the taxed totals. They
 * are compared after loading. The Programm collection keeps these tests from running in parallel
 * with CalculationTests, and each test deletes the save rows it adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Kalkulationsprogramm;
using Kalkulationsprogramm.Models;
using SmartCalc.Calc;
using SmartCalc.Calc.EntityFramework;
using static Window;
using Calculation = SmartCalc.Calc.Calculation;

[Collection("Programm")]
public class SaveTests
{
    private static readonly string SaveFile = Kalkulationsprogramm.Properties.Settings.Default.SaveFile;

    private static Dictionary<string, string> Options(ViewModel vm)
    {
        // Takes every public Item property; an unset one becomes "", so unset options are compared
        // too.
        return typeof(ViewModel).GetProperties().Where(p => p.PropertyType == typeof(Item))
            .ToDictionary(p => p.Name, p => (p.GetValue(vm) ?? "").ToString());
    }

    private static List<string> Lines(ViewModel vm)
    {
        return vm.Positions.Select(p => p.Article.Number + " " + p.Quantity + " " + p.Totalprice).ToList();
    }

    [Fact]
    public void ProgramSavesListsLoadsOverwritesAndDeletesACalculation()
    {
        ViewModel vm = Open();
        Choose(vm, "RU ZZ", "1816", 12.33);
        vm.Fertigfuss = Pick(vm.FertigfussList, "ja");
        vm.Lueftung = Pick(vm.LueftungList, "links");
        vm.Kaminkopf = Pick(vm.KaminkopfList, "ja");
        vm.KaminkopfStruktur = Pick(vm.KaminkopfStrukturList, "Holland");
        vm.KaminkopfRaster = Pick(vm.KaminkopfRasterList, "150 cm");
        vm.Abdeckplatte = Pick(vm.AbdeckplatteList, "Beton groß");
        vm.DiscountChimney = 12.5m;
        vm.DiscountChimneyTop = 7;
        vm.FreightChimney = 80;
        vm.FreightChimneyTop = 25;
        vm.Anrede = "Frau";
        vm.Name = "Gruber";
        vm.Strasse = "Ringstraße 5";
        vm.Plz = "4600";
        vm.Ort = "Wels";
        vm.Mail = "gruber@example.at";
        vm.Bauvorhaben = "Neubau Gruber";
        vm.Phone = "07242 555";
        vm.SpecialStoreClear();
        vm.SpecialStoreAdd("DS", 12);
        vm.Recalc();
        Dictionary<string, string> options = Options(vm);
        List<string> lines = Lines(vm);
        decimal total = vm.Prices.PriceWithTaxChimney;
        decimal chimneyTop = vm.Prices.PriceWithTaxChimneyTop;
        // The special article DS is priced per piece: 12 × 5.95 = 71.40.
        Assert.Equal(12 * 5.95m, vm.Positions.Single(p => p.Article.Number == "DS").Totalprice);

        Assert.True(vm.Save("Angebot Gruber"));
        long id = vm.SaveID;
        Save listed = vm.GetSaveList().Single(s => s.ID == id);
        Assert.Equal("Angebot Gruber", listed.Customer);
        Assert.Equal("Neubau Gruber", listed.BuildingProject);
        Assert.Equal("RU ZZ 18/16", listed.Chimney);
        Assert.Equal(DateTime.Now.ToShortDateString(), listed.Date);
        Assert.Equal(12.5m, listed.DiscountChimney);
        Assert.Equal(7m, listed.DiscountChimneyTop);
        // A successful save clears the unsaved-changes flag.
        Assert.False(vm.ShouldSave);

        // Changes type and name before Load, so the checks below prove that Load restored them.
        Choose(vm, "EK", "14", 5);
        vm.Name = "";
        vm.Load(id);
        Assert.Equal("RU ZZ", vm.Kamintyp.Code);
        Assert.Equal("1816", vm.Durchmesser.DurchmesserName);
        Assert.Equal(12.33, vm.Height);
        Assert.Equal(options, Options(vm));
        Assert.Equal("links", vm.Lueftung.Name);
        Assert.Equal(new[] { "Frau", "Gruber", "Ringstraße 5", "4600", "Wels", "gruber@example.at", "Neubau Gruber", "07242 555" },
            new[] { vm.Anrede, vm.Name, vm.Strasse, vm.Plz, vm.Ort, vm.Mail, vm.Bauvorhaben, vm.Phone });
        Assert.Equal(new[] { 12.5m, 7m, 80m, 25m }, new[] { vm.DiscountChimney, vm.DiscountChimneyTop, vm.FreightChimney, vm.FreightChimneyTop });
        Assert.Equal(12, vm.SpecialStore["DS"]);
        Assert.Equal(lines, Lines(vm));
        Assert.Equal(total, vm.Prices.PriceWithTaxChimney);
        Assert.Equal(chimneyTop, vm.Prices.PriceWithTaxChimneyTop);
        // The window title ends with the description of the loaded save.
        Assert.Equal("Kalkulationsprogramm 2024 V24.0 - Angebot Gruber", vm.Title);

        // Saving with the second argument true gives a new ID and removes the entry under the old
        // one.
        Assert.True(vm.Save("Angebot Gruber neu", true));
        long newId = vm.SaveID;
        Assert.NotEqual(id, newId);
        List<Save> saves = vm.GetSaveList();
        Assert.DoesNotContain(saves, s => s.ID == id);
        Assert.Equal("Angebot Gruber neu", saves.Single(s => s.ID == newId).Customer);

        // Deleting returns the number of removed entries, here exactly one.
        Assert.Equal(1, vm.DeleteFromSaveList(newId));
        Assert.DoesNotContain(vm.GetSaveList(), s => s.ID == newId);
    }

    [Fact]
    public void LibrarySavesUpdatesListsAndLoadsACalculation()
    {
        Calculation calc = new Calculation();
        calc.ReadXmlCondition(Kalkulationsprogramm.Properties.Settings.Default.ConditionFile);
        calc.SetVariable("Kamintyp", "RU EZ");
        calc.SetVariable("Luftschacht", "nein");
        calc.SetVariable("Durchmesser", "16");
        calc.SetVariable("Höhe", 9.66);
        calc.SetVariable("Abdeckplatte", "Beton");
        calc.SetTextVariable("Bauvorhaben", "Halle Wels");
        calc.SetTextVariable("Kamintyp", "RU EZ 16");
        calc.SetTextVariable("Datum", "01.02.2026");
        calc.Run();
        // The DS quantity is changed after Run and is saved and loaded as the special entry {DS:
        // 4}.
        calc.SonderArtikel.Single(p => p.Article.Number == "DS").Quantity = 4;
        Prices prices = new Prices { DiscountChimney = 8, DiscountChimneyTop = 3, FreightChimney = 40, FreightChimneyTop = 10 };

        // An ID of 0 inserts a new entry and returns its ID. Passing that ID later updates the
        // same entry.
        long id = calc.SaveCalc(SaveFile, 0, prices, "Halle");
        Assert.True(id > 0);
        // The new height is saved without another Run and comes back as 12.33.
        calc.SetVariable("Höhe", 12.33);
        prices.DiscountChimney = 9;
        Assert.Equal(id, calc.SaveCalc(SaveFile, id, prices, "Halle neu"));
        Assert.Equal(1, Worker.GetSaveList(SaveFile).Count(s => s.Customer.StartsWith("Halle") && s.ID == id));
        Save listed = Worker.GetSaveList(SaveFile).Single(s => s.ID == id);
        Assert.Equal("Halle neu", listed.Customer);
        // The listed project and chimney come from the text variables Bauvorhaben and Kamintyp,
        // not from the calculation variables.
        Assert.Equal("Halle Wels", listed.BuildingProject);
        Assert.Equal("RU EZ 16", listed.Chimney);
        Assert.Equal(9m, listed.DiscountChimney);

        Prices loadedPrices;
        Dictionary<string, double> special;
        string description;
        Calculation loaded = Worker.LoadCalc(SaveFile, id, out loadedPrices, out special, out description);
        Assert.Equal("Halle neu", description);
        Assert.Equal("RU EZ", loaded.vars["Kamintyp"].Value);
        Assert.Equal("Beton", loaded.vars["Abdeckplatte"].Value);
        Assert.Equal(12.33, loaded.vars["Höhe"].Value);
        Assert.Equal("Halle Wels", loaded.GetTextVariable("Bauvorhaben"));
        Assert.Equal(new[] { 9m, 3m, 40m, 10m }, new[] { loadedPrices.DiscountChimney, loadedPrices.DiscountChimneyTop, loadedPrices.FreightChimney, loadedPrices.FreightChimneyTop });
        Assert.Equal(new Dictionary<string, double> { { "DS", 4 } }, special);

        ViewModel vm = Open();
        Choose(vm, "IRK EZ L", "22L", 7.5);
        vm.Bauvorhaben = "Zubau";
        vm.Save("vom Programm");
        loaded = Worker.LoadCalc(SaveFile, vm.SaveID, out loadedPrices, out special, out description);
        Assert.Equal("vom Programm", description);
        Assert.Equal("IRK EZ", loaded.vars["Kamintyp"].Value);
        Assert.Equal("ja", loaded.vars["Luftschacht"].Value);
        // The L type is stored as type IRK EZ with Luftschacht "ja", and its code is kept in the
        // text variable KamintypCode. The height 7.5 is stored after rounding to the nearest
        // third, 7.66.
        Assert.Equal(7.66, loaded.vars["Höhe"].Value);
        Assert.Equal("Zubau", loaded.GetTextVariable("Bauvorhaben"));
        Assert.Equal("IRK EZ L", loaded.GetTextVariable("KamintypCode"));

        // Removes both entries so that the save file does not grow with each run.
        vm.DeleteFromSaveList(id);
        vm.DeleteFromSaveList(vm.SaveID);
    }

    [Fact]
    public void AnUnknownSaveLoadsNothing()
    {
        Prices prices;
        Dictionary<string, double> special;
        string description;
        // An unknown ID gives a null calculation and description, but an empty special dictionary
        // rather than null.
        Assert.Null(Worker.LoadCalc(SaveFile, -1, out prices, out special, out description));
        Assert.Null(description);
        Assert.Empty(special);
    }
}
