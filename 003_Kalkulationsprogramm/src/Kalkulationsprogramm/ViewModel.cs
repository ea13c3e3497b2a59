/*
 * Connects a data-bound user interface to a SmartCalc Calculation that configures and prices a
 * chimney quote. Each option setter pushes its value into the calculation through SetVariable,
 * which marks the state dirty. Recalc, or any reader that calls RecalcCalc, then runs the
 * calculation once, applies manual special-article quantities and recomputes Prices. Choosing a
 * Kamintyp resets the quote and selects a Durchmesser, whose setter assigns a default to every
 * option; several option setters refresh or reselect dependent options. Quotes are written to a
 * SQLite file as one Save row plus Input, InputText and DtoPosition rows sharing its ID, and are
 * read back from it; quotes can also be written as a PDF or as a semicolon-separated DAT file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using SmartCalc.Calc;
using SmartCalc.Calc.EntityFramework;
using SmartCalc.PDFSharpLibrary;
using Kalkulationsprogramm.Models;
using Calculation = SmartCalc.Calc.Calculation;

namespace Kalkulationsprogramm
{
    /// <summary>
    /// Calculation results are valid only while _dirty is false. Until Recalc (or another
    /// RecalcCalc caller) runs, Positions and PartList return empty lists and Prices returns a
    /// fresh Prices, so callers must recalculate before reading them.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        #region Private members
        /// <summary>
        /// The live calculation that every setter writes into. Load replaces it with a new instance
        /// built from the same condition file.
        /// </summary>
        private Calculation _calc;
        /// <summary>
        /// Filled by CalcPrices and handed out by the Prices property only while _dirty is false.
        /// </summary>
        private Prices _prices;
        /// <summary>
        /// Manual quantities for special articles, keyed by article number. RecalcCalc and
        /// GetPositionList copy these onto SonderArtikel entries with the same number. The Kamintyp
        /// setter and Load replace the whole dictionary.
        /// </summary>
        private Dictionary<string, double> _spezialStore;
        /// <summary>
        /// Path of the condition file. It is read into every Calculation this class creates, both
        /// in the constructor and in Load.
        /// </summary>
        private string _xmlPath;
        /// <summary>
        /// Set by SetVariable and SpecialStoreAdd, and cleared only by RecalcCalc after a
        /// calculation run. It starts as true, so the first RecalcCalc always runs the calculation.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// ID of the Save row this quote was last written to or loaded from. 0 means the quote has
        /// not been saved yet; Save with overwrite deletes the row with this ID.
        /// </summary>
        private long _saveID;
        #endregion

        #region Constructor
        /// <summary>
        /// The order of steps matters here. _KamintypList and _calc must exist before the Kamintyp
        /// assignment at the end, because that setter calls SetVariable and reads Kamintyp.Code
        /// through the Height setter.
        /// </summary>
        public ViewModel()
        {
            // Creates the working database and the save file from their template files on first
            // start. Existing working copies are left untouched, so saved quotes survive restarts.
            CopyIfMissing(Properties.Settings.Default.dbFile, Properties.Settings.Default.workDbFile);
            CopyIfMissing(Properties.Settings.Default.SaveFileEmpty, Properties.Settings.Default.SaveFile);
            // Only the date part is kept. The time of day is not part of the quote date that Save
            // and PDF pass on through Date.ToShortDateString.
            this.Date = System.DateTime.Now.Date;
            this.Land = "A";
            NotifyPropertyChanged("Land");
            // This list must be filled before the Kamintyp assignment below, which selects its
            // first entry.
            _KamintypList = Kamintyp.GetKamintypList();
            _xmlPath = Properties.Settings.Default.ConditionFile;

            _calc = new Calculation();
            // Loads the conditions before any variable is set, so that the SetVariable calls in
            // the Kamintyp cascade act on a configured calculation.
            _calc.ReadXmlCondition(_xmlPath);
            _prices = new Prices();
            _spezialStore = new Dictionary<string, double>();
            // Starts dirty so that the first Recalc runs the calculation even if nothing has
            // changed since construction.
            _dirty = true;
            _saveID = 0;
            // Triggers the full Kamintyp cascade: type variables, the diameter list, cleared
            // options, height 10, zero discounts and freight, and default options through the
            // Durchmesser setter.
            Kamintyp = KamintypList.First();

            // Subscribed only after the constructor's cascade, so that cascade does not run
            // CalcPrices through this handler. After this point every qualifying notification
            // recomputes prices.
            this.PropertyChanged += this.ViewModel_PropertyChanged;
        }
        #endregion

        #region Public members
        /// <summary>
        /// Runs the calculation if anything changed and tells the bound views to reread the result
        /// properties, which now return real data because _dirty is false.
        /// </summary>
        public void Recalc()
        {
            // Marks the quote as having unsaved changes. Save and Load clear the flag again after
            // their own Recalc call.
            ShouldSave = true;
            RecalcCalc();
            NotifyPropertyChanged("Positions");
            NotifyPropertyChanged("PartList");
            NotifyPropertyChanged("Prices");
        }

        /// <summary>
        /// Passes straight through to the calculation without touching _dirty or the prices.
        /// </summary>
        public void WarmUp()
        {
            _calc.WarmUp();
        }

        /// <summary>
        /// Returns the calculation's current Output without recalculating first. GetStatus is the
        /// variant that runs RecalcCalc before returning it.
        /// </summary>
        public List<string> GetOutput()
        {
            return _calc.Output;
        }

        /// <summary>
        /// Writes the current quote as a new set of rows and returns whether a save ID is now set.
        /// With overwrite, the previously saved row is deleted after the new rows are written, so
        /// the quote always gets a new ID.
        /// </summary>
        public bool Save(string description, bool overwrite = false)
        {
            // Must come first. Prices returns an empty Prices while dirty, and HauptArtikel, which
            // is read below, is only valid after a calculation run.
            Recalc();
            // SetTextVariable does not mark the state dirty. These text assignments therefore do
            // not invalidate the results that Recalc just produced.
            SetTextVariable("Anrede", Anrede);
            SetTextVariable("Name", Name);
            SetTextVariable("Strasse", Strasse);
            SetTextVariable("Land", Land);
            SetTextVariable("Plz", Plz);
            SetTextVariable("Ort", Ort);
            SetTextVariable("Mail", Mail);
            SetTextVariable("Bauvorhaben", Bauvorhaben);
            SetTextVariable("Telefon", Phone);
            SetTextVariable("Datum", Date.ToShortDateString());
            SetTextVariable("AnbieterName", AnbieterName);
            SetTextVariable("AnbieterAdresse", AnbieterAdresse);
            SetTextVariable("AnbieterOrt", AnbieterOrt);
            SetTextVariable("AnbieterTelefon", AnbieterTelefon);
            SetTextVariable("SbText", SachbearbeiterText);
            SetTextVariable("SbName", SachbearbeiterName);
            SetTextVariable("SbTelefon", SachbearbeiterTelefon);
            // Stores the main article number of the calculated quote. The KamintypCode and
            // DurchmesserCode lines below are what Load uses to restore the selections.
            SetTextVariable("Kamintyp", _calc.HauptArtikel.Article.Number);
            SetTextVariable("KamintypCode", Kamintyp.Code);
            SetTextVariable("DurchmesserCode", Durchmesser.Code.ToString());

            // SaveFile
            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + Properties.Settings.Default.SaveFile))
            {
                con.Open();
                long id;

                // The insert and SELECT last_insert_rowid() run as one command, so ExecuteScalar
                // returns the ID of the Save row just inserted. The child rows below use that ID.
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Save (Customer, BuildingProject, Chimney, Date, DiscountChimney, DiscountChimneyTop, FreightChimney, FreightChimneyTop, Created)" +
                            "VALUES (@Customer, @BuildingProject, @Chimney, @Date, @DiscountChimney, @DiscountChimneyTop, @FreightChimney, @FreightChimneyTop, @Created);SELECT CAST(last_insert_rowid() AS int)", con))
                {
                    // The caller's description is stored as Customer. Load shows it again as
                    // SaveDescription and in the Title.
                    cmd.Parameters.AddWithValue("@Customer", description);
                    cmd.Parameters.AddWithValue("@BuildingProject", _calc.GetTextVariable("Bauvorhaben"));
                    cmd.Parameters.AddWithValue("@Chimney", _calc.GetTextVariable("Kamintyp"));
                    cmd.Parameters.AddWithValue("@Date", _calc.GetTextVariable("Datum"));
                    // These values come from the Prices property, which returns the computed
                    // _prices here because the Recalc above cleared _dirty.
                    cmd.Parameters.AddWithValue("@DiscountChimney", Prices.DiscountChimney);
                    cmd.Parameters.AddWithValue("@DiscountChimneyTop", Prices.DiscountChimneyTop);
                    cmd.Parameters.AddWithValue("@FreightChimney", Prices.FreightChimney);
                    cmd.Parameters.AddWithValue("@FreightChimneyTop", Prices.FreightChimneyTop);
                    cmd.Parameters.AddWithValue("@Created", DateTime.Now);
                    id = long.Parse(cmd.ExecuteScalar().ToString());
                }

                // Writes one Input row for each calculation variable with a non-null value. Values
                // are stored through ToString, so Load reads them back as strings, except Höhe,
                // which Load parses back into a double.
                foreach (Variable variable in _calc.vars.Values)
                {
                    if (variable.Value != null)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Input (ID,Key,ValueString) VALUES (@ID, @Key, @ValueString)", con))
                        {
                            cmd.Parameters.AddWithValue("@ID", id);
                            cmd.Parameters.AddWithValue("@Key", variable.Name);
                            cmd.Parameters.AddWithValue("@ValueString", variable.Value.ToString());
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                // Writes one InputText row for each non-null text variable. These include the
                // customer fields and the two selection codes set above.
                foreach (string key in _calc.texts.Keys)
                {
                    if (_calc.texts[key] != null)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO InputText (ID,Key,ValueString) VALUES (@ID, @Key, @ValueString)", con))
                        {
                            cmd.Parameters.AddWithValue("@ID", id);
                            cmd.Parameters.AddWithValue("@Key", key);
                            cmd.Parameters.AddWithValue("@ValueString", _calc.texts[key].ToString());
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                // Writes every special article with its current quantity, zero included. Load
                // keeps only the rows whose quantity is above zero.
                foreach (Position pos in _calc.SonderArtikel)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DtoPosition (ID,Articlenumber,Description,Quantity) VALUES (@ID, @Articlenumber, @Description, @Quantity)", con))
                    {
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.Parameters.AddWithValue("@Articlenumber", pos.Article.Number);
                        cmd.Parameters.AddWithValue("@Description", pos.Article.Description);
                        cmd.Parameters.AddWithValue("@Quantity", pos.Quantity);
                        cmd.ExecuteScalar();
                    }
                }

                con.Close();
                // The old row is removed only after the new rows exist. This runs outside the
                // using block for the command but still inside the block for the connection, and
                // DeleteFromSaveList opens its own connection.
                if (overwrite && _saveID > 0)
                {
                    DeleteFromSaveList(_saveID);
                }
                // From now on SaveID refers to the new row, so a later overwrite save deletes this
                // one.
                _saveID = id;
            }
            ShouldSave = false;
            SaveDescription = description;
            NotifyPropertyChanged("Title");
            // Returns true whenever a row ID was obtained, because _saveID has just been set to
            // it.
            return _saveID != 0;
        }

        /// <summary>
        /// Rebuilds the whole view model from saved rows. The stored values are read into a
        /// temporary calculation, the live calculation is replaced with a fresh one, and then each
        /// value is pushed back through the normal property setters so that dependent lists and
        /// defaults stay consistent.
        /// </summary>
        public void Load(long id)
        {
            // Holds the stored discount and freight values until they are applied through the
            // clamping setters near the end.
            Prices prices;
            Dictionary<string, double> specialList = new Dictionary<string, double>();

            // Used only as a container for the stored variables and texts. It never runs, and the
            // live _calc is created separately below.
            Calculation calc = new Calculation();
            // Keeps its default values if no Save row with this ID exists.
            Save saveEntity = new Save();

            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + Properties.Settings.Default.SaveFile))
            {
                con.Open();

                // Reads the Save row for this ID. If several rows matched, the last one read would
                // win, because each row replaces saveEntity.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM Save WHERE ID = " + id.ToString(), con))
                {
                    SQLiteDataReader rdr = cmd.ExecuteReader();
                    if (rdr.HasRows)
                    {
                        while (rdr.Read())
                        {
                            saveEntity = new Save
                            {
                                BuildingProject = rdr.GetValue(rdr.GetOrdinal("BuildingProject")).ToString(),
                                Chimney = rdr.GetValue(rdr.GetOrdinal("Chimney")).ToString(),
                                Created = rdr.GetString(rdr.GetOrdinal("Created")),
                                Customer = rdr.GetValue(rdr.GetOrdinal("Customer")).ToString(),
                                Date = rdr.GetValue(rdr.GetOrdinal("Date")).ToString(),
                                DiscountChimney = rdr.GetValue(rdr.GetOrdinal("DiscountChimney")) as decimal?,
                                DiscountChimneyTop = rdr.GetValue(rdr.GetOrdinal("DiscountChimneyTop")) as decimal?,
                                FreightChimney = rdr.GetValue(rdr.GetOrdinal("FreightChimney")) as decimal?,
                                FreightChimneyTop = rdr.GetValue(rdr.GetOrdinal("FreightChimneyTop")) as decimal?,
                                ID = rdr.GetInt64(rdr.GetOrdinal("ID"))
                            };
                        }
                    }
                }

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM Input WHERE ID = " + id.ToString(), con))
                {
                    SQLiteDataReader rdr = cmd.ExecuteReader();
                    if (rdr.HasRows)
                    {
                        while (rdr.Read())
                        {
                            // Höhe is converted to a double because the height is later read back
                            // with a direct (double) cast. Every other key stays a string, so it
                            // can be compared with option names.
                            if (rdr.GetValue(rdr.GetOrdinal("Key")).ToString().Equals("Höhe"))
                            {
                                calc.SetVariable("Höhe", double.Parse(rdr.GetValue(rdr.GetOrdinal("ValueString")).ToString()));
                            }
                            else
                            {
                                calc.SetVariable(rdr.GetValue(rdr.GetOrdinal("Key")).ToString(), rdr.GetValue(rdr.GetOrdinal("ValueString")).ToString());
                            }
                        }
                    }
                }

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM InputText WHERE ID = " + id.ToString(), con))
                {
                    SQLiteDataReader rdr = cmd.ExecuteReader();
                    if (rdr.HasRows)
                    {
                        while (rdr.Read())
                        {
                            calc.SetTextVariable(rdr.GetValue(rdr.GetOrdinal("Key")).ToString(), rdr.GetValue(rdr.GetOrdinal("ValueString")).ToString());
                        }
                    }
                }

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DtoPosition WHERE ID = " + id.ToString(), con))
                {
                    SQLiteDataReader rdr = cmd.ExecuteReader();
                    if (rdr.HasRows)
                    {
                        while (rdr.Read())
                        {
                            // Special articles saved with zero quantity are skipped.
                            // Dictionary.Add throws if one save holds the same article number
                            // twice.
                            if (rdr.GetDouble(rdr.GetOrdinal("Quantity")) > 0)
                            {
                                specialList.Add(rdr.GetValue(rdr.GetOrdinal("Articlenumber")).ToString(), rdr.GetDouble(rdr.GetOrdinal("Quantity")));
                            }
                        }
                    }
                }
            }

            // Collected here and applied only after Kamintyp and Durchmesser are restored. The
            // Kamintyp setter would otherwise reset these values to 0.
            prices = new Prices();
            prices.DiscountChimney = saveEntity.DiscountChimney.GetValueOrDefault();
            prices.DiscountChimneyTop = saveEntity.DiscountChimneyTop.GetValueOrDefault();
            prices.FreightChimney = saveEntity.FreightChimney.GetValueOrDefault();
            prices.FreightChimneyTop = saveEntity.FreightChimneyTop.GetValueOrDefault();

            // The saved Customer text becomes the description shown in Title.
            this.SaveDescription = saveEntity.Customer;
            NotifyPropertyChanged("Title");
            // The previous calculation and all its variables are discarded. Everything below is
            // reapplied through setters into this new instance.
            _calc = new Calculation();
            _saveID = id;
            _calc.ReadXmlCondition(_xmlPath);
            // Customer text fields are plain properties without their own notification, so each
            // assignment is followed by an explicit NotifyPropertyChanged.
            Anrede = calc.GetTextVariable("Anrede");
            NotifyPropertyChanged("Anrede");
            Name = calc.GetTextVariable("Name");
            NotifyPropertyChanged("Name");
            Strasse = calc.GetTextVariable("Strasse");
            NotifyPropertyChanged("Strasse");
            Land = calc.GetTextVariable("Land");
            NotifyPropertyChanged("Land");
            Plz = calc.GetTextVariable("Plz");
            NotifyPropertyChanged("Plz");
            Ort = calc.GetTextVariable("Ort");
            NotifyPropertyChanged("Ort");
            Mail = calc.GetTextVariable("Mail");
            NotifyPropertyChanged("Mail");
            Bauvorhaben = calc.GetTextVariable("Bauvorhaben");
            NotifyPropertyChanged("Bauvorhaben");
            Phone = calc.GetTextVariable("Telefon");
            NotifyPropertyChanged("Phone");
            DateTime date;
            // If the stored date text cannot be parsed, the current Date is kept, although Date is
            // still announced.
            if (DateTime.TryParse(calc.GetTextVariable("Datum"), out date))
            {
                Date = date;
            }
            NotifyPropertyChanged("Date");

            // The backing field is assigned directly to bypass the Kamintyp setter, which would
            // clear the special store, reset the height and zero the prices. The next lines repeat
            // that setter's first steps: the two variables and the diameter list.
            _Kamintyp = KamintypList.Where(i => i.Code == calc.GetTextVariable("KamintypCode")).First();
            SetVariable("Kamintyp", _Kamintyp.Typ);
            SetVariable("Luftschacht", _Kamintyp.Luftschacht);
            NotifyPropertyChanged("Kamintyp");
            _DurchmesserList = Models.Durchmesser.GetDurchmesser().Where(d => d.KamintypCode.Equals(Kamintyp.Code)).ToList();
            NotifyPropertyChanged("DurchmesserList");
            // The diameter is matched by its Code in text form, which is how Save stored it. The
            // Durchmesser setter then resets every option to its default, so it must run before
            // the stored options below are restored.
            Durchmesser = _DurchmesserList.Where(i => i.Code.ToString().Equals(calc.GetTextVariable("DurchmesserCode"))).First();
            // Assigned through the setters, so discounts are clamped to 0..100 and negative
            // freight becomes 0.
            DiscountChimney = prices.DiscountChimney;
            DiscountChimneyTop = prices.DiscountChimneyTop;
            FreightChimney = prices.FreightChimney;
            FreightChimneyTop = prices.FreightChimneyTop;
            // Replaces the manual quantities with the saved ones. Those that were not above zero
            // were filtered out above.
            _spezialStore = specialList;

            // Falls back to a height of 10 when none was stored. The height is set after Kamintyp
            // because its rounding depends on Kamintyp.Code; a stored value that was already
            // snapped stays the same, for example 10.5 for EDW.
            if (calc.vars["Höhe"].Value == null) 
            { 
                Height = 10; 
            } else 
            { 
                Height = (double)calc.vars["Höhe"].Value; 
            }
                
            // Each option is restored only if it was stored. Matching uses Name.Equals on the
            // stored object, which is true only for a string with the same text. SelectFirst
            // returns null when no current list entry matches, and that null becomes the
            // selection.
            if (calc.vars.ContainsKey("Fertigfuß") && calc.vars["Fertigfuß"].Value != null)
            {
                Fertigfuss = SelectFirst(FertigfussList.Where(i => i.Name.Equals(calc.vars["Fertigfuß"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Lüftung") && calc.vars["Lüftung"].Value != null)
            {
                Lueftung = SelectFirst(LueftungList.Where(i => i.Name.Equals(calc.vars["Lüftung"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Thermo-Trennsteine") && calc.vars["Thermo-Trennsteine"].Value != null)
            {
                Thermotrennsteine = SelectFirst(ThermotrennsteineList.Where(i => i.Name.Equals(calc.vars["Thermo-Trennsteine"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_EZ") && calc.vars["Rauchrohranschluss_EZ"].Value != null)
            {
                Rauchrohranschluss_EZ = SelectFirst(Rauchrohranschluss_EZList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_EZ"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_GR") && calc.vars["Rauchrohranschluss_GR"].Value != null)
            {
                Rauchrohranschluss_GR = SelectFirst(Rauchrohranschluss_GRList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_GR"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_KL") && calc.vars["Rauchrohranschluss_KL"].Value != null)
            {
                Rauchrohranschluss_KL = SelectFirst(Rauchrohranschluss_KLList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_KL"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_90_EZ") && calc.vars["Rauchrohranschluss_90_EZ"].Value != null)
            {
                Rauchrohranschluss_90_EZ = SelectFirst(Rauchrohranschluss_90_EZList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_90_EZ"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_90_GR") && calc.vars["Rauchrohranschluss_90_GR"].Value != null)
            {
                Rauchrohranschluss_90_GR = SelectFirst(Rauchrohranschluss_90_GRList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_90_GR"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_90_KL") && calc.vars["Rauchrohranschluss_90_KL"].Value != null)
            {
                Rauchrohranschluss_90_KL = SelectFirst(Rauchrohranschluss_90_KLList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_90_KL"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("zusätzliche Putztür_EZ") && calc.vars["zusätzliche Putztür_EZ"].Value != null)
            {
                Putztuer_EZ = SelectFirst(Putztuer_EZList.Where(i => i.Name.Equals(calc.vars["zusätzliche Putztür_EZ"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("zusätzliche Putztür_GR") && calc.vars["zusätzliche Putztür_GR"].Value != null)
            {
                Putztuer_GR = SelectFirst(Putztuer_GRList.Where(i => i.Name.Equals(calc.vars["zusätzliche Putztür_GR"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("zusätzliche Putztür_KL") && calc.vars["zusätzliche Putztür_KL"].Value != null)
            {
                Putztuer_KL = SelectFirst(Putztuer_KLList.Where(i => i.Name.Equals(calc.vars["zusätzliche Putztür_KL"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Anschluss Brennwertgerät") && calc.vars["Anschluss Brennwertgerät"].Value != null)
            {
                BrennwertGeraet = SelectFirst(BrennwertGeraetList.Where(i => i.Name.Equals(calc.vars["Anschluss Brennwertgerät"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Abdeckplatte") && calc.vars["Abdeckplatte"].Value != null)
            {
                Abdeckplatte = SelectFirst(AbdeckplatteList.Where(i => i.Name.Equals(calc.vars["Abdeckplatte"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Kaminkopf") && calc.vars["Kaminkopf"].Value != null)
            {
                Kaminkopf = SelectFirst(KaminkopfList.Where(i => i.Name.Equals(calc.vars["Kaminkopf"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Struktur Kaminkopf") && calc.vars["Struktur Kaminkopf"].Value != null)
            {
                KaminkopfStruktur = SelectFirst(KaminkopfStrukturList.Where(i => i.Name.Equals(calc.vars["Struktur Kaminkopf"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Farbe Kaminkopf") && calc.vars["Farbe Kaminkopf"].Value != null)
            {
                KaminkopfFarbe = SelectFirst(KaminkopfFarbeList.Where(i => i.Name.Equals(calc.vars["Farbe Kaminkopf"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Raster Kaminkopf") && calc.vars["Raster Kaminkopf"].Value != null)
            {
                KaminkopfRaster = SelectFirst(KaminkopfRasterList.Where(i => i.Name.Equals(calc.vars["Raster Kaminkopf"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Edelstahlaufsatz") && calc.vars["Edelstahlaufsatz"].Value != null)
            {
                Edelstahlaufsatz = SelectFirst(EdelstahlaufsatzList.Where(i => i.Name.Equals(calc.vars["Edelstahlaufsatz"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Bewehrungsset") && calc.vars["Bewehrungsset"].Value != null)
            {
                Bewehrungsset = SelectFirst(BewehrungssetList.Where(i => i.Name.Equals(calc.vars["Bewehrungsset"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Bauhöhe Edelstahlaufsatz") && calc.vars["Bauhöhe Edelstahlaufsatz"].Value != null)
            {
                EdelstahlaufsatzBauhoehe = SelectFirst(EdelstahlaufsatzBauhoeheList.Where(i => i.Name.Equals(calc.vars["Bauhöhe Edelstahlaufsatz"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Putztür Edelstahlaufsatz") && calc.vars["Putztür Edelstahlaufsatz"].Value != null)
            {
                EdelstahlaufsatzPutztuer = SelectFirst(EdelstahlaufsatzPutztuerList.Where(i => i.Name.Equals(calc.vars["Putztür Edelstahlaufsatz"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Mündungsabdeckung Edelstahlaufsatz") && calc.vars["Mündungsabdeckung Edelstahlaufsatz"].Value != null)
            {
                EdelstahlaufsatzMuendungsabdeckung = SelectFirst(EdelstahlaufsatzMuendungsabdeckungList.Where(i => i.Name.Equals(calc.vars["Mündungsabdeckung Edelstahlaufsatz"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Montageart") && calc.vars["Montageart"].Value != null)
            {
                Montageart = SelectFirst(MontageartList.Where(i => i.Name.Equals(calc.vars["Montageart"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Putztüranschluss") && calc.vars["Putztüranschluss"].Value != null)
            {
                Putztueranschluss = SelectFirst(PutztueranschlussList.Where(i => i.Name.Equals(calc.vars["Putztüranschluss"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Rauchrohranschluss_ES") && calc.vars["Rauchrohranschluss_ES"].Value != null)
            {
                RauchrohranschlussES = SelectFirst(RauchrohranschlussESList.Where(i => i.Name.Equals(calc.vars["Rauchrohranschluss_ES"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("RA - Verlängerung") && calc.vars["RA - Verlängerung"].Value != null)
            {
                RAVerlaengerung = SelectFirst(RAVerlaengerungList.Where(i => i.Name.Equals(calc.vars["RA - Verlängerung"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Dachdurchführung") && calc.vars["Dachdurchführung"].Value != null)
            {
                Dachdurchfuehrung = SelectFirst(DachdurchfuehrungList.Where(i => i.Name.Equals(calc.vars["Dachdurchführung"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Mündungsabdeckung (Regenhaube)") && calc.vars["Mündungsabdeckung (Regenhaube)"].Value != null)
            {
                Muendungsabdeckung = SelectFirst(MuendungsabdeckungList.Where(i => i.Name.Equals(calc.vars["Mündungsabdeckung (Regenhaube)"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Wandabstand > 50mm") && calc.vars["Wandabstand > 50mm"].Value != null)
            {
                Wandabstand50 = SelectFirst(Wandabstand50List.Where(i => i.Name.Equals(calc.vars["Wandabstand > 50mm"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Anschlussrosette") && calc.vars["Anschlussrosette"].Value != null)
            {
                Anschlussrosette = SelectFirst(AnschlussrosetteList.Where(i => i.Name.Equals(calc.vars["Anschlussrosette"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Wandabstand > 75mm (50mm)") && calc.vars["Wandabstand > 75mm (50mm)"].Value != null)
            {
                Wandabstand75 = SelectFirst(Wandabstand75List.Where(i => i.Name.Equals(calc.vars["Wandabstand > 75mm (50mm)"].Value)).ToList());
            }
            if (calc.vars.ContainsKey("Darstellung") && calc.vars["Darstellung"].Value != null)
            {
                Darstellung = SelectFirst(DarstellungList.Where(i => i.Name.Equals(calc.vars["Darstellung"].Value)).ToList());
            }

            // Runs the calculation with all restored inputs. ShouldSave is then cleared because
            // the setters above set it, even though nothing differs from the saved quote.
            Recalc();
            ShouldSave = false;
        }

        /// <summary>
        /// Returns the first element, or null for an empty list, instead of throwing as First()
        /// would.
        /// </summary>
        private Item SelectFirst(List<Item> list)
        {
            if (list.Count() == 0)
            {
                return null;
            }
            return list.First();
        }

        /// <summary>
        /// Writes the quote as Angebot.pdf in the export folder and opens it. If an older file
        /// cannot be deleted, for example because it is open in a viewer, a new file named with a
        /// GUID is written instead.
        /// </summary>
        public void PDF()
        {
            // The PDF needs current positions and prices, so the calculation is run first.
            Recalc();
            string path = Properties.Settings.Default.GrafikPath + "\\";
            string pdf = Properties.Settings.Default.ExportPath + "\\Angebot.pdf";
            // Creates the export folder on first use; CreateDirectory also creates any missing
            // parent folders.
            if (!Directory.Exists(Properties.Settings.Default.ExportPath))
            {
                Directory.CreateDirectory(Properties.Settings.Default.ExportPath);
            }
            if (File.Exists(pdf))
            {
                try
                {
                    // Deleting can fail if the file is locked. The catch then switches to a unique
                    // name instead of aborting the export.
                    File.Delete(pdf);
                }
                catch (Exception)
                {
                    Guid g = Guid.NewGuid();
                    pdf = Properties.Settings.Default.ExportPath + string.Format("\\Angebot_{0}.pdf", g.ToString());
                }
            }
            // The customer, provider and clerk fields are copied into text variables of the
            // calculation so that the PDF code reads them from _calc.
            SetTextVariable("Anrede", Anrede);
            SetTextVariable("Name", Name);
            SetTextVariable("Strasse", Strasse);
            SetTextVariable("Land", Land);
            SetTextVariable("Plz", Plz);
            SetTextVariable("Ort", Ort);
            SetTextVariable("Mail", Mail);
            SetTextVariable("Bauvorhaben", Bauvorhaben);
            SetTextVariable("Telefon", Phone);
            SetTextVariable("Datum", Date.ToShortDateString());
            SetTextVariable("AnbieterName", AnbieterName);
            SetTextVariable("AnbieterAdresse", AnbieterAdresse);
            SetTextVariable("AnbieterOrt", AnbieterOrt);
            SetTextVariable("AnbieterTelefon", AnbieterTelefon);
            SetTextVariable("SbText", SachbearbeiterText);
            SetTextVariable("SbName", SachbearbeiterName);
            SetTextVariable("SbTelefon", SachbearbeiterTelefon);
            // Each flag reaches the PDF as the text "True" when set and as an empty string
            // otherwise; Preise is handled the same way in the branches below.
            SetTextVariable("Bestellung", OptionOrder ? OptionOrder.ToString() : "");
            if (OptionPrice) 
            { 
                SetTextVariable("Preise", OptionPrice.ToString()); 
            } 
            else 
            { 
                SetTextVariable("Preise", ""); 
            }
            // Builds a short info line: the second space-separated word of the Version setting (or
            // "V0.0" when there is none), then both discounts. For example, Version "X 2.1" with
            // discounts 15.00 and 12.5 gives "2.1, 15, 12.5".
            string info = "V0.0, ";
            string[] vers = Kalkulationsprogramm.Properties.Settings.Default.Version.Split(' ');
            if (vers.Length > 1) { info = vers[1] + ", "; }
            // A decimal keeps its scale, so 15.00 would print as "15.00". Rounding to 0 places
            // drops the zeros for whole numbers, while a fraction such as 12.5 is printed as it
            // is.
            if (Prices.DiscountChimney == Math.Round(Prices.DiscountChimney, 0))
            {
                info = info + Math.Round(Prices.DiscountChimney, 0);
            }
            else
            {
                info = info + Prices.DiscountChimney;
            }
            info = info + ", ";
            if (Prices.DiscountChimneyTop == Math.Round(Prices.DiscountChimneyTop, 0))
            {
                info = info + Math.Round(Prices.DiscountChimneyTop, 0);
            }
            else
            {
                info = info + Prices.DiscountChimneyTop;
            }
            SetTextVariable("Info", info);
            // GetPositionList calls RecalcCalc itself, but the Recalc at the top has already
            // cleared _dirty, so no further calculation run happens here.
            iText.Start(pdf, path, _calc, _prices, GetPositionList());
            // On Unix the file is opened with xdg-open. Elsewhere the path is passed straight to
            // Process.Start, and the method returns after either launch.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start("xdg-open", Path.GetFullPath(pdf));
                return;
            }
            Process.Start(pdf);
        }

        /// <summary>
        /// Empties the manual quantities without setting _dirty. RecalcCalc therefore does not run
        /// the calculation again until some other change marks it.
        /// </summary>
        public void SpecialStoreClear()
        {
            SpecialStore.Clear();
        }

        /// <summary>
        /// Dictionary.Add throws when the article number is already present, so callers should
        /// clear the store first. Marking the state dirty makes the next RecalcCalc run the
        /// calculation and apply the new quantity.
        /// </summary>
        public void SpecialStoreAdd(string key, double value)
        {
            SpecialStore.Add(key, value);
            _dirty = true;
        }

        /// <summary>
        /// Writes the quote as Kaminangebot.DAT into the given folder and returns true. A missing
        /// folder is created, and a locked older file leads to a GUID-named file, as in PDF.
        /// </summary>
        public bool Export(string path)
        {
            // The leading backslash is needed because the name is appended directly to the folder
            // path below.
            string filename = "\\Kaminangebot.DAT";
            Recalc();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (File.Exists(path + filename))
            {
                try
                {
                    File.Delete(path + filename);
                }
                catch (Exception)
                {
                    Guid g = Guid.NewGuid();
                    filename = string.Format("\\Kaminangebot_{0}.DAT", g.ToString());
                }
            }

            // The file is written in sections: a header line, "Kamin" with one line per position,
            // "Kaminkopf" with one summary line, and "Edelstahlaufsatz" with one summary line.
            StreamWriter file = new StreamWriter(path + filename);
            // Fields are separated by semicolons. The format #.0000 always prints four decimals
            // and omits a leading zero, so 12.5 becomes "12.5000" and 0 becomes ".0000". Discounts
            // are written unformatted.
            file.WriteLine(string.Join(";", Anrede, Name, Strasse, Plz, Ort, Bauvorhaben, Phone, Date.ToShortDateString(), DiscountChimney, DiscountChimneyTop, string.Format("{0:#.0000}", FreightChimney), string.Format("{0:#.0000}", FreightChimneyTop), "EUR"));
            file.WriteLine("Kamin");
            // The Darstellung option chooses between the Positions view and the full PartList.
            // Both are populated because the Recalc above cleared _dirty.
            if (Darstellung.Name.Equals("Standard"))
            {
                foreach (Position p in Positions)
                {
                    // Each line holds the reference number, quantity, quantity unit, article price
                    // and position single price.
                    file.WriteLine(string.Join(";", p.Article.ReferenceNumber, p.Quantity, p.Article.QuantityUnit, string.Format("{0:#.0000}", p.Article.Price), string.Format("{0:#.0000}", p.Singleprice)));
                }
            }
            else
            {
                foreach (Position p in PartList)
                {
                    file.WriteLine(string.Join(";", p.Article.ReferenceNumber, p.Quantity, p.Article.QuantityUnit, string.Format("{0:#.0000}", p.Article.Price), string.Format("{0:#.0000}", p.Singleprice)));
                }
            }
            file.WriteLine("Kaminkopf");
            // string.Join uses each Item's ToString for the selected options, and a null option
            // becomes an empty field. The computed list price and net price come from the Prices
            // property.
            file.WriteLine(string.Join(";", Kaminkopf, KaminkopfStruktur, KaminkopfFarbe, KaminkopfRaster, string.Format("{0:#.0000}", Prices.PriceChimneyTopListprice), string.Format("{0:#.0000}", Prices.PriceChimneyTop), "EUR"));
            file.WriteLine("Edelstahlaufsatz");
            file.WriteLine(string.Join(";", Edelstahlaufsatz, EdelstahlaufsatzBauhoehe, EdelstahlaufsatzPutztuer, EdelstahlaufsatzMuendungsabdeckung, string.Format("{0:#.0000}", Prices.PriceESAListprice), string.Format("{0:#.0000}", Prices.PriceESA), "EUR"));
            file.Close();
            return true;
        }

        /// <summary>
        /// Loads provider and clerk details from the user settings. These are plain properties, so
        /// bound views are not notified by this method.
        /// </summary>
        public void SetFromConfig()
        {
            AnbieterName = Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Name;
            AnbieterAdresse = Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Adresse;
            AnbieterOrt = Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Ort;
            AnbieterTelefon = Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Telefon;
            SachbearbeiterText = Kalkulationsprogramm.Properties.Settings.Default.Sachbearbeiter_Text;
            SachbearbeiterName = Kalkulationsprogramm.Properties.Settings.Default.Sachbearbeiter_Name;
            SachbearbeiterTelefon = Kalkulationsprogramm.Properties.Settings.Default.Sachbearbeiter_Telefon;
        }

        /// <summary>
        /// Writes the current provider and clerk details back into the user settings and persists
        /// them with Save().
        /// </summary>
        public void SaveToConfig()
        {
            Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Name = AnbieterName;
            Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Adresse = AnbieterAdresse;
            Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Ort = AnbieterOrt;
            Kalkulationsprogramm.Properties.Settings.Default.Anbieter_Telefon = AnbieterTelefon;
            Kalkulationsprogramm.Properties.Settings.Default.Sachbearbeiter_Text = SachbearbeiterText;
            Kalkulationsprogramm.Properties.Settings.Default.Sachbearbeiter_Name = SachbearbeiterName;
            Kalkulationsprogramm.Properties.Settings.Default.Sachbearbeiter_Telefon = SachbearbeiterTelefon;
            Kalkulationsprogramm.Properties.Settings.Default.Save();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Copies the template to the working path only when the working file does not exist yet.
        /// The target folder is created first, because File.Copy does not create folders.
        /// </summary>
        private static void CopyIfMissing(string file, string copy)
        {
            if (!File.Exists(copy))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        /// <summary>
        /// The single place where the calculation runs. It does nothing while the state is clean,
        /// so repeated reads of Positions, weights or special lists share one run until a setter
        /// marks the state dirty again.
        /// </summary>
        private void RecalcCalc()
        {
            if (_dirty)
            {
                _calc.Run();
                // Manual quantities are applied after Run. A quantity in SpecialStore replaces the
                // quantity of the special article with the same article number.
                foreach (Position p in _calc.SonderArtikel)
                {
                    if (SpecialStore.ContainsKey(p.Article.Number))
                    {
                        p.Quantity = SpecialStore[p.Article.Number];
                    }
                }
                // Prices are computed after the special quantities are applied, so the totals
                // include them.
                CalcPrices();
                _dirty = false;
            }
        }

        /// <summary>
        /// Every option and input change goes through here. It marks the quote as unsaved and the
        /// results as stale, then hands the value to the calculation and returns the calculation's
        /// result.
        /// </summary>
        private bool SetVariable(string name, object value)
        {
            ShouldSave = true;
            _dirty = true;
            // Option items are passed as their ToString text, which is the form Save stores and
            // Load compares against option names. Other values, such as the height double or the
            // diameter values, are passed unchanged.
            if (value != null && value is Kalkulationsprogramm.Models.Item)
            {
                return _calc.SetVariable(name, value.ToString());
            }
            return _calc.SetVariable(name, value);
        }

        private void SetTextVariable(string name, string value)
        {
            _calc.SetTextVariable(name, value);
        }

        /// <summary>
        /// Derives all totals from the calculation and the current discount and freight inputs. It
        /// does not run the calculation, so it reflects the last Run; the rate 0.2 is applied as
        /// tax, rounded to 2 decimals.
        /// </summary>
        private void CalcPrices()
        {
            _prices.DiscountChimney = DiscountChimney;
            _prices.DiscountChimneyTop = DiscountChimneyTop;
            _prices.FreightChimney = FreightChimney;
            _prices.FreightChimneyTop = FreightChimneyTop;

            // ShowDetails selects where the chimney price comes from: CalcPartsPrice when it is
            // true, CalcPrice otherwise. Both are given the chimney discount.
            if (_calc.ShowDetails())
            {
                _prices.PriceChimney = _calc.CalcPartsPrice(_prices.DiscountChimney);
            }
            else
            {
                _prices.PriceChimney = _calc.CalcPrice(_prices.DiscountChimney);
            }
            // Example: a price of 1000 with freight 50 gives tax round(1050 × 0.2, 2) = 210.00 and
            // a gross total of 1260.00.
            _prices.TaxChimney = Math.Round((_prices.PriceChimney + _prices.FreightChimney) * 0.2M, 2);
            _prices.PriceWithTaxChimney = _prices.PriceChimney + _prices.FreightChimney + _prices.TaxChimney;
            
            _prices.ExtraChargeVariant = _calc.ExtraCharge;
            // The variant adds ExtraCharge as a percentage of the chimney price. With ExtraCharge
            // 5, the extra is 50.00, the tax is (1000 + 50 + 50) × 0.2 = 220.00 and the total is
            // 1320.00.
            _prices.ExtraPriceChimneyVariant = Math.Round(_prices.PriceChimney * _calc.ExtraCharge / 100, 2);
            _prices.TaxChimneyVariant = Math.Round((_prices.PriceChimney + _prices.FreightChimney + _prices.ExtraPriceChimneyVariant) * 0.2M, 2);
            _prices.PriceWithTaxChimneyVariant = _prices.PriceChimney + _prices.ExtraPriceChimneyVariant + _prices.FreightChimney + _prices.TaxChimneyVariant;

            _prices.PriceChimneyTopListprice = _calc.CalcChimneyTopPrice();
            // The chimney-top discount is a percentage of the list price. A list price of 800 with
            // a discount of 10 gives 720.00; with freight 20 the tax is 148.00 and the total
            // 888.00.
            _prices.PriceChimneyTop = Math.Round(_prices.PriceChimneyTopListprice - ((_prices.DiscountChimneyTop * _prices.PriceChimneyTopListprice) / 100), 2);
            _prices.TaxChimneyTop = Math.Round((_prices.PriceChimneyTop + _prices.FreightChimneyTop) * 0.2M, 2);
            _prices.PriceWithTaxChimneyTop = _prices.PriceChimneyTop + _prices.FreightChimneyTop + _prices.TaxChimneyTop;

            _prices.PriceESAListprice = _calc.CalcESAPrice();
            // This block uses the chimney discount rather than the top discount and adds no
            // freight. A list price of 500 with a discount of 10 gives 450.00, tax 90.00 and a
            // total of 540.00.
            _prices.PriceESA = Math.Round(_prices.PriceESAListprice - ((_prices.DiscountChimney * _prices.PriceESAListprice) / 100), 2);
            _prices.TaxESA = Math.Round(_prices.PriceESA * 0.2M, 2);
            _prices.PriceWithTaxESA = _prices.PriceESA + _prices.TaxESA;
        }

        /// <summary>
        /// Wraps each allowed value of a calculation scope in an Item. Code is the position in the
        /// list, starting at 0, and Name is the value's text. New Item objects are built on every
        /// call, so selections are carried over by Name or Code rather than by reference.
        /// </summary>
        private List<Item> GetScope(string name)
        {
            List<object> scope = _calc.GetScope(name);
            List<Item> liste = new List<Item>();
            int code = 0;
            foreach (object item in scope)
            {
                liste.Add(new Item { Code = code++, Name = item.ToString() });
            }
            return liste;
        }

        /// <summary>
        /// Builds the positions used for the PDF and for the Positions property. When ShowDetails
        /// is false the list holds the main article, additional articles with a quantity above zero
        /// and the special articles found in the store; otherwise it is the full part list.
        /// </summary>
        private List<Position> GetPositionList()
        {
            RecalcCalc();
            List<Position> liste;
            if (!_calc.ShowDetails())
            {
                liste = new List<Position>();
                liste.Add(_calc.HauptArtikel);
                foreach (Position p in _calc.ZusatzArtikel)
                {
                    if (p.Quantity > 0)
                    {
                        liste.Add(p);
                    }
                }
                foreach (Position p in _calc.SonderArtikel)
                {
                    // Special articles appear here only if they have a manual quantity, and that
                    // quantity is written onto the position even if it is zero.
                    if (_spezialStore.ContainsKey(p.Article.Number))
                    {
                        p.Quantity = _spezialStore[p.Article.Number];
                        liste.Add(p);
                    }
                }
            }
            else
            {
                liste = GetPartList();
            }
            return liste;
        }

        /// <summary>
        /// Runs a pending calculation and returns the calculation's own SonderArtikel list rather
        /// than a copy, so changes to its positions act on the calculation.
        /// </summary>
        public List<Position> GetSpecialList()
        {
            RecalcCalc();
            return _calc.SonderArtikel;
        }

        /// <summary>
        /// Reads every stored quote header for selection lists. The column mapping is the same as
        /// in Load; discount and freight values that are not stored as decimal become null.
        /// </summary>
        public List<Save> GetSaveList()
        {
            List<Save> list = new List<Save>();
            SQLiteConnection con = new SQLiteConnection("Data Source=" + Properties.Settings.Default.SaveFile);
            con.Open();
            SQLiteCommand sql = new SQLiteCommand("SELECT * FROM Save", con);
            SQLiteDataReader rdr = sql.ExecuteReader();
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    // Created is read with GetString, so it must come back from the column as
                    // text; the other text fields go through GetValue and ToString.
                    list.Add(new Save
                    {
                        BuildingProject = rdr.GetValue(rdr.GetOrdinal("BuildingProject")).ToString(),
                        Chimney = rdr.GetValue(rdr.GetOrdinal("Chimney")).ToString(),
                        Created = rdr.GetString(rdr.GetOrdinal("Created")),
                        Customer = rdr.GetValue(rdr.GetOrdinal("Customer")).ToString(),
                        Date = rdr.GetValue(rdr.GetOrdinal("Date")).ToString(),
                        DiscountChimney = rdr.GetValue(rdr.GetOrdinal("DiscountChimney")) as decimal?,
                        DiscountChimneyTop = rdr.GetValue(rdr.GetOrdinal("DiscountChimneyTop")) as decimal?,
                        FreightChimney = rdr.GetValue(rdr.GetOrdinal("FreightChimney")) as decimal?,
                        FreightChimneyTop = rdr.GetValue(rdr.GetOrdinal("FreightChimneyTop")) as decimal?,
                        ID = rdr.GetInt64(rdr.GetOrdinal("ID"))
                    });
                }
            }
            con.Close();
            con.Dispose();
            return list;
        }

        /// <summary>
        /// Deletes only the Save row with this ID and returns the number of rows removed, 0 when no
        /// row has that ID. Input, InputText and DtoPosition rows are not touched here.
        /// </summary>
        public int DeleteFromSaveList(long id)
        {
            SQLiteConnection con = new SQLiteConnection("Data Source=" + Properties.Settings.Default.SaveFile);
            con.Open();
            SQLiteCommand cmd = new SQLiteCommand("DELETE FROM Save WHERE id = " + id.ToString(), con);
            int rows = cmd.ExecuteNonQuery();
            con.Close();
            con.Dispose();
            return rows;
        }

        /// <summary>
        /// Lists every part-list entry and special article with a quantity above zero. Special
        /// quantities are already applied, because RecalcCalc copies them from the store.
        /// </summary>
        private List<Position> GetPartList()
        {
            RecalcCalc();
            List<Position> liste = new List<Position>();
            foreach (Position p in _calc.Stueckliste.Values)
            {
                if (p.Quantity > 0)
                {
                    liste.Add(p);
                }
            }
            foreach (Position p in _calc.SonderArtikel)
            {
                if (p.Quantity > 0)
                {
                    liste.Add(p);
                }
            }
            return liste;
        }

        /// <summary>
        /// Same as GetOutput, but runs a pending calculation first so the messages match the
        /// current inputs.
        /// </summary>
        private List<string> GetStatus()
        {
            RecalcCalc();
            return _calc.Output;
        }
        #endregion

        #region Public properties and commands
        /// <summary>
        /// Returns an empty Prices object while the state is dirty, so views never show totals
        /// computed for older inputs. Save and Export call Recalc before reading it.
        /// </summary>
        public Prices Prices
        {
            get
            {
                if (_dirty)
                {
                    return new Prices();
                }
                else
                {
                    return _prices;
                }
            }
        }

        /// <summary>
        /// Runs a pending calculation before asking for the weight, so the value matches the
        /// current inputs.
        /// </summary>
        public double WeightChimney
        {
            get
            {
                RecalcCalc();
                return _calc.CalcWeight();
            }
        }

        /// <summary>
        /// Also runs a pending calculation and then returns the calculation's CalcWeight result.
        /// </summary>
        public double WeightChimneyParts
        {
            get
            {
                RecalcCalc();
                return _calc.CalcWeight();
            }
        }

        /// <summary>
        /// Recomputes prices and refreshes the result views after any other property changes. The
        /// filter on names ending in "List", "Positions" and "Prices" is what stops the three
        /// notifications below from re-entering this handler endlessly.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.EndsWith("List") && !e.PropertyName.Equals("Positions") && !e.PropertyName.Equals("Prices"))
            {
                // Only prices are recomputed here, not the calculation itself. While the state is
                // dirty, the Positions and Prices reads triggered by these notifications still
                // return empty objects.
                CalcPrices();
                NotifyPropertyChanged("Positions");
                NotifyPropertyChanged("PartList");
                NotifyPropertyChanged("Prices");
            }

        }

        /// <summary>
        /// Empty until a calculation run clears _dirty. After that, every read rebuilds the list
        /// through GetPositionList.
        /// </summary>
        public List<Position> Positions
        {
            get
            {
                if (_dirty)
                {
                    return new List<Position>();
                }
                else
                {
                    return GetPositionList();
                }
            }
        }

        /// <summary>
        /// Empty while dirty; otherwise every read builds a new list of parts with a quantity above
        /// zero.
        /// </summary>
        public List<Position> PartList
        {
            get
            {
                if (_dirty)
                {
                    return new List<Position>();
                }
                else
                {
                    return GetPartList();
                }
            }
        }

        /// <summary>
        /// Unlike Positions, this always runs a pending calculation, so it never returns an empty
        /// placeholder.
        /// </summary>
        public List<Position> SpecialList
        {
            get { return GetSpecialList(); }
        }

        /// <summary>
        /// Exposes the live dictionary, so edits made through it act directly on the stored
        /// quantities without marking the state dirty.
        /// </summary>
        public Dictionary<string, double> SpecialStore
        {
            get { return _spezialStore; }
        }

        /// <summary>
        /// The customer fields are plain auto-properties that raise no notification and do not
        /// touch the calculation. Save and PDF copy them into text variables, and Load announces
        /// them explicitly.
        /// </summary>
        public string Anrede
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Strasse
        {
            get;
            set;
        }

        public string Land
        {
            get;
            set;
        }

        public string Plz
        {
            get;
            set;
        }

        public string Ort
        {
            get;
            set;
        }

        public string Mail
        {
            get;
            set;
        }

        public string Bauvorhaben
        {
            get;
            set;
        }

        public string Phone
        {
            get;
            set;
        }

        /// <summary>
        /// The provider and clerk fields are filled and persisted by SetFromConfig and
        /// SaveToConfig. Save and PDF copy them into text variables.
        /// </summary>
        public string AnbieterName
        {
            get;
            set;
        }

        public string AnbieterAdresse
        {
            get;
            set;
        }

        public string AnbieterOrt
        {
            get;
            set;
        }

        public string AnbieterTelefon
        {
            get;
            set;
        }

        public string SachbearbeiterText
        {
            get;
            set;
        }

        public string SachbearbeiterName
        {
            get;
            set;
        }

        public string SachbearbeiterTelefon
        {
            get;
            set;
        }

        /// <summary>
        /// True after any SetVariable call or Recalc, and cleared by Save, Load and the Kamintyp
        /// setter, so the interface can ask before discarding changes.
        /// </summary>
        public bool ShouldSave
        {
            get;
            set;
        }

        /// <summary>
        /// Set by Save and Load and shown in Title. It is null until the quote is saved or loaded.
        /// </summary>
        public string SaveDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only view of the ID of the last saved or loaded quote; 0 when the quote has not
        /// been saved.
        /// </summary>
        public long SaveID { get { return _saveID; } }

        /// <summary>
        /// Only read by PDF, where it is written as the text variable Preise.
        /// </summary>
        public bool OptionPrice
        {
            get;
            set;
        }

        /// <summary>
        /// Only read by PDF, where it is written as the text variable Bestellung.
        /// </summary>
        public bool OptionOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Adds " - " and the description to the program name and version once a quote has been
        /// saved or loaded. Save and Load raise the notification for it.
        /// </summary>
        public string Title
        {
            get
            {
                if (this.SaveDescription == null)
                {
                    return "Kalkulationsprogramm " + Kalkulationsprogramm.Properties.Settings.Default.Version;
                }
                else
                {
                    return "Kalkulationsprogramm " + Kalkulationsprogramm.Properties.Settings.Default.Version + " - " + this.SaveDescription;
                }
            }
        }
        #endregion

        #region Lists
        /// <summary>
        /// Filled once in the constructor. Kamintyp selections and Load look up entries in it.
        /// </summary>
        private List<Kamintyp> _KamintypList;

        public List<Kamintyp> KamintypList
        {
            get { return _KamintypList; }
        }

        /// <summary>
        /// Holds only the diameters whose KamintypCode equals the current Kamintyp code. The
        /// Kamintyp setter and Load rebuild it.
        /// </summary>
        private List<Durchmesser> _DurchmesserList;

        public List<Durchmesser> DurchmesserList
        {
            get { return _DurchmesserList; }
        }

        /// <summary>
        /// Each of these lists asks the calculation for the current scope of one variable on every
        /// read. A list can change after other variables change, which is why setters raise
        /// notifications for dependent lists.
        /// </summary>
        public List<Item> FertigfussList
        {
            get { return GetScope("Fertigfuß"); }
        }

        public List<Item> ThermotrennsteineList
        {
            get { return GetScope("Thermo-Trennsteine"); }
        }

        public List<Item> LueftungList
        {
            get { return GetScope("Lüftung"); }
        }

        public List<Item> Rauchrohranschluss_EZList
        {
            get { return GetScope("Rauchrohranschluss_EZ"); }
        }

        public List<Item> Rauchrohranschluss_90_EZList
        {
            get { return GetScope("Rauchrohranschluss_90_EZ"); }
        }

        public List<Item> Putztuer_EZList
        {
            get { return GetScope("zusätzliche Putztür_EZ"); }
        }

        public List<Item> BrennwertGeraetList
        {
            get { return GetScope("Anschluss Brennwertgerät"); }
        }

        public List<Item> Rauchrohranschluss_GRList
        {
            get { return GetScope("Rauchrohranschluss_GR"); }
        }

        public List<Item> Rauchrohranschluss_KLList
        {
            get { return GetScope("Rauchrohranschluss_KL"); }
        }

        public List<Item> Putztuer_GRList
        {
            get { return GetScope("zusätzliche Putztür_GR"); }
        }

        public List<Item> Putztuer_KLList
        {
            get { return GetScope("zusätzliche Putztür_KL"); }
        }

        public List<Item> Rauchrohranschluss_90_GRList
        {
            get { return GetScope("Rauchrohranschluss_90_GR"); }
        }

        public List<Item> Rauchrohranschluss_90_KLList
        {
            get { return GetScope("Rauchrohranschluss_90_KL"); }
        }

        public List<Item> AbdeckplatteList
        {
            get { return GetScope("Abdeckplatte"); }
        }

        public List<Item> KaminkopfList
        {
            get { return GetScope("Kaminkopf"); }
        }

        public List<Item> EdelstahlaufsatzList
        {
            get { return GetScope("Edelstahlaufsatz"); }
        }

        public List<Item> KaminkopfStrukturList
        {
            get { return GetScope("Struktur Kaminkopf"); }
        }

        public List<Item> KaminkopfFarbeList
        {
            get { return GetScope("Farbe Kaminkopf"); }
        }

        public List<Item> KaminkopfRasterList
        {
            get { return GetScope("Raster Kaminkopf"); }
        }

        public List<Item> BewehrungssetList
        {
            get { return GetScope("Bewehrungsset"); }
        }

        public List<Item> EdelstahlaufsatzBauhoeheList
        {
            get { return GetScope("Bauhöhe Edelstahlaufsatz"); }
        }

        public List<Item> EdelstahlaufsatzPutztuerList
        {
            get { return GetScope("Putztür Edelstahlaufsatz"); }
        }

        public List<Item> EdelstahlaufsatzMuendungsabdeckungList
        {
            get { return GetScope("Mündungsabdeckung Edelstahlaufsatz"); }
        }

        public List<Item> MontageartList
        {
            get { return GetScope("Montageart"); }
        }

        public List<Item> PutztueranschlussList
        {
            get { return GetScope("Putztüranschluss"); }
        }

        public List<Item> RauchrohranschlussESList
        {
            get { return GetScope("Rauchrohranschluss_ES"); }
        }

        public List<Item> RAVerlaengerungList
        {
            get { return GetScope("RA - Verlängerung"); }
        }

        public List<Item> DachdurchfuehrungList
        {
            get { return GetScope("Dachdurchführung"); }
        }

        public List<Item> MuendungsabdeckungList
        {
            get { return GetScope("Mündungsabdeckung (Regenhaube)"); }
        }

        public List<Item> Wandabstand50List
        {
            get { return GetScope("Wandabstand > 50mm"); }
        }

        public List<Item> AnschlussrosetteList
        {
            get { return GetScope("Anschlussrosette"); }
        }

        public List<Item> Wandabstand75List
        {
            get { return GetScope("Wandabstand > 75mm (50mm)"); }
        }

        public List<Item> DarstellungList
        {
            get { return GetScope("Darstellung"); }
        }
        #endregion

        #region Private members and public properties
        private DateTime _Date;
        /// <summary>
        /// Setting the date notifies the view, and through the self-subscribed handler this also
        /// recomputes prices.
        /// </summary>
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                _Date = value ;
                NotifyPropertyChanged("Date");
            }
        }

        private double _Height;
        /// <summary>
        /// Clamps the height to 3..30 and snaps the fractional part to a step that depends on
        /// Kamintyp.Code. Kamintyp must already be set when this runs. The clamp tests the raw
        /// value, so 30.4 becomes 30 and 2 becomes 3.
        /// </summary>
        public double Height
        {
            get { return _Height; }
            set 
            {
                double fraction = value - Math.Floor(value);
                double val = Math.Floor(value);
                // EDW and EK use half steps. For example, 7.3 has fraction 0.3, which is above
                // 0.25, so it becomes 7.5; 7.8 becomes 8 and 7.2 becomes 7.
                if (Kamintyp.Code.Equals("EDW") || Kamintyp.Code.Equals("EK"))
                {
                    if (value > 30.0)
                    {
                        val = 30.0;
                    }
                    else if (value < 3.0)
                    {
                        val = 3.0;
                    }
                    else if (fraction > 0.75)
                    {
                        val = val + 1.0;
                    }
                    else if (fraction > 0.25)
                    {
                        val = val + 0.5;
                    }
                }
                else if (Kamintyp.Code.Equals("RU PLUS"))
                {
                    if (value > 30.0)
                    {
                        val = 30.0;
                    }
                    else if (value < 3.0)
                    {
                        val = 3.0;
                    }
                    else if (fraction > 0.87)
                    {
                        val = val + 1.0;
                    }
                    else if (fraction > 0.62)
                    {
                        val = val + 0.75;
                    }
                    else if (fraction > 0.37)
                    {
                        val = val + 0.5;
                    }
                    else if (fraction > 0.12)
                    {
                        val = val + 0.25;
                    }
                }
                else
                {
                    if (value > 30.0)
                    {
                        val = 30.0;
                    }
                    else if (value < 3.0)
                    {
                        val = 3.0;
                    }
                    else if (fraction > 0.85)
                    {
                        val = val + 1.0;
                    }
                    else if (fraction >= 0.5)
                    {
                        val = val + 0.66;
                    }
                    else if (fraction > 0.15)
                    {
                        val = val + 0.33;
                    }
                }
                _Height = val;
                // The snapped value, not the raw input, is what the calculation receives, and
                // setting it marks the state dirty.
                SetVariable("Höhe", _Height);
                NotifyPropertyChanged("Height");
            }
        }

        private decimal _DiscountChimney;
        /// <summary>
        /// The chimney discount is a percentage clamped to 0..100. CalcPrices uses it for the
        /// chimney price and the ESA price.
        /// </summary>
        public decimal DiscountChimney
        {
            get { return _DiscountChimney; }
            set 
            {
                if (value < 0)
                {
                    _DiscountChimney = 0;
                }
                else if (value > 100)
                {
                    _DiscountChimney = 100;
                }
                else
                {
                    _DiscountChimney = value;
                }
                NotifyPropertyChanged("DiscountChimney");
            }
        }

        private decimal _DiscountChimneyTop;
        /// <summary>
        /// The chimney-top discount is a percentage clamped to 0..100. CalcPrices uses it only for
        /// the chimney-top price.
        /// </summary>
        public decimal DiscountChimneyTop
        {
            get { return _DiscountChimneyTop; }
            set 
            {
                if (value < 0)
                {
                    _DiscountChimneyTop = 0;
                }
                else if (value > 100)
                {
                    _DiscountChimneyTop = 100;
                }
                else
                {
                    _DiscountChimneyTop = value;
                }
                NotifyPropertyChanged("DiscountChimneyTop");
            }
        }

        private decimal _FreightChimney;
        /// <summary>
        /// Freight cannot be negative; any negative input is stored as 0. It is added before tax in
        /// the chimney totals.
        /// </summary>
        public decimal FreightChimney
        {
            get { return _FreightChimney; }
            set
            {
                if (value < 0)
                {
                    _FreightChimney = 0;
                }
                else
                {
                    _FreightChimney = value;
                }
                NotifyPropertyChanged("FreightChimney");
            }
        }

        private decimal _FreightChimneyTop;
        /// <summary>
        /// Freight for the chimney top cannot be negative; any negative input is stored as 0. It is
        /// added before tax in the chimney-top totals.
        /// </summary>
        public decimal FreightChimneyTop
        {
            get { return _FreightChimneyTop; }
            set
            {
                if (value < 0)
                {
                    _FreightChimneyTop = 0;
                }
                else
                {
                    _FreightChimneyTop = value;
                }
                NotifyPropertyChanged("FreightChimneyTop");
            }
        }

        private Kamintyp _Kamintyp;
        /// <summary>
        /// Changing the type starts a new quote. The type variables are set, the diameter list is
        /// rebuilt, every option is cleared, and height, discounts and freight are reset. Choosing
        /// the first diameter then assigns default options, and a new special store is created.
        /// </summary>
        public Kamintyp Kamintyp
        {
            get { return _Kamintyp; }
            set 
            {
                // This is the only property that raises PropertyChanging, so listeners can act
                // before the reset happens.
                NotifyPropertyChanging("Kamintyp");
                _Kamintyp = value;
                SetVariable("Kamintyp", _Kamintyp.Typ);
                SetVariable("Luftschacht", _Kamintyp.Luftschacht);
                NotifyPropertyChanged("Kamintyp");
                _DurchmesserList = Models.Durchmesser.GetDurchmesser().Where(d => d.KamintypCode.Equals(Kamintyp.Code)).ToList();
                NotifyPropertyChanged("DurchmesserList");
                // Clears the option fields directly, so the defaults assigned through the
                // Durchmesser setter below are not based on options of the previous type.
                ClearValues();
                // Set after _Kamintyp, because the height rounding reads the new type's code. A
                // height of 10 is valid for every branch and stays 10.
                Height = 10;
                DiscountChimney = 0;
                DiscountChimneyTop = 0;
                FreightChimney = 0;
                FreightChimneyTop = 0;
                Durchmesser = DurchmesserList.First();
                _spezialStore = new Dictionary<string, double>();
                // Cleared last, because the setters above all set ShouldSave through SetVariable.
                ShouldSave = false;
            }
        }

        /// <summary>
        /// Display text for the small diameter: "ø " in front of the selected diameter's value.
        /// </summary>
        public string DurchmesserKL
        {
            get { return "ø " + _Durchmesser.DurchmesserKL; }
        }

        /// <summary>
        /// Display text for the large diameter: "ø " in front of the selected diameter's value.
        /// </summary>
        public string DurchmesserGR
        {
            get { return "ø " + _Durchmesser.DurchmesserGR; }
        }

        private Durchmesser _Durchmesser;
        /// <summary>
        /// Selecting a diameter sends each available diameter value to the calculation, refreshes
        /// every dependent option list and then resets all options to their defaults. Both the
        /// Kamintyp setter and Load rely on this reset happening before they apply their own
        /// values.
        /// </summary>
        public Durchmesser Durchmesser
        {
            get
            {
                return _Durchmesser;
            }
            set
            {
                _Durchmesser = value;
                // A diameter value that is null is not sent, so the calculation keeps its previous
                // value for that variable.
                if (_Durchmesser != null && _Durchmesser.DurchmesserEZ != null) { SetVariable("Durchmesser", _Durchmesser.DurchmesserEZ); }
                if (_Durchmesser != null && _Durchmesser.DurchmesserKL != null)
                {
                    SetVariable("kleiner Durchmesser", _Durchmesser.DurchmesserKL);
                    NotifyPropertyChanged("DurchmesserKL");
                }
                if (_Durchmesser != null && _Durchmesser.DurchmesserGR != null)
                {
                    SetVariable("großer Durchmesser", _Durchmesser.DurchmesserGR);
                    NotifyPropertyChanged("DurchmesserGR");
                }
                NotifyPropertyChanged("Durchmesser");

                // Raises a change notification for the list property of every option name in
                // Models.Properties.all, because the scopes may differ for the new diameter.
                foreach (string list in Models.Properties.all)
                {
                    NotifyPropertyChanged(list + "List");
                }

                // GetDefault picks the entry with the given name when the list contains it,
                // otherwise the first entry. Each assignment goes through the option setter and so
                // updates the calculation.
                Fertigfuss = GetDefault(FertigfussList, "nein");
                Thermotrennsteine = GetDefault(ThermotrennsteineList, "nein");
                Lueftung = GetDefault(LueftungList);
                Rauchrohranschluss_EZ = GetDefault(Rauchrohranschluss_EZList, "90° (1 Stk.)");
                Rauchrohranschluss_90_EZ = GetDefault(Rauchrohranschluss_90_EZList, "ja");
                Putztuer_EZ = GetDefault(Putztuer_EZList, "ja");
                BrennwertGeraet = GetDefault(BrennwertGeraetList, "nein");
                Rauchrohranschluss_GR = GetDefault(Rauchrohranschluss_GRList, "nein");
                Rauchrohranschluss_KL = GetDefault(Rauchrohranschluss_KLList, "90° (1 Stk.)");
                Putztuer_GR = GetDefault(Putztuer_GRList, "ja");
                Putztuer_KL = GetDefault(Putztuer_KLList, "ja");
                Rauchrohranschluss_90_GR = GetDefault(Rauchrohranschluss_90_GRList, "nein");
                Rauchrohranschluss_90_KL = GetDefault(Rauchrohranschluss_90_KLList, "ja");
                Abdeckplatte = GetDefault(AbdeckplatteList);
                // Kaminkopf is set before Edelstahlaufsatz. Any choice other than "nein" in either
                // setter forces the other option to "nein", so with both defaults at "nein"
                // neither overrides the other.
                Kaminkopf = GetDefault(KaminkopfList, "nein");
                NotifyPropertyChanged("EdelstahlaufsatzList");
                Edelstahlaufsatz = GetDefault(EdelstahlaufsatzList, "nein");
                NotifyPropertyChanged("KaminkopfList");
                KaminkopfStruktur = GetDefault(KaminkopfStrukturList);
                KaminkopfFarbe = GetDefault(KaminkopfFarbeList);
                KaminkopfRaster = GetDefault(KaminkopfRasterList);
                Bewehrungsset = GetDefault(BewehrungssetList);
                EdelstahlaufsatzBauhoehe = GetDefault(EdelstahlaufsatzBauhoeheList);
                EdelstahlaufsatzPutztuer = GetDefault(EdelstahlaufsatzPutztuerList);
                EdelstahlaufsatzMuendungsabdeckung = GetDefault(EdelstahlaufsatzMuendungsabdeckungList);
                Montageart = GetDefault(MontageartList);
                Putztueranschluss = GetDefault(PutztueranschlussList);
                RauchrohranschlussES = GetDefault(RauchrohranschlussESList);
                RAVerlaengerung = GetDefault(RAVerlaengerungList);
                Dachdurchfuehrung = GetDefault(DachdurchfuehrungList);
                Muendungsabdeckung = GetDefault(MuendungsabdeckungList);
                Wandabstand50 = GetDefault(Wandabstand50List);
                Anschlussrosette = GetDefault(AnschlussrosetteList);
                Wandabstand75 = GetDefault(Wandabstand75List);
                Darstellung = GetDefault(DarstellungList);
            }
        }

        private Models.Item _Fertigfuss;
        /// <summary>
        /// Every option property follows this pattern. When nothing is selected, the getter selects
        /// the first entry of the current list through the setter, which also writes it into the
        /// calculation and marks the state dirty; it returns null only when the list is empty.
        /// </summary>
        public Models.Item Fertigfuss
        {
            get
            {
                if (_Fertigfuss != null)
                {
                    return _Fertigfuss;
                }
                else
                {
                    if (FertigfussList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Fertigfuss = FertigfussList.First();
                        return _Fertigfuss;
                    }
                }
            }
            // The foot choice changes which ventilation, separator-stone and cover-plate values
            // are allowed, so those lists are announced again.
            set
            {
                _Fertigfuss = value;
                SetVariable("Fertigfuß", _Fertigfuss);
                NotifyPropertyChanged("Fertigfuss");
                NotifyPropertyChanged("LueftungList");
                NotifyPropertyChanged("Lueftung");
                NotifyPropertyChanged("ThermotrennsteineList");
                NotifyPropertyChanged("Thermotrennsteine");
                NotifyPropertyChanged("AbdeckplatteList");
                // The cover plate keeps its name when that name still exists in the refreshed
                // list, and otherwise falls back to the first entry.
                if (Abdeckplatte == null)
                {
                    Abdeckplatte = GetDefault(AbdeckplatteList);
                }
                else
                {
                    Abdeckplatte = GetDefault(AbdeckplatteList, Abdeckplatte.Name);
                }
            }
        }

        private Models.Item _Thermotrennsteine;
        /// <summary>
        /// Standard option property: first list entry as lazy default; the setter writes the value
        /// to the calculation.
        /// </summary>
        public Models.Item Thermotrennsteine
        {
            get
            {
                if (_Thermotrennsteine != null)
                {
                    return _Thermotrennsteine;
                }
                else
                {
                    if (ThermotrennsteineList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Thermotrennsteine = ThermotrennsteineList.First();
                        return _Thermotrennsteine;
                    }
                }
            }
            set
            {
                _Thermotrennsteine = value;
                SetVariable("Thermo-Trennsteine", _Thermotrennsteine);
                NotifyPropertyChanged("Thermotrennsteine");
            }
        }

        private Models.Item _Lueftung;
        /// <summary>
        /// Standard option property. Its list is refreshed by the Fertigfuss setter.
        /// </summary>
        public Models.Item Lueftung
        {
            get
            {
                if (_Lueftung != null)
                {
                    return _Lueftung;
                }
                else
                {
                    if (LueftungList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Lueftung = LueftungList.First();
                        return _Lueftung;
                    }
                }
            }
            set
            {
                _Lueftung = value;
                SetVariable("Lüftung", _Lueftung);
                NotifyPropertyChanged("Lueftung");
            }
        }

        private Models.Item _Rauchrohranschluss_EZ;
        /// <summary>
        /// Standard option property. Its default set through the Durchmesser setter is "90° (1
        /// Stk.)" when that entry exists.
        /// </summary>
        public Models.Item Rauchrohranschluss_EZ
        {
            get
            {
                if (_Rauchrohranschluss_EZ != null)
                {
                    return _Rauchrohranschluss_EZ;
                }
                else
                {
                    if (Rauchrohranschluss_EZList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Rauchrohranschluss_EZ = Rauchrohranschluss_EZList.First();
                        return _Rauchrohranschluss_EZ;
                    }
                }
            }
            set
            {
                _Rauchrohranschluss_EZ = value;
                SetVariable("Rauchrohranschluss_EZ", _Rauchrohranschluss_EZ);
                NotifyPropertyChanged("Rauchrohranschluss_EZ");
            }
        }

        private Models.Item _Rauchrohranschluss_90_EZ;
        /// <summary>
        /// Like Fertigfuss, this choice affects the allowed cover plates, so the plate is
        /// reselected by name after the list is refreshed.
        /// </summary>
        public Models.Item Rauchrohranschluss_90_EZ
        {
            get
            {
                if (_Rauchrohranschluss_90_EZ != null)
                {
                    return _Rauchrohranschluss_90_EZ;
                }
                else
                {
                    if (Rauchrohranschluss_90_EZList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Rauchrohranschluss_90_EZ = Rauchrohranschluss_90_EZList.First();
                        return _Rauchrohranschluss_90_EZ;
                    }
                }
            }
            set
            {
                _Rauchrohranschluss_90_EZ = value;
                SetVariable("Rauchrohranschluss_90_EZ", _Rauchrohranschluss_90_EZ);
                NotifyPropertyChanged("Rauchrohranschluss_90_EZ");
                NotifyPropertyChanged("AbdeckplatteList");
                if (Abdeckplatte == null)
                {
                    Abdeckplatte = GetDefault(AbdeckplatteList);
                }
                else
                {
                    Abdeckplatte = GetDefault(AbdeckplatteList, Abdeckplatte.Name);
                }
            }
        }

        private Models.Item _Putztuer_EZ;
        /// <summary>
        /// Standard option property; the value is sent under the variable name "zusätzliche
        /// Putztür_EZ".
        /// </summary>
        public Models.Item Putztuer_EZ
        {
            get
            {
                if (_Putztuer_EZ != null)
                {
                    return _Putztuer_EZ;
                }
                else
                {
                    if (Putztuer_EZList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Putztuer_EZ = Putztuer_EZList.First();
                        return _Putztuer_EZ;
                    }
                }
            }
            set
            {
                _Putztuer_EZ = value;
                SetVariable("zusätzliche Putztür_EZ", _Putztuer_EZ);
                NotifyPropertyChanged("Putztuer_EZ");
            }
        }

        private Models.Item _BrennwertGeraet;
        /// <summary>
        /// Standard option property; its default set through the Durchmesser setter is "nein" when
        /// available.
        /// </summary>
        public Models.Item BrennwertGeraet
        {
            get
            {
                if (_BrennwertGeraet != null)
                {
                    return _BrennwertGeraet;
                }
                else
                {
                    if (BrennwertGeraetList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        BrennwertGeraet = BrennwertGeraetList.First();
                        return _BrennwertGeraet;
                    }
                }
            }
            set
            {
                _BrennwertGeraet = value;
                SetVariable("Anschluss Brennwertgerät", _BrennwertGeraet);
                NotifyPropertyChanged("BrennwertGeraet");
            }
        }

        private Models.Item _Rauchrohranschluss_GR;
        /// <summary>
        /// Unlike most options, the lazy default here is the entry named "nein", not the first
        /// entry.
        /// </summary>
        public Models.Item Rauchrohranschluss_GR
        {
            get
            {
                if (_Rauchrohranschluss_GR != null)
                {
                    return _Rauchrohranschluss_GR;
                }
                else
                {
                    if (Rauchrohranschluss_GRList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Rauchrohranschluss_GR = Rauchrohranschluss_GRList.Where(i => i.Name.Equals("nein")).First();
                        return _Rauchrohranschluss_GR;
                    }
                }
            }
            set
            {
                _Rauchrohranschluss_GR = value;
                SetVariable("Rauchrohranschluss_GR", _Rauchrohranschluss_GR);
                NotifyPropertyChanged("Rauchrohranschluss_GR");
            }
        }

        private Models.Item _Rauchrohranschluss_KL;
        /// <summary>
        /// Standard option property with the first list entry as lazy default.
        /// </summary>
        public Models.Item Rauchrohranschluss_KL
        {
            get
            {
                if (_Rauchrohranschluss_KL != null)
                {
                    return _Rauchrohranschluss_KL;
                }
                else
                {
                    if (Rauchrohranschluss_KLList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Rauchrohranschluss_KL = Rauchrohranschluss_KLList.First();
                        return _Rauchrohranschluss_KL;
                    }
                }
            }
            set
            {
                _Rauchrohranschluss_KL = value;
                SetVariable("Rauchrohranschluss_KL", _Rauchrohranschluss_KL);
                NotifyPropertyChanged("Rauchrohranschluss_KL");
            }
        }

        private Models.Item _Putztuer_GR;
        /// <summary>
        /// Standard option property; the value is sent under the variable name "zusätzliche
        /// Putztür_GR".
        /// </summary>
        public Models.Item Putztuer_GR
        {
            get
            {
                if (_Putztuer_GR != null)
                {
                    return _Putztuer_GR;
                }
                else
                {
                    if (Putztuer_GRList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Putztuer_GR = Putztuer_GRList.First();
                        return _Putztuer_GR;
                    }
                }
            }
            set
            {
                _Putztuer_GR = value;
                SetVariable("zusätzliche Putztür_GR", _Putztuer_GR);
                NotifyPropertyChanged("Putztuer_GR");
            }
        }

        private Models.Item _Putztuer_KL;
        /// <summary>
        /// Standard option property; the value is sent under the variable name "zusätzliche
        /// Putztür_KL".
        /// </summary>
        public Models.Item Putztuer_KL
        {
            get
            {
                if (_Putztuer_KL != null)
                {
                    return _Putztuer_KL;
                }
                else
                {
                    if (Putztuer_KLList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Putztuer_KL = Putztuer_KLList.First();
                        return _Putztuer_KL;
                    }
                }
            }
            set
            {
                _Putztuer_KL = value;
                SetVariable("zusätzliche Putztür_KL", _Putztuer_KL);
                NotifyPropertyChanged("Putztuer_KL");
            }
        }

        private Models.Item _Rauchrohranschluss_90_GR;
        /// <summary>
        /// Like Rauchrohranschluss_GR, the lazy default is the entry named "nein" rather than the
        /// first entry.
        /// </summary>
        public Models.Item Rauchrohranschluss_90_GR
        {
            get
            {
                if (_Rauchrohranschluss_90_GR != null)
                {
                    return _Rauchrohranschluss_90_GR;
                }
                else
                {
                    if (Rauchrohranschluss_90_GRList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Rauchrohranschluss_90_GR = Rauchrohranschluss_90_GRList.Where(i => i.Name.Equals("nein")).First();
                        return _Rauchrohranschluss_90_GR;
                    }
                }
            }
            set
            {
                _Rauchrohranschluss_90_GR = value;
                SetVariable("Rauchrohranschluss_90_GR", _Rauchrohranschluss_90_GR);
                NotifyPropertyChanged("Rauchrohranschluss_90_GR");
            }
        }

        private Models.Item _Rauchrohranschluss_90_KL;
        /// <summary>
        /// Standard option property with the first list entry as lazy default.
        /// </summary>
        public Models.Item Rauchrohranschluss_90_KL
        {
            get
            {
                if (_Rauchrohranschluss_90_KL != null)
                {
                    return _Rauchrohranschluss_90_KL;
                }
                else
                {
                    if (Rauchrohranschluss_90_KLList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Rauchrohranschluss_90_KL = Rauchrohranschluss_90_KLList.First();
                        return _Rauchrohranschluss_90_KL;
                    }
                }
            }
            set
            {
                _Rauchrohranschluss_90_KL = value;
                SetVariable("Rauchrohranschluss_90_KL", _Rauchrohranschluss_90_KL);
                NotifyPropertyChanged("Rauchrohranschluss_90_KL");
            }
        }

        private Models.Item _Abdeckplatte;
        /// <summary>
        /// Reselected by the Fertigfuss and Rauchrohranschluss_90_EZ setters whenever its allowed
        /// values may have changed.
        /// </summary>
        public Models.Item Abdeckplatte
        {
            get
            {
                if (_Abdeckplatte != null)
                {
                    return _Abdeckplatte;
                }
                else
                {
                    if (AbdeckplatteList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Abdeckplatte = AbdeckplatteList.First();
                        return _Abdeckplatte;
                    }
                }
            }
            set
            {
                _Abdeckplatte = value;
                SetVariable("Abdeckplatte", _Abdeckplatte);
                NotifyPropertyChanged("Abdeckplatte");
            }
        }

        private Models.Item _Kaminkopf;
        /// <summary>
        /// A chimney top and a stainless attachment exclude each other. Selecting any top other
        /// than "nein" forces Edelstahlaufsatz to "nein".
        /// </summary>
        public Models.Item Kaminkopf
        {
            get
            {
                if (_Kaminkopf != null)
                {
                    return _Kaminkopf;
                }
                else
                {
                    if (KaminkopfList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Kaminkopf = KaminkopfList.First();
                        return _Kaminkopf;
                    }
                }
            }
            set
            {
                _Kaminkopf = value;
                SetVariable("Kaminkopf", _Kaminkopf);
                NotifyPropertyChanged("Kaminkopf");
                if (_Kaminkopf != null && !_Kaminkopf.Name.Equals("nein"))
                {
                    // The nested setter sees "nein" and does not set Kaminkopf back, so the two
                    // setters do not call each other endlessly. The structure, colour and grid
                    // lists depend on the top and are announced afterwards.
                    Edelstahlaufsatz = EdelstahlaufsatzList.Where(i => i.Name.Equals("nein")).First();
                }
                NotifyPropertyChanged("KaminkopfStrukturList");
                NotifyPropertyChanged("KaminkopfStruktur");
                NotifyPropertyChanged("KaminkopfFarbeList");
                NotifyPropertyChanged("KaminkopfFarbe");
                NotifyPropertyChanged("KaminkopfRasterList");
                NotifyPropertyChanged("KaminkopfRaster");
            }
        }

        private Models.Item _Edelstahlaufsatz;
        /// <summary>
        /// The mirror of Kaminkopf: any attachment other than "nein" forces Kaminkopf to "nein".
        /// The attachment's height, cleaning-door, cover and reinforcement lists are then
        /// announced.
        /// </summary>
        public Models.Item Edelstahlaufsatz
        {
            get
            {
                if (_Edelstahlaufsatz != null)
                {
                    return _Edelstahlaufsatz;
                }
                else
                {
                    if (EdelstahlaufsatzList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Edelstahlaufsatz = EdelstahlaufsatzList.First();
                        return _Edelstahlaufsatz;
                    }
                }
            }
            set
            {
                _Edelstahlaufsatz = value;
                SetVariable("Edelstahlaufsatz", _Edelstahlaufsatz);
                NotifyPropertyChanged("Edelstahlaufsatz");
                if (_Edelstahlaufsatz != null && !_Edelstahlaufsatz.Name.Equals("nein"))
                {
                    Kaminkopf = KaminkopfList.Where(i => i.Name.Equals("nein")).First();
                }
                NotifyPropertyChanged("EdelstahlaufsatzBauhoeheList");
                NotifyPropertyChanged("EdelstahlaufsatzBauhoehe");
                NotifyPropertyChanged("EdelstahlaufsatzPutztuerList");
                NotifyPropertyChanged("EdelstahlaufsatzPutztuer");
                NotifyPropertyChanged("EdelstahlaufsatzMuendungsabdeckungList");
                NotifyPropertyChanged("EdelstahlaufsatzMuendungsabdeckung");
                NotifyPropertyChanged("BewehrungssetList");
                NotifyPropertyChanged("Bewehrungsset");
            }
        }

        private Models.Item _KaminkopfStruktur;
        /// <summary>
        /// Changing the structure can change the allowed colours and grids. The current selections
        /// are carried over by Code, that is by list position: a colour at index 2 maps to the new
        /// entry with Code 2, and Find yields null when the new list is shorter.
        /// </summary>
        public Models.Item KaminkopfStruktur
        {
            get
            {
                if (_KaminkopfStruktur != null)
                {
                    return _KaminkopfStruktur;
                }
                else
                {
                    if (KaminkopfStrukturList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        KaminkopfStruktur = KaminkopfStrukturList.First();
                        return _KaminkopfStruktur;
                    }
                }
            }
            set
            {
                _KaminkopfStruktur = value;
                SetVariable("Struktur Kaminkopf", _KaminkopfStruktur);
                NotifyPropertyChanged("KaminkopfStruktur");
                NotifyPropertyChanged("KaminkopfFarbeList");
                // Reading KaminkopfFarbe inside the lambda can itself select the first colour when
                // none is set yet, so the lookup always compares against a current selection.
                KaminkopfFarbe = KaminkopfFarbeList.Find(p => p.Code == KaminkopfFarbe.Code);
                NotifyPropertyChanged("KaminkopfRasterList");
                KaminkopfRaster = KaminkopfRasterList.Find(p => p.Code == KaminkopfRaster.Code);
            }
        }

        private Models.Item _KaminkopfFarbe;
        /// <summary>
        /// The allowed grids depend on the colour, so the grid list and selection are announced
        /// after each change.
        /// </summary>
        public Models.Item KaminkopfFarbe
        {
            get
            {
                if (_KaminkopfFarbe != null)
                {
                    return _KaminkopfFarbe;
                }
                else
                {
                    if (KaminkopfFarbeList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        KaminkopfFarbe = KaminkopfFarbeList.First();
                        return _KaminkopfFarbe;
                    }
                }
            }
            set
            {
                _KaminkopfFarbe = value;
                SetVariable("Farbe Kaminkopf", _KaminkopfFarbe);
                NotifyPropertyChanged("KaminkopfFarbe");
                NotifyPropertyChanged("KaminkopfRasterList");
                NotifyPropertyChanged("KaminkopfRaster");
            }
        }

        private Models.Item _KaminkopfRabatt;
        /// <summary>
        /// A plain property: its value is neither sent to the calculation nor written by Save.
        /// </summary>
        public Models.Item KaminkopfRabatt
        {
            get
            {
                return _KaminkopfRabatt;
            }
            set
            {
                _KaminkopfRabatt = value;
                NotifyPropertyChanged("KaminkopfRabatt");
            }
        }

        private Models.Item _KaminkopfRaster;
        /// <summary>
        /// Standard option property; KaminkopfStruktur carries it over by Code when the structure
        /// changes.
        /// </summary>
        public Models.Item KaminkopfRaster
        {
            get
            {
                if (_KaminkopfRaster != null)
                {
                    return _KaminkopfRaster;
                }
                else
                {
                    if (KaminkopfRasterList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        KaminkopfRaster = KaminkopfRasterList.First();
                        return _KaminkopfRaster;
                    }
                }
            }
            set
            {
                _KaminkopfRaster = value;
                SetVariable("Raster Kaminkopf", _KaminkopfRaster);
                NotifyPropertyChanged("KaminkopfRaster");
            }
        }

        private Models.Item _Bewehrungsset;
        /// <summary>
        /// Standard option property; its list is announced again by the Edelstahlaufsatz setter.
        /// </summary>
        public Models.Item Bewehrungsset
        {
            get
            {
                if (_Bewehrungsset != null)
                {
                    return _Bewehrungsset;
                }
                else
                {
                    if (BewehrungssetList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Bewehrungsset = BewehrungssetList.First();
                        return _Bewehrungsset;
                    }
                }
            }
            set
            {
                _Bewehrungsset = value;
                SetVariable("Bewehrungsset", _Bewehrungsset);
                NotifyPropertyChanged("Bewehrungsset");
            }
        }

        private Models.Item _EdelstahlaufsatzBauhoehe;
        /// <summary>
        /// Unlike the other options, this getter checks the selection against the current list on
        /// every read. When the stored item is not contained in it, the first entry is selected
        /// instead, and the getter returns null only for an empty list.
        /// </summary>
        public Models.Item EdelstahlaufsatzBauhoehe
        {
            get
            {
                if (EdelstahlaufsatzBauhoeheList.Count() == 0)
                {
                    return null;
                }
                else
                {
                    if (EdelstahlaufsatzBauhoeheList.Contains(_EdelstahlaufsatzBauhoehe))
                    {
                        return _EdelstahlaufsatzBauhoehe;
                    }
                    else
                    {
                        EdelstahlaufsatzBauhoehe = EdelstahlaufsatzBauhoeheList.First();
                        return _EdelstahlaufsatzBauhoehe;
                    }
                }
            }
            set
            {
                _EdelstahlaufsatzBauhoehe = value;
                SetVariable("Bauhöhe Edelstahlaufsatz", _EdelstahlaufsatzBauhoehe);
                NotifyPropertyChanged("EdelstahlaufsatzBauhoehe");
            }
        }

        private Models.Item _EdelstahlaufsatzPutztuer;
        /// <summary>
        /// Standard option property; its list is announced again by the Edelstahlaufsatz setter.
        /// </summary>
        public Models.Item EdelstahlaufsatzPutztuer
        {
            get
            {
                if (_EdelstahlaufsatzPutztuer != null)
                {
                    return _EdelstahlaufsatzPutztuer;
                }
                else
                {
                    if (EdelstahlaufsatzPutztuerList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        EdelstahlaufsatzPutztuer = EdelstahlaufsatzPutztuerList.First();
                        return _EdelstahlaufsatzPutztuer;
                    }
                }
            }
            set
            {
                _EdelstahlaufsatzPutztuer = value;
                SetVariable("Putztür Edelstahlaufsatz", _EdelstahlaufsatzPutztuer);
                NotifyPropertyChanged("EdelstahlaufsatzPutztuer");
            }
        }

        private Models.Item _EdelstahlaufsatzMuendungsabdeckung;
        /// <summary>
        /// Standard option property; its list is announced again by the Edelstahlaufsatz setter.
        /// </summary>
        public Models.Item EdelstahlaufsatzMuendungsabdeckung
        {
            get
            {
                if (_EdelstahlaufsatzMuendungsabdeckung != null)
                {
                    return _EdelstahlaufsatzMuendungsabdeckung;
                }
                else
                {
                    if (EdelstahlaufsatzMuendungsabdeckungList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        EdelstahlaufsatzMuendungsabdeckung = EdelstahlaufsatzMuendungsabdeckungList.First();
                        return _EdelstahlaufsatzMuendungsabdeckung;
                    }
                }
            }
            set
            {
                _EdelstahlaufsatzMuendungsabdeckung = value;
                SetVariable("Mündungsabdeckung Edelstahlaufsatz", _EdelstahlaufsatzMuendungsabdeckung);
                NotifyPropertyChanged("EdelstahlaufsatzMuendungsabdeckung");
            }
        }

        private Models.Item _Montageart;
        /// <summary>
        /// Standard option property with the first list entry as lazy default.
        /// </summary>
        public Models.Item Montageart
        {
            get
            {
                if (_Montageart != null)
                {
                    return _Montageart;
                }
                else
                {
                    if (MontageartList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Montageart = MontageartList.First();
                        return _Montageart;
                    }
                }
            }
            set
            {
                _Montageart = value;
                SetVariable("Montageart", _Montageart);
                NotifyPropertyChanged("Montageart");
            }
        }

        private Models.Item _Putztueranschluss;
        /// <summary>
        /// Standard option property; the value is sent under "Putztüranschluss".
        /// </summary>
        public Models.Item Putztueranschluss
        {
            get
            {
                if (_Putztueranschluss != null)
                {
                    return _Putztueranschluss;
                }
                else
                {
                    if (PutztueranschlussList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Putztueranschluss = PutztueranschlussList.First();
                        return _Putztueranschluss;
                    }
                }
            }
            set
            {
                _Putztueranschluss = value;
                SetVariable("Putztüranschluss", _Putztueranschluss);
                NotifyPropertyChanged("Putztueranschluss");
            }
        }

        private Models.Item _RauchrohranschlussES;
        /// <summary>
        /// Standard option property; the value is sent under "Rauchrohranschluss_ES".
        /// </summary>
        public Models.Item RauchrohranschlussES
        {
            get
            {
                if (_RauchrohranschlussES != null)
                {
                    return _RauchrohranschlussES;
                }
                else
                {
                    if (RauchrohranschlussESList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        RauchrohranschlussES = RauchrohranschlussESList.First();
                        return _RauchrohranschlussES;
                    }
                }
            }
            set
            {
                _RauchrohranschlussES = value;
                SetVariable("Rauchrohranschluss_ES", _RauchrohranschlussES);
                NotifyPropertyChanged("RauchrohranschlussES");
            }
        }

        private Models.Item _RAVerlaengerung;
        /// <summary>
        /// Standard option property; the value is sent under "RA - Verlängerung".
        /// </summary>
        public Models.Item RAVerlaengerung
        {
            get
            {
                if (_RAVerlaengerung != null)
                {
                    return _RAVerlaengerung;
                }
                else
                {
                    if (RAVerlaengerungList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        RAVerlaengerung = RAVerlaengerungList.First();
                        return _RAVerlaengerung;
                    }
                }
            }
            set
            {
                _RAVerlaengerung = value;
                SetVariable("RA - Verlängerung", _RAVerlaengerung);
                NotifyPropertyChanged("RAVerlaengerung");
            }
        }

        private Models.Item _Dachdurchfuehrung;
        /// <summary>
        /// Standard option property; the value is sent under "Dachdurchführung".
        /// </summary>
        public Models.Item Dachdurchfuehrung
        {
            get
            {
                if (_Dachdurchfuehrung != null)
                {
                    return _Dachdurchfuehrung;
                }
                else
                {
                    if (DachdurchfuehrungList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Dachdurchfuehrung = DachdurchfuehrungList.First();
                        return _Dachdurchfuehrung;
                    }
                }
            }
            set
            {
                _Dachdurchfuehrung = value;
                SetVariable("Dachdurchführung", _Dachdurchfuehrung);
                NotifyPropertyChanged("Dachdurchfuehrung");
            }
        }

        private Models.Item _Muendungsabdeckung;
        /// <summary>
        /// Standard option property; the value is sent under "Mündungsabdeckung (Regenhaube)".
        /// </summary>
        public Models.Item Muendungsabdeckung
        {
            get
            {
                if (_Muendungsabdeckung != null)
                {
                    return _Muendungsabdeckung;
                }
                else
                {
                    if (MuendungsabdeckungList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Muendungsabdeckung = MuendungsabdeckungList.First();
                        return _Muendungsabdeckung;
                    }
                }
            }
            set
            {
                _Muendungsabdeckung = value;
                SetVariable("Mündungsabdeckung (Regenhaube)", _Muendungsabdeckung);
                NotifyPropertyChanged("Muendungsabdeckung");
            }
        }

        private Models.Item _Wandabstand50;
        /// <summary>
        /// Standard option property; the value is sent under "Wandabstand &gt; 50mm".
        /// </summary>
        public Models.Item Wandabstand50
        {
            get
            {
                if (_Wandabstand50 != null)
                {
                    return _Wandabstand50;
                }
                else
                {
                    if (Wandabstand50List.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Wandabstand50 = Wandabstand50List.First();
                        return _Wandabstand50;
                    }
                }
            }
            set
            {
                _Wandabstand50 = value;
                SetVariable("Wandabstand > 50mm", _Wandabstand50);
                NotifyPropertyChanged("Wandabstand50");
            }
        }

        private Models.Item _Anschlussrosette;
        /// <summary>
        /// Standard option property; the value is sent under "Anschlussrosette".
        /// </summary>
        public Models.Item Anschlussrosette
        {
            get
            {
                if (_Anschlussrosette != null)
                {
                    return _Anschlussrosette;
                }
                else
                {
                    if (AnschlussrosetteList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Anschlussrosette = AnschlussrosetteList.First();
                        return _Anschlussrosette;
                    }
                }
            }
            set
            {
                _Anschlussrosette = value;
                SetVariable("Anschlussrosette", _Anschlussrosette);
                NotifyPropertyChanged("Anschlussrosette");
            }
        }

        private Models.Item _Wandabstand75;
        /// <summary>
        /// Standard option property; the value is sent under "Wandabstand &gt; 75mm (50mm)".
        /// </summary>
        public Models.Item Wandabstand75
        {
            get
            {
                if (_Wandabstand75 != null)
                {
                    return _Wandabstand75;
                }
                else
                {
                    if (Wandabstand75List.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Wandabstand75 = Wandabstand75List.First();
                        return _Wandabstand75;
                    }
                }
            }
            set
            {
                _Wandabstand75 = value;
                SetVariable("Wandabstand > 75mm (50mm)", _Wandabstand75);
                NotifyPropertyChanged("Wandabstand75");
            }
        }

        private Models.Item _Darstellung;
        /// <summary>
        /// Besides setting its calculation variable, this choice decides in Export whether
        /// Positions (for the name "Standard") or PartList is written.
        /// </summary>
        public Models.Item Darstellung
        {
            get
            {
                if (_Darstellung != null)
                {
                    return _Darstellung;
                }
                else
                {
                    if (DarstellungList.Count() == 0)
                    {
                        return null;
                    }
                    else
                    {
                        Darstellung = DarstellungList.First();
                        return _Darstellung;
                    }
                }
            }
            set
            {
                _Darstellung = value;
                SetVariable("Darstellung", _Darstellung);
                NotifyPropertyChanged("Darstellung");
            }
        }

        /// <summary>
        /// Returns the entry named value when it exists, otherwise the first entry, and null for an
        /// empty list. For example, with the list [ja, nein] and value "nein" it returns nein; with
        /// value "90° (1 Stk.)" it returns ja.
        /// </summary>
        private Item GetDefault(List<Item> list, string value = null)
        {
            if (value != null && list.Where(p => p.Name.Equals(value)).Count() > 0)
            {
                return list.Where(p => p.Name.Equals(value)).First();
            }
            else
            {
                if (list.Count() > 0)
                {
                    return list.First();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Nulls every option field without going through the setters, so the calculation is not
        /// touched here. The next getter read or the Durchmesser setter assigns fresh values.
        /// KaminkopfRabatt is not cleared.
        /// </summary>
        private void ClearValues()
        {
            _Fertigfuss = null;
            _Thermotrennsteine = null;
            _Lueftung = null;
            _Rauchrohranschluss_EZ = null;
            _Rauchrohranschluss_90_EZ = null;
            _Putztuer_EZ = null;
            _BrennwertGeraet = null;
            _Rauchrohranschluss_GR = null;
            _Rauchrohranschluss_KL = null;
            _Putztuer_GR = null;
            _Putztuer_KL = null;
            _Rauchrohranschluss_90_GR = null;
            _Rauchrohranschluss_90_KL = null;
            _Abdeckplatte = null;
            _Kaminkopf = null;
            _Edelstahlaufsatz = null;
            _KaminkopfStruktur = null;
            _KaminkopfFarbe = null;
            _KaminkopfRaster = null;
            _Bewehrungsset = null;
            _EdelstahlaufsatzBauhoehe = null;
            _EdelstahlaufsatzPutztuer = null;
            _EdelstahlaufsatzMuendungsabdeckung = null;
            _Montageart = null;
            _Putztueranschluss = null;
            _RauchrohranschlussES = null;
            _RAVerlaengerung = null;
            _Dachdurchfuehrung = null;
            _Muendungsabdeckung = null;
            _Wandabstand50 = null;
            _Anschlussrosette = null;
            _Wandabstand75 = null;
            _Darstellung = null;
        }
        #endregion

        #region INotifyProperty methods
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Each call also runs ViewModel_PropertyChanged, because the constructor subscribes it.
        /// Most property changes therefore recompute prices immediately.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised only by the Kamintyp setter, before the type is replaced.
        /// </summary>
        private void NotifyPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
    }
}
