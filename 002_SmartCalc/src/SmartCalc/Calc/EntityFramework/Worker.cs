/*
 * Reads and writes calculation data through Entity Framework contexts: SmartCalcDb supplies
 * Artikel master data, prices, Kaminkopf rows and stored test cases, while SaveDb holds saved
 * calculations. Each method opens its own context in a using block and disposes it before
 * returning, so no context is shared between calls and returned entities are detached. Test-case
 * methods capture a Calculation's non-null variables and article lists, select stored cases by
 * matching input values, and replay them in CheckTestcases, which prints differences to the
 * console. SaveCalc, UpdateCalc and LoadCalc write and read a Save row plus Input, InputText and
 * DtoPosition rows linked through the Save's ID.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using SmartCalc.Calc.EntityFramework;

namespace SmartCalc.Calc.EntityFramework {
    public static class Worker {

        /// <summary>
        /// The body is empty, so calling Init has no effect.
        /// </summary>
        public static void Init() {
        }

        /// <summary>
        /// Builds an Article from the Artikel row with this key and adds a price from the first
        /// matching PreislistenArtikel row, if one exists. Partslist is filled by calling
        /// GetArticle again for each parts-list element. Returns null when no Artikel has that
        /// number.
        /// </summary>
        public static Article GetArticle(string articlenumber) {
            using (SmartCalcDb db = new SmartCalcDb()) {
                Artikel a = db.ArtikelDbSet.Find(articlenumber);
                if (a == null) {
                    return null;
                }
                // Nullable dat_KalkPos fields become 0 through GetValueOrDefault. PrintParts is
                // true for any nonzero dat_StuecklisteDruck, e.g. 2 gives true and 0 gives false.
                Article article = new Article() { Number = a.Artikelnummer, ReferenceNumber = a.BestellnummerKunde, Description = a.Bezeichnung1, QuantityUnit = a.Basismengeneinheit, CalcPos = a.dat_KalkPos1.GetValueOrDefault(), CalcPosDetail = a.dat_KalkPos2.GetValueOrDefault(), Dimension = a.dat_Masse, Weight = a.Gewicht, PrintParts = a.dat_StuecklisteDruck != 0 };
                // Without a price-list row, Price keeps its default value.
                PreislistenArtikel p = db.PreislistenArtikelDbSet.FirstOrDefault(i => i.Artikelnummer == articlenumber);
                if (p != null) {
                    article.Price = p.Einzelpreis;
                }
                // ToList reads all parts-list rows before the recursion, and each recursive call
                // opens its own context. An element number with no Artikel row gives a Part whose
                // Element is null.
                foreach (ArtikelStueckliste s in db.ArtikelStuecklisteDbSet.Where(i => i.Stueckliste == articlenumber).ToList()) {
                    article.Partslist.Add(new Part() { Element = GetArticle(s.Element), Quantity = s.Menge, Dimensions = s.dat_Masse, Rounding = s.dat_Rundung });
                }
                return article;
            }
        }

        /// <summary>
        /// Finds the Kaminkopf row by the two-part key (articlenumber, height) and returns its
        /// Preis. A zero result can mean either no matching row or a stored price of zero.
        /// </summary>
        public static decimal GetChimneyTopPrice(string articlenumber, int height ) {
            using (SmartCalcDb db = new SmartCalcDb()) {
                Kaminkopf k  = db.KaminkopfDbSet.Find(articlenumber, height);
                if (k == null) {
                    return decimal.Zero;
                }
                return k.Preis;
            }
        }

        /// <summary>
        /// Stores a snapshot of the calculation as a new Testcase. Only variables whose Value is
        /// non-null go into KeyValueList. ZusatzArtikel, SonderArtikel and Stueckliste become
        /// PositionList, SpecialList and PartList, each holding article number, description and
        /// quantity. No path returns false.
        /// </summary>
        public static bool CreateTestcase(Calculation c, string status, int userId) {
            using (SmartCalcDb db = new SmartCalcDb()) {

                Testcase t = new Testcase();

                t.KeyValueList = new List<Input>();
                foreach (Variable v in c.vars.Values) {
                    if (v.Value != null) {
                        t.KeyValueList.Add(v.GetKeyValue());
                    }
                }
                t.PositionList = new List<DtoPosition>();
                foreach (Position p in c.ZusatzArtikel) {
                    t.PositionList.Add(new DtoPosition() { Articlenumber = p.Article.Number, Description = p.Article.Description, Quantity = p.Quantity });
                }
                t.SpecialList = new List<DtoPosition>();
                foreach (Position p in c.SonderArtikel) {
                    t.SpecialList.Add(new DtoPosition() { Articlenumber = p.Article.Number, Description = p.Article.Description, Quantity = p.Quantity });
                }
                t.PartList = new List<DtoPosition>();
                // Stueckliste is enumerated through its Values, so its keys are not stored.
                foreach (Position p in c.Stueckliste.Values) {
                    t.PartList.Add(new DtoPosition() { Articlenumber = p.Article.Number, Description = p.Article.Description, Quantity = p.Quantity });
                }
                t.Created = DateTime.Now;
                t.Status = status;
                t.UserId = userId;
                db.TestcaseDbSet.Add(t);
                db.SaveChanges();

                return true;
            }
        }

        /// <summary>
        /// Selects test cases whose stored inputs match this calculation on the listed key
        /// variables that have a non-null value, then loads those cases with KeyValueList. When
        /// none of these variables is set, every Testcase ID is selected.
        /// </summary>
        public static List<Testcase> GetTestcases(Calculation c) {
            int cnt = 0;
            string selects = "";
            string neq = "";
            List<object> values = new List<object>();
            foreach (Variable v in c.vars.Values) {
                if (v.Value != null) {
                    if (v.Name.Equals("Kamintyp") ||
                        v.Name.Equals("Durchmesser") ||
                        v.Name.Equals("Luftschacht") ||
                        v.Name.Equals("kleiner Durchmesser") ||
                        v.Name.Equals("großer Durchmesser")) {

                        // cnt numbers both the derived tables iSelN and the placeholders {N-1}.
                        // values is appended in the same order, so placeholder {k} binds to
                        // values[k].
                        cnt += 1;
                        values.Add(v.Value.ToString());
                        if (cnt == 1) {
                            selects = "(SELECT [ID] FROM [Input] WHERE ([Key] = '" + v.Name + "' AND ValueString = {" + (cnt - 1) + "})) iSel" + cnt;
                        } else if (cnt == 2) {
                            selects += ", (SELECT [ID] FROM [Input] WHERE ([Key] = '" + v.Name + "' AND ValueString = {" + (cnt - 1) + "})) iSel" + cnt;
                            // Example: with Kamintyp and Durchmesser set, selects holds iSel1 with
                            // {0} and iSel2 with {1}, and neq becomes "iSel1.ID = iSel2.ID". A
                            // third variable appends " AND iSel1.ID = iSel3.ID".
                            neq += "iSel1.ID = iSel" + cnt + ".ID";
                        } else {
                            selects += ", (SELECT [ID] FROM [Input] WHERE ([Key] = '" + v.Name + "' AND ValueString = {" + (cnt - 1) + "})) iSel" + cnt;
                            neq += " AND iSel1.ID = iSel" + cnt + ".ID";
                        }
                    }
                }
            }
            using (SmartCalcDb db = new SmartCalcDb()) {
                // The derived tables are cross-joined, and the WHERE keeps only rows where every
                // subquery returned the same Input ID. With a single variable there is no join
                // condition. The IDs come from the Input table's ID column and are then matched
                // against Testcase.ID.
                int[] ids = db.Database.SqlQuery<int>(cnt == 0 ? "SELECT [ID] FROM [Testcase]" : "SELECT iSel1.ID FROM " + selects + (cnt == 1 ? "" : " WHERE " + neq), values.ToArray()).ToArray();
                // Lade Testfälle
                return db.TestcaseDbSet.Include("KeyValueList").Where(t => ids.Contains(t.ID)).ToList<Testcase>();
            }
        }

        /// <summary>
        /// SqlQuery runs the raw SELECT, and OrderByDescending then sorts the materialized rows by
        /// ID in memory.
        /// </summary>
        public static List<Test> GetAllTests() {
            using (SmartCalcDb db = new SmartCalcDb()) {
                return db.Database.SqlQuery<Test>("SELECT * FROM Tests").OrderByDescending(i => i.ID).ToList<Test>();
            }
        }

        /// <summary>
        /// Finds the case by primary key and loads KeyValueList explicitly while the context is
        /// still open, because navigation properties cannot be loaded after disposal. The other
        /// lists stay unloaded.
        /// </summary>
        public static Testcase GetTestcase(int id) {
            using (SmartCalcDb db = new SmartCalcDb()) {
                Testcase t = db.TestcaseDbSet.Find(id);
                db.Entry(t).Collection("KeyValueList").Load();
                return t;
            }
        }

        /// <summary>
        /// Replays every stored Testcase against a Calculation configured from the XML at xmlPath
        /// and prints mismatches to the console. The result is always true, so outcomes are visible
        /// only in the output.
        /// </summary>
        public static bool CheckTestcases(string xmlPath) {

            using (SmartCalcDb db = new SmartCalcDb()) {

                foreach (Testcase t in db.TestcaseDbSet) {
                    Console.WriteLine("Testcase " + t.ID + " " + t.Status);

                    // A fresh Calculation for each case keeps values from the previous case from
                    // carrying over.
                    Calculation calc = new Calculation();
                    calc.ReadXmlCondition(xmlPath);

                    // All four collections are loaded explicitly because the comparisons below
                    // read them.
                    db.Entry(t).Collection("KeyValueList").Load();
                    db.Entry(t).Collection("PositionList").Load();
                    db.Entry(t).Collection("PartList").Load();
                    db.Entry(t).Collection("SpecialList").Load();

                    // An exception while setting variables or running is printed, and the
                    // comparison still runs on whatever the calculation holds.
                    try {
                        foreach (Input key in t.KeyValueList) {
                            // If setting the stored Value fails, ValueString is parsed as a double
                            // after '.' is replaced by ','. For example, "1.5" becomes "1,5",
                            // which parses as 1.5 under a culture that uses a decimal comma.
                            if (!calc.SetVariable(key.Key, key.Value)) {
                                // Wert kann auch string seine
                                if (!calc.SetVariable(key.Key, Double.Parse(key.ValueString.Replace('.',',')))) {
                                    // eigentlich nun ein Fehler
                                    Console.WriteLine("Cannot set variable: " + key.Key);
                                }
                            }
                        }
                        // Run follows all variable assignments, so the results use the complete
                        // input set.
                        calc.Run();
                    } catch (Exception ex) {
                        Console.WriteLine(ex.Message);
                    }

                    // A count mismatch is printed only by list name. The loops below name
                    // individual article numbers.
                    if (calc.ZusatzArtikel.Count != t.PositionList.Count) {
                        Console.WriteLine("calc.ZusatzArtikel");
                    }
                    if (calc.SonderArtikel.Count != t.SpecialList.Count) {
                        Console.WriteLine("calc.SonderArtikel");
                    }
                    if (calc.Stueckliste.Count != t.PartList.Count) {
                        Console.WriteLine("calc.Stueckliste");
                    }
                    foreach (Position pos in calc.ZusatzArtikel) {
                        DtoPosition p = t.PositionList.Find(x => x.Articlenumber == pos.Article.Number);
                        if (p == null || pos.Quantity != p.Quantity) {
                            Console.WriteLine("calc.ZusatzArtikel "+pos.Article.Number);
                        }
                    }
                    // Special articles are checked only for presence, not quantity.
                    foreach (Position pos in calc.SonderArtikel) {
                        DtoPosition p = t.SpecialList.Find(x => x.Articlenumber == pos.Article.Number);
                        if (p == null ) {
                            Console.WriteLine("calc.SonderArtikel " + pos.Article.Number);
                        }
                    }
                    // Each calculated part must appear in PartList with the same quantity. Entries
                    // that exist only in the stored list are caught only by the count check above.
                    foreach (Position pos in calc.Stueckliste.Values) {
                        DtoPosition p = t.PartList.Find(x => x.Articlenumber == pos.Article.Number);
                        if (p == null || pos.Quantity != p.Quantity) {
                            Console.WriteLine("calc.Stueckliste " + pos.Article.Number);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies every Kaminkopf row read through SmartCalcDb into SQLiteContext. Changes are
        /// saved after each row, so an error leaves the rows before it stored.
        /// </summary>
        public static void CheckSQLite() {
            // Wir wollen die SQLServer-Datenbank in die SQLite-Datenbank übertragen
            // Lade alle Kaminkoepfe
            
            using (SQLiteContext sq = new SQLiteContext()) {
                using (SmartCalcDb db = new SmartCalcDb()) {
                    
                    // ToList reads all rows first, so inserting into the other context does not
                    // overlap an open query.
                    List<Kaminkopf> l = db.KaminkopfDbSet.ToList<Kaminkopf>();
                    foreach (Kaminkopf k in l) {
                        sq.KaminkopfDbSet.Add(k);
                        sq.SaveChanges();
                    }
                }
            }
            
        }

        /// <summary>
        /// Saves a calculation to SaveDb as a Save header plus child rows, and returns the header's
        /// ID. Only SonderArtikel are stored as positions.
        /// </summary>
        public static long SaveCalc(string saveFile, Calculation c, Prices prices, string description) {

            using (SaveDb db = new SaveDb()) {
                Save s = new Save();

                s.Customer = description;
                s.BuildingProject = c.GetTextVariable("Bauvorhaben");
                s.Chimney = c.GetTextVariable("Kamintyp");
                s.Date = c.GetTextVariable("Datum");
                s.DiscountChimney = prices.DiscountChimney;
                s.DiscountChimneyTop = prices.DiscountChimneyTop;
                s.FreightChimney = prices.FreightChimney;
                s.FreightChimneyTop = prices.FreightChimneyTop;
                s.Created = DateTime.Now.ToString();
                db.SaveDbSet.Add(s);
                // s.ID is read after this SaveChanges and copied into every child row below, so
                // the header must be saved first.
                db.SaveChanges();

                foreach (Variable v in c.vars.Values) {
                    if (v.Value != null) {
                        Input input = v.GetKeyValue();
                        // Input stores the owning Save ID as int. InputText and DtoPosition take
                        // the long value directly.
                        input.ID = (int)s.ID;
                        db.InputDbSet.Add(input);
                    }
                }
                db.SaveChanges();

                // Text entries with a null value are skipped.
                foreach (String key in c.texts.Keys) {
                    if (c.texts[key] != null) {
                        InputText input = new InputText();
                        input.ID = s.ID;
                        input.Key = key;
                        input.Value = c.texts[key];
                        db.InputTextDbSet.Add(input);
                    }
                }
                db.SaveChanges();

                // These positions are read back by LoadCalc into spezialStore.
                foreach (Position pos in c.SonderArtikel) {
                    DtoPosition position = new DtoPosition();
                    position.ID = s.ID;
                    position.Articlenumber = pos.Article.Number;
                    position.Description = pos.Article.Description;
                    position.Quantity = pos.Quantity;
                    db.PositionDbSet.Add(position);
                }
                db.SaveChanges();

                return s.ID;
            }
        }

        /// <summary>
        /// Overwrites the Save with this ID. It updates the header fields, deletes all Input,
        /// InputText and DtoPosition rows carrying that ID, then inserts the current ones as
        /// SaveCalc does. Created keeps its original value. Each stage is saved separately, so an
        /// error midway leaves earlier stages committed.
        /// </summary>
        public static long UpdateCalc(string saveFile, long ID, Calculation c, Prices prices, string description) {

            using (SaveDb db = new SaveDb()) {
                Save s = db.SaveDbSet.Find(ID);

                s.Customer = description;
                s.BuildingProject = c.GetTextVariable("Bauvorhaben");
                s.Chimney = c.GetTextVariable("Kamintyp");
                s.Date = c.GetTextVariable("Datum");
                s.DiscountChimney = prices.DiscountChimney;
                s.DiscountChimneyTop = prices.DiscountChimneyTop;
                s.FreightChimney = prices.FreightChimney;
                s.FreightChimneyTop = prices.FreightChimneyTop;
                db.SaveChanges();

                // ToList materializes the rows before any Remove, so the query is not enumerated
                // while the set changes.
                foreach (Input i in db.InputDbSet.Where(i => i.ID == ID).ToList<Input>()) {
                    db.InputDbSet.Remove(i);
                }
                db.SaveChanges();

                foreach (InputText i in db.InputTextDbSet.Where(i => i.ID == ID).ToList<InputText>()) {
                    db.InputTextDbSet.Remove(i);
                }
                db.SaveChanges();

                foreach (DtoPosition i in db.PositionDbSet.Where(i => i.ID == ID).ToList<DtoPosition>()) {
                    db.PositionDbSet.Remove(i);
                }
                db.SaveChanges();

                foreach (Variable v in c.vars.Values) {
                    if (v.Value != null) {
                        Input input = v.GetKeyValue();
                        input.ID = (int)s.ID;
                        db.InputDbSet.Add(input);
                    }
                }
                db.SaveChanges();

                foreach (String key in c.texts.Keys) {
                    if (c.texts[key] != null) {
                        InputText input = new InputText();
                        input.ID = s.ID;
                        input.Key = key;
                        input.Value = c.texts[key];
                        db.InputTextDbSet.Add(input);
                    }
                }
                db.SaveChanges();

                foreach (Position pos in c.SonderArtikel) {
                    DtoPosition position = new DtoPosition();
                    position.ID = s.ID;
                    position.Articlenumber = pos.Article.Number;
                    position.Description = pos.Article.Description;
                    position.Quantity = pos.Quantity;
                    db.PositionDbSet.Add(position);
                }
                db.SaveChanges();

                return s.ID;
            }
        }

        /// <summary>
        /// Rebuilds a Calculation from saved rows and returns the header data through out
        /// parameters. These are set to empty defaults first, so they are assigned even when no
        /// Save exists and null is returned. Nullable discount and freight values become 0.
        /// </summary>
        public static Calculation LoadCalc(string saveFile, long ID, out Prices prices, out Dictionary<string, double> spezialStore, out string description) {

            using (SaveDb db = new SaveDb()) {
                prices = new Prices();
                spezialStore = new Dictionary<string, double>();
                description = null;

                Save s = db.SaveDbSet.Find(ID);
                if (s == null) return null;
                description = s.Customer;
                prices = new Prices() { DiscountChimney = s.DiscountChimney.GetValueOrDefault(), DiscountChimneyTop = s.DiscountChimneyTop.GetValueOrDefault(), FreightChimney = s.FreightChimney.GetValueOrDefault(), FreightChimneyTop = s.FreightChimneyTop.GetValueOrDefault() };

                Calculation calc = new Calculation();

                foreach (Input i in db.InputDbSet.Where(i => i.ID == ID).ToList<Input>()) {
                    // For "Höhe", ValueString is parsed with the current culture. Every other key
                    // is set from the stored Value.
                    if (i.Key.Equals("Höhe")) {
                        // wegen des Kommas
                        calc.SetVariable(i.Key, Double.Parse(i.ValueString));
                    } else {
                        calc.SetVariable(i.Key, i.Value);
                    }
                }
                foreach (InputText i in db.InputTextDbSet.Where(i => i.ID == ID).ToList<InputText>()) {
                    calc.SetTextVariable(i.Key, i.ValueString);
                }
                // Only positions with a positive quantity enter spezialStore, keyed by article
                // number. Dictionary.Add throws if the same article number appears twice.
                foreach (DtoPosition p in db.PositionDbSet.Where(i => i.ID == ID).ToList<DtoPosition>()) {
                    if (p.Quantity > 0) {
                        spezialStore.Add(p.Articlenumber, p.Quantity);
                    }
                }

                return calc;
            }
        }

        /// <summary>
        /// Returns every Save row.
        /// </summary>
        public static List<Save> GetSaveList(string saveFile) {
            using (SaveDb db = new SaveDb()) {
                return db.SaveDbSet.ToList<Save>();
            }
        }

    }

}
