/*
 * Tests that drive the calculation engine against its databases: two calculations are saved as
 * test cases, queried back, and one is rerun from its stored inputs. The checker's console output
 * is then captured, split into per-case reports, and shown to flag a tampered stored position. The
 * rows written are removed by ID afterwards. Two further tests cover copying chimney top prices
 * into SQLite and the equality rule of position lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using SmartCalc.Calc;
using SmartCalc.Calc.EntityFramework;
using Calculation = SmartCalc.Calc.Calculation;

[Collection("Programm")]
public class TestcaseTests
{
    private static readonly string ConditionFile = Kalkulationsprogramm.Properties.Settings.Default.ConditionFile;

    /// <summary>
    /// The diameter key depends on whether a smaller diameter is given: Run("RU ZZ", "ja", "18",
    /// "14") sets "großer Durchmesser" to 18, while Run("RU EZ", "nein", "18") sets "Durchmesser"
    /// to 18; height 10 and "Abdeckplatte" "nein" are fixed.
    /// </summary>
    private static Calculation Run(string kamintyp, string luftschacht, string durchmesser, string kleinerDurchmesser = null)
    {
        return CalculationTests.Run("Kamintyp", kamintyp, "Luftschacht", luftschacht, "Höhe", 10d, "Abdeckplatte", "nein",
            kleinerDurchmesser == null ? "Durchmesser" : "großer Durchmesser", durchmesser, "kleiner Durchmesser", kleinerDurchmesser);
    }

    /// <summary>
    /// The checker prints its results, so Console.Out is swapped for a StringWriter; the finally
    /// restores the real writer even if the checker throws, otherwise later output would land in
    /// this buffer.
    /// </summary>
    private static string CheckTestcases()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Worker.CheckTestcases(ConditionFile);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Takes the lines after the header "Testcase {id} " up to the next header, dropping blank
    /// lines; the trailing space keeps id 1 from matching "Testcase 12". An absent header also
    /// yields an empty array.
    /// </summary>
    private static string[] Report(string output, int id)
    {
        return output.Split(new[] { Environment.NewLine }, StringSplitOptions.None)
            .SkipWhile(l => !l.StartsWith("Testcase " + id + " ")).Skip(1).TakeWhile(l => !l.StartsWith("Testcase ")).Where(l => l != "").ToArray();
    }

    [Fact]
    public void CalculationsAreRecordedFoundListedRunAgainAndChecked()
    {
        Calculation ez = Run("RU EZ", "nein", "18");
        Calculation zz = Run("RU ZZ", "ja", "18", "14");
        Assert.True(ez.CreateTestcase("ok", 7));
        Assert.True(zz.CreateTestcase("Fehler", 8));
        // The newest two records are expected to be the ones just made, newest first, so tests[0]
        // is the ZZ case.
        Test[] tests = Calculation.GetAllTests().Take(2).ToArray();
        int ezId = tests[1].ID;
        int zzId = tests[0].ID;
        // Cleanup sits in finally so a failed assertion still removes the saved rows.
        try
        {
            Assert.Equal(new[] { "8", "Fehler", "RU ZZ", "ja", "18", "14", "10" },
                new[] { tests[0].UserName, tests[0].Status, tests[0].Kamintyp, tests[0].Luftschacht, tests[0].grosserDurchmesser, tests[0].kleinerDurchmesser, tests[0].Hoehe });
            Assert.Equal(new[] { "7", "ok", "RU EZ", "nein", "18", "nein" },
                new[] { tests[1].UserName, tests[1].Status, tests[1].Kamintyp, tests[1].Luftschacht, tests[1].Durchmesser, tests[1].Abdeckplatte });
            Assert.True(tests[0].Created >= tests[1].Created);

            Assert.Equal(new[] { ezId }, ez.GetTestcases().Select(t => t.ID));
            Assert.Equal(new[] { zzId }, zz.GetTestcases().Select(t => t.ID));
            // The same type with diameter 20 finds nothing, so matching uses the inputs and not
            // only the type.
            Assert.Empty(Run("RU EZ", "nein", "20").GetTestcases());
            // Before any variable is set, both cases match; after "Kamintyp" is set, only ZZ cases
            // remain.
            Calculation typeOnly = new Calculation();
            typeOnly.ReadXmlCondition(ConditionFile);
            List<int> all = typeOnly.GetTestcases().Select(t => t.ID).ToList();
            Assert.Contains(ezId, all);
            Assert.Contains(zzId, all);
            typeOnly.SetVariable("Kamintyp", "RU ZZ");
            List<int> zzOnly = typeOnly.GetTestcases().Select(t => t.ID).ToList();
            Assert.Contains(zzId, zzOnly);
            Assert.DoesNotContain(ezId, zzOnly);

            Testcase testcase = Worker.GetTestcase(zzId);
            Assert.Equal("Fehler", testcase.Status);
            Assert.Equal("14", testcase.KeyValueList.Single(i => i.Key == "kleiner Durchmesser").Value);

            // The rerun must reproduce the stored articles, with additional articles compared in
            // order as number plus quantity strings.
            Calculation again = new Calculation();
            again.ReadXmlCondition(ConditionFile);
            Assert.True(again.SetTestcaseVariables(zzId));
            again.Run();
            Assert.Equal(zz.HauptArtikel.Article.Number, again.HauptArtikel.Article.Number);
            Assert.Equal(zz.ZusatzArtikel.Select(p => p.Article.Number + p.Quantity), again.ZusatzArtikel.Select(p => p.Article.Number + p.Quantity));

            string output = CheckTestcases();
            Assert.Contains("Testcase " + ezId + " ok", output);
            Assert.Contains("Testcase " + zzId + " Fehler", output);
            // An empty report means the rerun matched the stored positions.
            Assert.Empty(Report(output, ezId));
            Assert.Empty(Report(output, zzId));

            using (SmartCalcDb db = new SmartCalcDb())
            {
                // Altering the quantity of SK 7 in the EZ case's stored list should make the
                // checker report exactly that one article.
                db.Database.ExecuteSqlCommand("UPDATE DtoPosition SET Quantity = 5 WHERE PositionListID = {0} AND Articlenumber = 'SK 7'", ezId);
            }
            Assert.Equal(new[] { "calc.ZusatzArtikel SK 7" }, Report(CheckTestcases(), ezId));
        }
        finally
        {
            using (SmartCalcDb db = new SmartCalcDb())
            {
                foreach (int id in new[] { ezId, zzId })
                {
                    // Positions may be linked through any of the three list columns, so all three
                    // are matched before the input and test case rows go.
                    db.Database.ExecuteSqlCommand("DELETE FROM DtoPosition WHERE PositionListID = {0} OR PartListID = {0} OR SpecialListID = {0}", id);
                    db.Database.ExecuteSqlCommand("DELETE FROM Input WHERE ID = {0}", id);
                    db.Database.ExecuteSqlCommand("DELETE FROM Testcase WHERE ID = {0}", id);
                }
            }
        }
    }

    [Fact]
    public void ChimneyTopPricesAreCopiedToTheSQLiteDatabase()
    {
        try
        {
            // The copy is expected to yield 792 rows, with a price equal to the source row under
            // the same composite key.
            Worker.CheckSQLite();
            using (SQLiteContext sq = new SQLiteContext())
            using (SmartCalcDb db = new SmartCalcDb())
            {
                Assert.Equal(792, sq.KaminkopfDbSet.Count());
                Assert.Equal(db.KaminkopfDbSet.Find("IRK ZZ 20/18 L", 225).Preis, sq.KaminkopfDbSet.Find("IRK ZZ 20/18 L", 225).Preis);
            }
        }
        finally
        {
            using (SQLiteContext sq = new SQLiteContext())
            {
                // The SQLite table is emptied afterwards so the copy starts from nothing on each
                // run.
                sq.Database.ExecuteSqlCommand("DELETE FROM Kaminkopf");
            }
        }
    }

    [Fact]
    public void PositionListsAreEqualOnlyWithTheSameItemsAsOftenEach()
    {
        XmlPosition kleber = new XmlPosition() { Articlenumber = "KL", Quantity = 2 };
        XmlPosition putztuer = new XmlPosition() { Articlenumber = "PT", Quantity = 1 };
        // Order does not matter, but each item must occur as often: KL twice with PT once differs
        // from KL once with PT twice.
        Assert.Equal(new Positions(new List<XmlPosition> { kleber, putztuer }), new Positions(new List<XmlPosition> { putztuer, kleber }));
        Assert.NotEqual(new Positions(new List<XmlPosition> { kleber, kleber, putztuer }), new Positions(new List<XmlPosition> { kleber, putztuer, putztuer }));
    }
}
