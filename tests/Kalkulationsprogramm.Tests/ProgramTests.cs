/*
 * Checks three program-level results. The first is the semicolon-separated Kaminangebot.DAT
 * export. The second is that provider texts are kept in user settings across a reload. The third
 * is that every {Binding} path in MainWindow.xaml resolves to public properties. The export test
 * reads the file back line by line. The settings test resets Settings in finally. The binding test
 * walks the XAML with LINQ to XML and follows each path by reflection.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;
using Kalkulationsprogramm;
using SmartCalc.Calc.EntityFramework;
using static Window;
using Settings = Kalkulationsprogramm.Properties.Settings;

public class ProgramTests
{
    [Fact]
    public void ExportWritesTheOfferAsDatFile()
    {
        ViewModel vm = Open();
        Choose(vm, "RU EZ", "20", 10);
        vm.Anrede = "Herr";
        vm.Name = "Huber";
        vm.Strasse = "Hauptstraße 1";
        vm.Plz = "4020";
        vm.Ort = "Linz";
        vm.Bauvorhaben = "EFH";
        vm.Phone = "0732 1234";
        vm.Date = new DateTime(2026, 3, 2);
        vm.DiscountChimney = 10;
        vm.FreightChimney = 55.5m;
        vm.Kaminkopf = Pick(vm.KaminkopfList, "ja");

        Assert.True(vm.Export(Settings.Default.ExportPath));
        string[] lines = File.ReadAllLines(Path.Combine(Settings.Default.ExportPath, "Kaminangebot.DAT"));
        // The header holds the customer fields, the date as dd.MM.yyyy, both discounts, both
        // freights and the currency. "#.0000" drops a zero integer part, so 55.5 gives "55,5000"
        // and 0 gives ",0000".
        Assert.Equal("Herr;Huber;Hauptstraße 1;4020;Linz;EFH;0732 1234;02.03.2026;10;0;55,5000;,0000;EUR", lines[0]);
        Assert.Equal("Kamin", lines[1]);
        Assert.Equal(vm.Positions.Select(p => string.Join(";", p.Article.ReferenceNumber, p.Quantity, p.Article.QuantityUnit,
            string.Format("{0:#.0000}", p.Article.Price), string.Format("{0:#.0000}", p.Singleprice))), lines.Skip(2).Take(vm.Positions.Count));
        // A list price of 208 less the 10 % discount gives a single price of 187.20.
        Assert.Equal("400103;10;m;208,0000;187,2000", lines[2]);
        // After the positions come a Kaminkopf section and an Edelstahlaufsatz section, each one
        // heading line plus one data line. An unselected top leaves its fields empty.
        Assert.Equal(new[] { "Kaminkopf", string.Format("ja;Ziegelglatt;ziegelrot;75 cm;{0:#.0000};{0:#.0000};EUR", vm.Prices.PriceChimneyTopListprice),
            "Edelstahlaufsatz", "nein;;;;,0000;,0000;EUR" }, lines.Skip(2 + vm.Positions.Count));

        vm.Darstellung = Pick(vm.DarstellungList, "Einzelkomponenten");
        vm.Export(Settings.Default.ExportPath);
        lines = File.ReadAllLines(Path.Combine(Settings.Default.ExportPath, "Kaminangebot.DAT"));
        // With Einzelkomponenten the parts are exported, for example 15 SR 20 at 10 m.
        Assert.Contains(lines, l => l.StartsWith(Worker.GetArticle("SR 20").ReferenceNumber + ";15;Stk;"));
    }

    // Mono writes every user setting that was not set in this run as an empty value, so all of them are set before saving
    private static void SaveToConfig(ViewModel vm)
    {
        // Only user-scoped settings are touched, since application-scoped ones are read-only at
        // run time.
        foreach (SettingsProperty property in Settings.Default.Properties)
        {
            if (property.Attributes[typeof(UserScopedSettingAttribute)] != null)
            {
                Settings.Default[property.Name] = Settings.Default[property.Name];
            }
        }
        vm.SaveToConfig();
    }

    [Fact]
    public void ProviderTextsAreKeptInTheSettings()
    {
        ViewModel vm = Open();
        try
        {
            vm.AnbieterName = "Baustoffe Maier";
            vm.AnbieterAdresse = "Industriestraße 4";
            vm.AnbieterOrt = "4600 Wels";
            vm.AnbieterTelefon = "07242 1000";
            vm.SachbearbeiterText = "Verkauf";
            vm.SachbearbeiterName = "Berger";
            vm.SachbearbeiterTelefon = "07242 1001";
            SaveToConfig(vm);
            // Reload drops the in-memory values and reads the saved ones, so the next view model
            // shows what was actually persisted.
            Settings.Default.Reload();

            ViewModel next = Open();
            Assert.Equal(new[] { "Baustoffe Maier", "Industriestraße 4", "4600 Wels", "07242 1000", "Berger", "07242 1001", "Verkauf" },
                new[] { next.AnbieterName, next.AnbieterAdresse, next.AnbieterOrt, next.AnbieterTelefon, next.SachbearbeiterName, next.SachbearbeiterTelefon, next.SachbearbeiterText });
        }
        finally
        {
            // Reset restores and saves the defaults, so other tests do not see these provider
            // texts.
            Settings.Default.Reset();
        }
    }

    [Fact]
    public void EveryBindingOfTheWindowNamesAMemberOfTheViewModel()
    {
        XNamespace wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        XDocument xaml = XDocument.Load("MainWindow.xaml");
        int bindings = 0;
        foreach (XAttribute attribute in xaml.Descendants().Attributes())
        {
            // Only values starting with "{Binding " followed by a dotted path are matched; forms
            // such as Path= are not checked.
            Match binding = Regex.Match(attribute.Value, @"^\{Binding ([\w.]+)");
            if (!binding.Success)
            {
                continue;
            }
            Type type = typeof(ViewModel);
            XElement grid = attribute.Parent.Ancestors(wpf + "DataGrid").FirstOrDefault();
            // Inside a DataGrid, bindings of its children resolve against the row type.
            // Substring(9) drops "{Binding ", so "{Binding Positions}" leads to the element type
            // of the Positions list. A grid without ItemsSource is assumed to show Save rows.
            if (grid != null && attribute.Parent.Name != wpf + "DataGrid")
            {
                XAttribute items = grid.Attribute("ItemsSource");
                type = items == null ? typeof(Save) : typeof(ViewModel).GetProperty(items.Value.Substring(9).TrimEnd('}')).PropertyType.GetGenericArguments()[0];
            }
            // Each segment must be a property of the current type, whose type then becomes the
            // type for the next segment.
            foreach (string member in binding.Groups[1].Value.Split('.'))
            {
                Assert.True(type.GetProperty(member) != null, type.Name + " has no " + member);
                type = type.GetProperty(member).PropertyType;
            }
            bindings++;
        }
        // More than 100 matches shows that the pattern really found the window's bindings.
        Assert.True(bindings > 100);
    }
}
