/*
 * Holds named selection variables, conditions loaded from an XML file, and the positions those
 * conditions produce. A caller sets values with SetVariable, loads conditions with
 * ReadXmlCondition (without it conds stays empty), then calls Run, which clears earlier results
 * and executes each condition that IsEffective accepts. Each condition's Operation is one of the
 * private condition methods, which expand VAR_ placeholders in their arguments and fetch articles
 * through Worker. They fill HauptArtikel, ZusatzArtikel, SonderArtikel and the merged Stueckliste,
 * or set the price fields and graph. The Calc methods only read those results, so they reflect the
 * last Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using SmartCalc.Calc.EntityFramework;

namespace SmartCalc.Calc
{
    /// <summary>
    /// Instances are meant to be reused: variable values persist between calls to Run, while the
    /// result collections and price fields are reset at its start.
    /// </summary>
    public class Calculation
    {
        #region Members
        /// <summary>
        /// Selection variables keyed by their name; every key added in the constructor equals the
        /// name given to its Variable, and ReadArgs builds placeholders from Variable.Name.
        /// </summary>
        public Dictionary<string, Variable> vars;
        /// <summary>
        /// Maps a graphic name to its location, filled by Grafik during Run; the dictionary is
        /// replaced, not cleared, at the start of each run.
        /// </summary>
        public Dictionary<string, string> graph;
        /// <summary>
        /// Free-form text values set and read by name through SetTextVariable and GetTextVariable;
        /// Run and ClearVariables leave them alone.
        /// </summary>
        public Dictionary<string, string> texts;
        /// <summary>
        /// Conditions keyed by their ID from the XML file; empty until ReadXmlCondition replaces
        /// it, and Run walks its values in the dictionary's enumeration order.
        /// </summary>
        protected Dictionary<int, Condition> conds;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Registers every selectable variable with its list of allowed values, then adjusts a few
        /// of them. Placeholders in condition arguments are matched against these names by exact
        /// string, including umlauts, spaces and punctuation.
        /// </summary>
        public Calculation()
        {
            vars = new Dictionary<string, Variable>();
            graph = new Dictionary<string, string>();
            texts = new Dictionary<string, string>();
            conds = new Dictionary<int, Condition>();

            // Result containers start filled so that CalcPrice and the other Calc methods can be
            // called before any Run without meeting a null HauptArtikel or list.
            Output = new List<string>();
            HauptArtikel = new Position();
            ZusatzArtikel = new List<Position>();
            SonderArtikel = new List<Position>();
            Stueckliste = new Dictionary<string, Position>();
            // Dictionary.Add throws on a repeated key, so each variable name can be registered
            // only once here.
            vars.Add("Kamintyp", new Variable("Kamintyp", new object[] { "RU EZ",
                                                              "RU ZZ",
                                                              "RUK",
                                                              "RU LAF EZ",
                                                              "RU LAF ZZ",
                                                              "RU PLUS",
                                                              "IRK EZ",
                                                              "IRK ZZ",
                                                              "RVM",
                                                              "EK",
                                                              "EDW" }));
            vars.Add("Luftschacht", new Variable("Luftschacht", new object[] { "nein",
                                                                   "ja" }));
            // Durchmesser values are strings, so ReadArgs inserts them as written, for example
            // "18" into an article number.
            vars.Add("Durchmesser", new Variable("Durchmesser", new object[] { "10",
                                                                   "12",
                                                                   "13",
                                                                   "14",
                                                                   "15",
                                                                   "16",
                                                                   "18",
                                                                   "20",
                                                                   "22",
                                                                   "25",
                                                                   "30",
                                                                   "35",
                                                                   "40" }));
            vars.Add("kleiner Durchmesser", new Variable("kleiner Durchmesser", new object[] { "14",
                                                                       "16",
                                                                       "18",
                                                                       "20" }));
            vars.Add("großer Durchmesser", new Variable("großer Durchmesser", new object[] { "14",
                                                                     "16",
                                                                     "18",
                                                                     "20" }));
            // Höhe values are boxed doubles, not strings: whole heights 3 to 30, then the
            // fractional steps .25, .33, .5, .66 and .75 for 3 to 29. SetArtikelSK casts the
            // stored value straight to double, and ReadArgs inserts it using the current culture's
            // number format.
            vars.Add("Höhe", new Variable("Höhe", new object[] { 3d,
                                                      4d,
                                                      5d,
                                                      6d,
                                                      7d,
                                                      8d,
                                                      9d,
                                                      10d,
                                                      11d,
                                                      12d,
                                                      13d,
                                                      14d,
                                                      15d,
                                                      16d,
                                                      17d,
                                                      18d,
                                                      19d,
                                                      20d,
                                                      21d,
                                                      22d,
                                                      23d,
                                                      24d,
                                                      25d,
                                                      26d,
                                                      27d,
                                                      28d,
                                                      29d,
                                                      30d,
                                                      3.25,
                                                      4.25,
                                                      5.25,
                                                      6.25,
                                                      7.25,
                                                      8.25,
                                                      9.25,
                                                      10.25,
                                                      11.25,
                                                      12.25,
                                                      13.25,
                                                      14.25,
                                                      15.25,
                                                      16.25,
                                                      17.25,
                                                      18.25,
                                                      19.25,
                                                      20.25,
                                                      21.25,
                                                      22.25,
                                                      23.25,
                                                      24.25,
                                                      25.25,
                                                      26.25,
                                                      27.25,
                                                      28.25,
                                                      29.25,
                                                      3.33,
                                                      4.33,
                                                      5.33,
                                                      6.33,
                                                      7.33,
                                                      8.33,
                                                      9.33,
                                                      10.33,
                                                      11.33,
                                                      12.33,
                                                      13.33,
                                                      14.33,
                                                      15.33,
                                                      16.33,
                                                      17.33,
                                                      18.33,
                                                      19.33,
                                                      20.33,
                                                      21.33,
                                                      22.33,
                                                      23.33,
                                                      24.33,
                                                      25.33,
                                                      26.33,
                                                      27.33,
                                                      28.33,
                                                      29.33,
                                                      3.5,
                                                      4.5,
                                                      5.5,
                                                      6.5,
                                                      7.5,
                                                      8.5,
                                                      9.5,
                                                      10.5,
                                                      11.5,
                                                      12.5,
                                                      13.5,
                                                      14.5,
                                                      15.5,
                                                      16.5,
                                                      17.5,
                                                      18.5,
                                                      19.5,
                                                      20.5,
                                                      21.5,
                                                      22.5,
                                                      23.5,
                                                      24.5,
                                                      25.5,
                                                      26.5,
                                                      27.5,
                                                      28.5,
                                                      29.5,
                                                      3.66,
                                                      4.66,
                                                      5.66,
                                                      6.66,
                                                      7.66,
                                                      8.66,
                                                      9.66,
                                                      10.66,
                                                      11.66,
                                                      12.66,
                                                      13.66,
                                                      14.66,
                                                      15.66,
                                                      16.66,
                                                      17.66,
                                                      18.66,
                                                      19.66,
                                                      20.66,
                                                      21.66,
                                                      22.66,
                                                      23.66,
                                                      24.66,
                                                      25.66,
                                                      26.66,
                                                      27.66,
                                                      28.66,
                                                      29.66,
                                                      3.75,
                                                      4.75,
                                                      5.75,
                                                      6.75,
                                                      7.75,
                                                      8.75,
                                                      9.75,
                                                      10.75,
                                                      11.75,
                                                      12.75,
                                                      13.75,
                                                      14.75,
                                                      15.75,
                                                      16.75,
                                                      17.75,
                                                      18.75,
                                                      19.75,
                                                      20.75,
                                                      21.75,
                                                      22.75,
                                                      23.75,
                                                      24.75,
                                                      25.75,
                                                      26.75,
                                                      27.75,
                                                      28.75,
                                                      29.75 }));
            vars.Add("Fertigfuß", new Variable("Fertigfuß", new object[] { "nein",
                                                              "ja",
                                                              "als Bausatz"}));
            vars.Add("Lüftung", new Variable("Lüftung", new object[] { "rechts",
                                                          "links",
                                                          "gegenüber" }));
            vars.Add("Thermo-Trennsteine", new Variable("Thermo-Trennsteine", new object[] { "nein",
                                                                  "1 Stk.",
                                                                  "2 Stk." }));
            // The _EZ, _GR and _KL variants share the same allowed values but are separate
            // variables, each set and substituted under its own name.
            vars.Add("Rauchrohranschluss_EZ", new Variable("Rauchrohranschluss_EZ", new object[] { "90° (1 Stk.)",
                                                                            "90° (2 Stk.)",
                                                                            "45°",
                                                                            "90° + 45°",
                                                                            "nein" }));
            vars.Add("Rauchrohranschluss_GR", new Variable("Rauchrohranschluss_GR", new object[] { "90° (1 Stk.)",
                                                                            "90° (2 Stk.)",
                                                                            "45°",
                                                                            "90° + 45°",
                                                                            "nein" }));
            vars.Add("Rauchrohranschluss_KL", new Variable("Rauchrohranschluss_KL", new object[] { "90° (1 Stk.)",
                                                                            "90° (2 Stk.)",
                                                                            "45°",
                                                                            "90° + 45°",
                                                                            "nein" }));
            vars.Add("Rauchrohranschluss_90_EZ", new Variable("Rauchrohranschluss_90_EZ", new object[] { "ja",
                                                                               "nein",
                                                                               "ja (1 Stk.)",
                                                                               "ja (2 Stk.)" }));
            vars.Add("Rauchrohranschluss_90_GR", new Variable("Rauchrohranschluss_90_GR", new object[] { "ja",
                                                                               "nein",
                                                                               "ja (1 Stk.)",
                                                                               "ja (2 Stk.)" }));
            vars.Add("Rauchrohranschluss_90_KL", new Variable("Rauchrohranschluss_90_KL", new object[] { "ja",
                                                                               "nein",
                                                                               "ja (1 Stk.)",
                                                                               "ja (2 Stk.)" }));
            vars.Add("zusätzliche Putztür_EZ", new Variable("zusätzliche Putztür_EZ", new object[] { "nein",
                                                                         "ja",
                                                                         "2 Stk." }));
            vars.Add("zusätzliche Putztür_GR", new Variable("zusätzliche Putztür_GR", new object[] { "nein",
                                                                         "ja",
                                                                         "2 Stk." }));
            vars.Add("zusätzliche Putztür_KL", new Variable("zusätzliche Putztür_KL", new object[] { "nein",
                                                                         "ja",
                                                                         "2 Stk." }));
            vars.Add("Anschluss Brennwertgerät", new Variable("Anschluss Brennwertgerät", new object[] { "nein",
                                                                             "ja" }));
            vars.Add("Abdeckplatte", new Variable("Abdeckplatte", new object[] { "Edelstahl klein",
                                                                     "Beton klein",
                                                                     "Edelstahl groß",
                                                                     "Beton groß",
                                                                     "Edelstahl",
                                                                     "Beton",
                                                                     "nein" }));
            vars.Add("Kaminkopf", new Variable("Kaminkopf", new object[] { "ja",
                                                             "nein" }));
            vars.Add("Struktur Kaminkopf", new Variable("Struktur Kaminkopf", new object[] { "Ziegelglatt",
                                                                        "Feinputz-Optik",
                                                                        "Flächenglatt",
                                                                        "Holland" }));
            vars.Add("Farbe Kaminkopf", new Variable("Farbe Kaminkopf", new object[] { "ziegelrot",
                                                                      "vandyckbraun",
                                                                      "schwarzgrau",
                                                                      "weiß",
                                                                      "perlweiß",
                                                                      "rehbraun",
                                                                      "betongrau" }));
            vars.Add("Raster Kaminkopf", new Variable("Raster Kaminkopf", new object[] { "75 cm",
                                                                      "100 cm",
                                                                      "125 cm",
                                                                      "150 cm",
                                                                      "175 cm",
                                                                      "200 cm",
                                                                      "225 cm",
                                                                      "250 cm" }));
            vars.Add("Edelstahlaufsatz", new Variable("Edelstahlaufsatz", new object[] { "nein",
                                                                       "3-schalig",
                                                                       "4-schalig" }));
            vars.Add("Bewehrungsset", new Variable("Bewehrungsset", new object[] { "nein",
                                                                     "ja",
                                                                     "nein" }));
            vars.Add("Bauhöhe Edelstahlaufsatz", new Variable("Bauhöhe Edelstahlaufsatz", new object[] { "79 cm",
                                                                               "119 cm",
                                                                               "133 cm",
                                                                               "165 cm",
                                                                               "179 cm",
                                                                               "219 cm",
                                                                               "233 cm",
                                                                               "265 cm",
                                                                               "279 cm",
                                                                               "319 cm" }));
            vars.Add("Putztür Edelstahlaufsatz", new Variable("Putztür Edelstahlaufsatz", new object[] { "ja",
                                                                               "nein" }));
            vars.Add("Mündungsabdeckung Edelstahlaufsatz", new Variable("Mündungsabdeckung Edelstahlaufsatz", new object[] { "ja",
                                                                                         "nein" }));
            vars.Add("Montageart", new Variable("Montageart", new object[] { "Wandmontage",
                                                                 "Bodenmontage" }));
            vars.Add("Putztüranschluss", new Variable("Putztüranschluss", new object[] { "1 Stk.",
                                                                     "2 Stk." }));
            vars.Add("Rauchrohranschluss_ES", new Variable("Rauchrohranschluss_ES", new object[] { "RA 90°",
                                                                            "RA 45°" }));
            vars.Add("RA - Verlängerung", new Variable("RA - Verlängerung", new object[] { "nein",
                                                                      "33 cm",
                                                                      "45 cm",
                                                                      "66 cm" }));
            vars.Add("Dachdurchführung", new Variable("Dachdurchführung", new object[] { "nein",
                                                                     "0° - 10°",
                                                                     "11° - 20°",
                                                                     "21° - 30°",
                                                                     "31° - 40°",
                                                                     "41° - 50°" }));
            vars.Add("Mündungsabdeckung (Regenhaube)", new Variable("Mündungsabdeckung (Regenhaube)", new object[] { "ja",
                                                                                                     "nein" }));
            vars.Add("Wandabstand > 50mm", new Variable("Wandabstand > 50mm", new object[] { "nein",
                                                                           "100-160 mm",
                                                                           "170-250 mm",
                                                                           "260-400 mm" }));
            vars.Add("Anschlussrosette", new Variable("Anschlussrosette", new object[] { "nein",
                                                                     "1 Stk.",
                                                                     "2 Stk.",
                                                                     "3 Stk." }));
            vars.Add("Wandabstand > 75mm (50mm)", new Variable("Wandabstand > 75mm (50mm)", new object[] { "nein",
                                                                                 "100-160 mm",
                                                                                 "170-250 mm",
                                                                                 "260-400 mm" }));
            // ShowDetails looks only at whether this variable's text value is "Einzelkomponenten".
            vars.Add("Darstellung", new Variable("Darstellung", new object[] { "Standard",
                                                                 "Einzelkomponenten"}));

            #region Variables configuration
            // Clearing UseForScope leaves these six variables settable, and ReadArgs, which never
            // reads the flag, still substitutes their values.
            vars["Farbe Kaminkopf"].UseForScope = false;
            vars["Raster Kaminkopf"].UseForScope = false;
            vars["Bauhöhe Edelstahlaufsatz"].UseForScope = false;
            vars["Putztür Edelstahlaufsatz"].UseForScope = false;
            vars["Mündungsabdeckung Edelstahlaufsatz"].UseForScope = false;
            vars["Darstellung"].UseForScope = false;
            // Fertigfuß gets "nein" through the Value property directly, bypassing SetValue, so it
            // has a value before any caller sets one; ClearVariables sets it back to null.
            vars["Fertigfuß"].Value = "nein";
            #endregion Variables configuration

            // Worker.Init runs on every construction, before the Worker lookups that
            // SetTestcaseVariables, WarmUp, the condition methods and SaveCalc make.
            Worker.Init();
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Messages for article numbers that Worker.GetArticle did not return, each holding the
        /// condition ID and the number looked up; cleared at the start of Run.
        /// </summary>
        public List<String> Output { get; set; }
        /// <summary>
        /// The single main position, replaced by SetHauptArtikel and reset to an empty Position by
        /// Run.
        /// </summary>
        public Position HauptArtikel { get; set; }
        /// <summary>
        /// Additional positions; AddArtikel, AddArtikelAH, AddArtikelFMB and AddSonderArtikel merge
        /// an equal position into the existing entry, while AddArtikelFMB2 and SetArtikelSK append.
        /// </summary>
        public List<Position> ZusatzArtikel { get; set; }
        /// <summary>
        /// Positions with a description, added by SetSonderArtikel; they count in both CalcPrice
        /// and CalcPartsPrice.
        /// </summary>
        public List<Position> SonderArtikel { get; set; }
        /// <summary>
        /// Parts of the positions added to HauptArtikel and ZusatzArtikel, keyed by article number;
        /// a repeated number adds its quantity to the stored entry and appends the condition ID to
        /// its Info.
        /// </summary>
        public Dictionary<string, Position> Stueckliste { get; set; }
        /// <summary>
        /// Set, not summed, by Aufschlag; none of the Calc methods in this class read it.
        /// </summary>
        public decimal ExtraCharge { get; set; }
        /// <summary>
        /// Running total of the second arguments of executed conditions whose operation is
        /// Edelstahlaufsatz or ESAAufpreis.
        /// </summary>
        public decimal ESAPrice { get; set; }
        /// <summary>
        /// Set by Kaminkopf from Worker's price for the main article and raster, plus a percentage
        /// surcharge.
        /// </summary>
        public decimal ChimneyTopPrice { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads a stored testcase through Worker and applies each key/value pair with SetVariable.
        /// Variables that the testcase does not name keep their current values, and the method
        /// returns true even when SetVariable returns false.
        /// </summary>
        public bool SetTestcaseVariables(int testcaseId)
        {
            var testcase = Worker.GetTestcase(testcaseId);
            foreach (var kv in testcase.KeyValueList)
            {
                // Höhe is set to the double 10.0 whatever value the testcase stores for it.
                if (kv.Key.Equals("Höhe"))
                {
                    SetVariable(kv.Key, 10.0);
                }
                else
                {
                    SetVariable(kv.Key, kv.Value);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets every variable's value to null, including the Fertigfuß start value; texts and the
        /// results of the last Run are untouched.
        /// </summary>
        public void ClearVariables()
        {
            foreach (var v in vars.Values)
            {
                v.Value = null;
            }
        }

        /// <summary>
        /// Returns false for an unknown name without changing anything; otherwise the outcome is
        /// whatever Variable.SetValue returns for that value.
        /// </summary>
        public bool SetVariable(string name, object value)
        {
            if (!vars.ContainsKey(name))
                return false;

            return vars[name].SetValue(value);
        }

        /// <summary>
        /// Inserts or overwrites, so setting the same name twice keeps only the last value.
        /// </summary>
        public void SetTextVariable(string name, string value)
        {
            if (texts.ContainsKey(name))
                texts[name] = value;
            else
                texts.Add(name, value);
        }

        /// <summary>
        /// A missing name yields an empty string rather than an exception, so callers cannot tell a
        /// missing entry from one set to an empty value.
        /// </summary>
        public string GetTextVariable(string name)
        {
            if (!texts.ContainsKey(name))
                return "";
            return texts[name];
        }

        /// <summary>
        /// Returns the variable's full Scope with no filtering by conditions, unlike GetScope; an
        /// unknown name throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public List<object> GetTotalScope(string name)
        {
            return vars[name].Scope;
        }

        /// <summary>
        /// Builds the values still selectable for a variable: the union, in first-seen order, of
        /// the scopes of every condition that has a scope for the name and that IsPossible accepts
        /// under the current values. Example: qualifying scopes {"10","12"} and {"12","14"} give
        /// {"10","12","14"}. The result is empty when no condition qualifies, including before
        /// ReadXmlCondition.
        /// </summary>
        public List<object> GetScope(string name)
        {
            List<object> scope = new List<object>();

            foreach (Condition c in conds.Values)
            {
                // vars.Values.ToList() builds a new list of all variables for every condition
                // checked.
                if (c.HasScope(name) && c.IsPossible(vars.Values.ToList(), name))
                {
                    List<object> cachedScope = c.GetScope(name);
                    foreach (object o in cachedScope)
                    {
                        if (!scope.Contains(o))
                            scope.Add(o);
                    }
                }
            }
            return scope;
        }

        /// <summary>
        /// Resets all results, then executes in conds enumeration order every condition whose
        /// IsEffective returns true for the current variables. Variables and texts keep their
        /// values across runs.
        /// </summary>
        public void Run()
        {
            // Everything the condition methods write to is reset first, so a second Run does not
            // double quantities or prices; ESAPrice in particular is accumulated with +=.
            HauptArtikel = new Position();
            Output.Clear();
            ZusatzArtikel.Clear();
            SonderArtikel.Clear();
            Stueckliste.Clear();
            ExtraCharge = 0;
            ESAPrice = 0;
            ChimneyTopPrice = 0;
            // graph is replaced because Grafik uses Dictionary.Add, which would throw on a name
            // left over from the previous run.
            graph = new Dictionary<string, string>();

            // Order matters: Kaminkopf reads HauptArtikel.Article.Number, so it sees whatever main
            // article earlier conditions set, and SetArtikelSK removes SK 4 and SK 7 entries added
            // earlier in the same run.
            foreach (Condition c in conds.Values)
            {
                if (c.IsEffective(vars.Values.ToList()))
                    c.Execute();
            }
        }

        /// <summary>
        /// Performs one article lookup and discards the result; no state of this object changes.
        /// </summary>
        public void WarmUp()
        {
            Worker.GetArticle("RU 18");
        }

        /// <summary>
        /// Writes the discount into the main, additional and special positions and sums their
        /// Totalprice; the discount stays assigned to them afterwards. Stueckliste, ExtraCharge,
        /// ESAPrice and ChimneyTopPrice are not included. Math.Round on decimal rounds halves to
        /// even, so 12.345 becomes 12.34 and 12.355 becomes 12.36.
        /// </summary>
        public decimal CalcPrice(decimal discount)
        {
            HauptArtikel.Discount = discount;
            decimal result = HauptArtikel.Totalprice;

            foreach (Position p in ZusatzArtikel)
            {
                p.Discount = discount;
                result += p.Totalprice;
            }

            foreach (Position p in SonderArtikel)
            {
                p.Discount = discount;
                result += p.Totalprice;
            }
            return Math.Round(result, 2);
        }

        /// <summary>
        /// Prices the parts view: the merged Stueckliste entries plus SonderArtikel, each given the
        /// discount. HauptArtikel and ZusatzArtikel are left out, since their parts are what
        /// Stueckliste holds. Rounding works as in CalcPrice.
        /// </summary>
        public decimal CalcPartsPrice(decimal discount)
        {
            decimal result = 0;

            foreach (Position p in Stueckliste.Values)
            {
                p.Discount = discount;
                result += p.Totalprice;
            }

            foreach (Position p in SonderArtikel)
            {
                p.Discount = discount;
                result += p.Totalprice;
            }

            return Math.Round(result, 2);
        }

        /// <summary>
        /// Sums Totalweight of the main and additional positions, leaving out SonderArtikel and
        /// Stueckliste, and rounds halves to even at whole units, so 12.5 gives 12 and 13.5 gives
        /// 14.
        /// </summary>
        public double CalcWeight()
        {
            double result = HauptArtikel.Totalweight;

            foreach (Position p in ZusatzArtikel)
            {
                result += p.Totalweight;
            }

            return Math.Round(result, 0);
        }

        /// <summary>
        /// Only rounds the value Kaminkopf stored during Run; nothing is recomputed.
        /// </summary>
        public decimal CalcChimneyTopPrice()
        {
            return Math.Round(ChimneyTopPrice, 2);
        }

        /// <summary>
        /// Only rounds ESAPrice to two decimals; it is zero after Run unless an Edelstahlaufsatz
        /// operation executed.
        /// </summary>
        public decimal CalcESAPrice()
        {
            return Math.Round(ESAPrice, 2);
        }

        /// <summary>
        /// True only when a Darstellung variable exists and its value's text is exactly
        /// "Einzelkomponenten"; a null or any other value gives false.
        /// </summary>
        public bool ShowDetails()
        {
            return vars.ContainsKey("Darstellung") && vars["Darstellung"].Value != null && vars["Darstellung"].Value.ToString() == "Einzelkomponenten";
        }

        /// <summary>
        /// Replaces all conditions with those deserialized from the XML file at path. Each
        /// XmlCondition becomes a Condition with its variables, execution arguments and the
        /// condition method named by its Operation string. conds is emptied before reading, so a
        /// failed read leaves it empty, and a failure inside the loop leaves only the conditions
        /// built so far. A missing file makes FileStream throw.
        /// </summary>
        public void ReadXmlCondition(string path)
        {
            conds = new Dictionary<int, Condition>();
            List<XmlCondition> condlist = new List<XmlCondition>();
            XmlSerializer x = new XmlSerializer(condlist.GetType());
            // DTD processing is prohibited and no XmlResolver is set, so the reader loads no
            // external entities or documents.
            using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(f, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // Deserialize expects the root that XmlSerializer writes for List<XmlCondition>;
                // other content throws InvalidOperationException.
                condlist = (List<XmlCondition>)x.Deserialize(reader);
            }

            foreach (XmlCondition c in condlist)
            {
                Condition cond;
                // A nonzero ParentID must name a condition built earlier in this loop; a parent
                // that comes later in the file, or not at all, makes the dictionary lookup throw
                // KeyNotFoundException.
                if (c.ParentID != 0)
                {
                    cond = new Condition(c.ID, conds[c.ParentID]);
                }
                else
                {
                    cond = new Condition(c.ID);
                }

                foreach (Variable v in c.Variables)
                {
                    cond.SetVariable(v);
                }

                foreach (Object o in c.ExecutionArgs)
                {
                    cond.AddExecutionArgs(o);
                }

                // Operation names map to condition methods; "SelectArtikel" uses AddArtikel and
                // "ESAAufpreis" uses Edelstahlaufsatz. An unrecognized name leaves cond.Operation
                // as the Condition constructor left it.
                if (c.Operation == "HauptArtikel")
                {
                    cond.Operation = new ExecuteOperation(SetHauptArtikel);
                }
                else if (c.Operation == "AddArtikel")
                {
                    cond.Operation = new ExecuteOperation(AddArtikel);
                }
                else if (c.Operation == "AddArtikelAH")
                {
                    cond.Operation = new ExecuteOperation(AddArtikelAH);
                }
                else if (c.Operation == "AddArtikelFMB")
                {
                    cond.Operation = new ExecuteOperation(AddArtikelFMB);
                }
                else if (c.Operation == "AddArtikelFMB2")
                {
                    cond.Operation = new ExecuteOperation(AddArtikelFMB2);
                }
                else if (c.Operation == "SetArtikelSK4")
                {
                    cond.Operation = new ExecuteOperation(SetArtikelSK4);
                }
                else if (c.Operation == "SetArtikelSK7")
                {
                    cond.Operation = new ExecuteOperation(SetArtikelSK7);
                }
                else if (c.Operation == "SelectArtikel")
                {
                    cond.Operation = new ExecuteOperation(AddArtikel);
                }
                else if (c.Operation == "SonderArtikel")
                {
                    cond.Operation = new ExecuteOperation(SetSonderArtikel);
                }
                else if (c.Operation == "AddSonderArtikel")
                {
                    cond.Operation = new ExecuteOperation(AddSonderArtikel);
                }
                else if (c.Operation == "Kaminkopf")
                {
                    cond.Operation = new ExecuteOperation(Kaminkopf);
                }
                else if (c.Operation == "Edelstahlaufsatz")
                {
                    cond.Operation = new ExecuteOperation(Edelstahlaufsatz);
                }
                else if (c.Operation == "ESAAufpreis")
                {
                    cond.Operation = new ExecuteOperation(Edelstahlaufsatz);
                }
                else if (c.Operation == "Aufschlag")
                {
                    cond.Operation = new ExecuteOperation(Aufschlag);
                }
                else if (c.Operation == "Grafik")
                {
                    cond.Operation = new ExecuteOperation(Grafik);
                }
                // Add throws ArgumentException on a repeated ID, which stops the load.
                conds.Add(c.ID, cond);
            }
        }

        /// <summary>
        /// A positive id updates the stored calculation with that id; zero or a negative id saves a
        /// new one. The returned number is whatever Worker returns.
        /// </summary>
        public long SaveCalc(string saveFile, long id, Prices prices, string description)
        {
            if (id > 0)
            {
                return Worker.UpdateCalc(saveFile, id, this, prices, description);
            }
            else
            {
                return Worker.SaveCalc(saveFile, this, prices, description);
            }
        }

        public bool CreateTestcase(string status, int userId)
        {
            return Worker.CreateTestcase(this, status, userId);
        }

        public List<SmartCalc.Calc.EntityFramework.Testcase> GetTestcases()
        {
            return Worker.GetTestcases(this);
        }

        /// <summary>
        /// Static, so it can be called without constructing a Calculation and therefore without the
        /// Worker.Init call the constructor makes.
        /// </summary>
        public static List<SmartCalc.Calc.EntityFramework.Test> GetAllTests()
        {
            return Worker.GetAllTests();
        }

        #endregion Methods

        #region Condition-Methods

        #region Common
        /// <summary>
        /// Turns the first two arguments into strings and replaces every VAR_ followed by a
        /// variable name with that variable's current value text. Example: with Durchmesser set to
        /// "18", "RU VAR_Durchmesser" becomes "RU 18". Missing arguments give empty strings,
        /// placeholders of variables without a value stay as written, and arguments after the
        /// second are ignored. Höhe 10.5 is written with the current culture's decimal separator,
        /// the same culture double.Parse uses later.
        /// </summary>
        private void ReadArgs(object[] args, out string formular1, out string formular2)
        {
            formular1 = "";
            formular2 = "";

            if (args.Length >= 1)
            {
                formular1 = args[0].ToString();
            }

            if (args.Length > 1)
            {
                formular2 = args[1].ToString();
            }

            foreach (Variable v in vars.Values)
            {
                if (v.Value != null)
                {
                    if (args.Length >= 1)
                    {
                        formular1 = formular1.Replace("VAR_" + v.Name, v.Value.ToString());
                    }
                    if (args.Length > 1)
                    {
                        formular2 = formular2.Replace("VAR_" + v.Name, v.Value.ToString());
                    }
                }
            }
        }
        #endregion Common


        /// <summary>
        /// Replaces the main position with the article found for the first argument and the
        /// quantity in the second. Its parts are merged into Stueckliste. If the article is not
        /// found, a message goes to Output and HauptArtikel keeps its previous value. Parts of a
        /// main article replaced later in the same run stay in Stueckliste.
        /// </summary>
        private void SetHauptArtikel(int condID, params object[] args)
        {
            string itemno;
            string amount;
            ReadArgs(args, out itemno, out amount);

            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                // The amount must parse as a double in the current culture; with only one argument
                // it is empty and double.Parse throws FormatException.
                HauptArtikel = new Position(a, double.Parse(amount));
                HauptArtikel.Info = condID.ToString();
                foreach (Position p in HauptArtikel.Partslist)
                {
                    p.Info = condID.ToString();
                    // The first part seen for a number becomes the stored entry; later parts with
                    // that number only raise its Quantity and extend its Info, for example from
                    // "5" to "5 9".
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;
                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }
        }

        /// <summary>
        /// Adds the article in the first argument with the quantity in the second, merging it into
        /// an equal existing position if there is one, then merges its parts into Stueckliste the
        /// same way SetHauptArtikel does.
        /// </summary>
        private void AddArtikel(int condID, params object[] args)
        {
            string itemno;
            string amount;
            ReadArgs(args, out itemno, out amount);

            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                Position newPos = new Position(a, double.Parse(amount));
                newPos.Info = condID.ToString();
                // Contains relies on Position's equality, and the entry to update is then located
                // by article number.
                if (ZusatzArtikel.Contains(newPos))
                {
                    Position existingPos = ZusatzArtikel.Find(p => p.Article.Number == newPos.Article.Number);
                    existingPos.Info += " " + newPos.Info;
                    existingPos.Quantity = existingPos.Quantity + newPos.Quantity;
                }
                else
                    ZusatzArtikel.Add(newPos);

                // Parts are merged even when the position itself was merged, so Stueckliste
                // quantities grow with every call.
                foreach (Position p in newPos.Partslist)
                {
                    p.Info = condID.ToString();
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;
                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }
        }

        /// <summary>
        /// Same as AddArtikel except for the quantity, which is derived from the second argument as
        /// Math.Ceiling(value - 13) * 4.
        /// </summary>
        private void AddArtikelAH(int condID, params object[] args)
        {
            string itemno;
            string amount;
            ReadArgs(args, out itemno, out amount);

            double quantity = double.Parse(amount);
            // Example: 15.5 gives 15.5 - 13 = 2.5, ceiling 3, times 4 = 12; a value of 13 or less
            // gives zero or less.
            quantity = Math.Ceiling(quantity - 13d) * 4d;
            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                Position newPos = new Position(a, quantity);
                newPos.Info = condID.ToString();
                if (ZusatzArtikel.Contains(newPos))
                {
                    Position existingPos = ZusatzArtikel.Find(p => p.Article.Number == newPos.Article.Number);
                    existingPos.Info += " " + newPos.Info;
                    existingPos.Quantity = existingPos.Quantity + newPos.Quantity;
                }
                else
                    ZusatzArtikel.Add(newPos);

                foreach (Position p in newPos.Partslist)
                {
                    p.Info = condID.ToString();
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;
                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }
        }

        /// <summary>
        /// Same as AddArtikel except for the quantity: Math.Floor(value * 0.22 - 3) + 1, or, when
        /// the text contains "*2", the doubled value with Math.Floor(value * 0.22 - 6) + 1.
        /// </summary>
        private void AddArtikelFMB(int condID, params object[] args)
        {
            string itemno;
            string amount;
            ReadArgs(args, out itemno, out amount);

            double quantity;
            // The "*2" marker is removed before parsing, so "20*2" is read as 20 and then doubled.
            if (amount.Contains("*2"))
            {
                amount = amount.Replace("*2", "");
                quantity = double.Parse(amount);
                quantity *= 2;
                // Example: "20*2" gives 40 * 0.22 = 8.8, minus 6 = 2.8, floor 2, plus 1 = 3.
                quantity = Math.Floor(quantity * 0.22d - 6d) + 1d;
            }
            else
            {
                quantity = double.Parse(amount);
                // Example: "20" gives 20 * 0.22 = 4.4, minus 3 = 1.4, floor 1, plus 1 = 2.
                quantity = Math.Floor(quantity * 0.22d - 3d) + 1d;
            }

            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                Position newPos = new Position(a, quantity);
                newPos.Info = condID.ToString();
                if (ZusatzArtikel.Contains(newPos))
                {
                    Position existingPos = ZusatzArtikel.Find(p => p.Article.Number == newPos.Article.Number);
                    existingPos.Info += " " + newPos.Info;
                    existingPos.Quantity = existingPos.Quantity + newPos.Quantity;
                }
                else
                    ZusatzArtikel.Add(newPos);
                foreach (Position p in newPos.Partslist)
                {
                    p.Info = condID.ToString();
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;
                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }
        }

        /// <summary>
        /// Computes the quantity as Math.Floor((value - 11.1) / 2) and, unlike AddArtikel, appends
        /// a new position without checking ZusatzArtikel for an equal one; its parts are still
        /// merged into Stueckliste.
        /// </summary>
        private void AddArtikelFMB2(int condID, params object[] args)
        {
            string itemno;
            string amount;
            double quantity;
            ReadArgs(args, out itemno, out amount);

            double h = double.Parse(amount);

            // Example: 15 gives 3.9 / 2 = 1.95, floor 1; 20 gives 4.45, floor 4; 11.1 or less
            // gives zero or less.
            quantity = Math.Floor((h - 11.1) / 2);

            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                Position newPos = new Position(a, quantity);
                newPos.Info = condID.ToString();
                ZusatzArtikel.Add(newPos);
                foreach (Position p in newPos.Partslist)
                {
                    p.Info = condID.ToString();
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;
                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }
        }

        /// <summary>
        /// SetArtikelSK4 and SetArtikelSK7 differ only in the article number they pass on.
        /// </summary>
        private void SetArtikelSK4(int condID, params object[] args)
        {
            SetArtikelSK("SK 4", condID, args);
        }

        private void SetArtikelSK7(int condID, params object[] args)
        {
            SetArtikelSK("SK 7", condID, args);
        }

        /// <summary>
        /// Puts the named SK article into ZusatzArtikel after removing SK 4 and SK 7 positions that
        /// Position's equality finds there, so the SK condition executed last decides the entry.
        /// The first argument is a minimum height and the second the quantity; nothing changes when
        /// Höhe is not registered or lies below the minimum.
        /// </summary>
        private void SetArtikelSK(String name, int condID, params object[] args)
        {
            double h;

            string globalheight;
            string amount;
            ReadArgs(args, out globalheight, out amount);

            // Both arguments are parsed before the height checks, so they must be valid numbers
            // even when the height rules the article out.
            double minHeight = double.Parse(globalheight);
            double quantity = double.Parse(amount);
            if (!vars.ContainsKey("Höhe"))
                return;
            // The cast unboxes the stored value as a double, which matches the values listed in
            // the constructor; a null value, as after ClearVariables, throws here.
            h = (double)vars["Höhe"].Value;
            // Example: minimum 12 with Höhe 10.5 returns here; minimum 10 with Höhe 10.5 goes on
            // to replace the SK entries.
            if (minHeight > h)
            {
                return;
            }
            // These positions carry only an article number and exist just to be matched against
            // ZusatzArtikel; the Stueckliste entries are removed by the same number.
            Position sk4 = new Position { Article = new Article { Number = "SK 4" } };
            Position sk7 = new Position { Article = new Article { Number = "SK 7" } };

            if (ZusatzArtikel.Contains(sk4))
            {
                ZusatzArtikel.Remove(sk4);
                Stueckliste.Remove(sk4.Article.Number);
            }
            if (ZusatzArtikel.Contains(sk7))
            {
                ZusatzArtikel.Remove(sk7);
                Stueckliste.Remove(sk7.Article.Number);
            }

            // The article looked up is the fixed name passed in, not either argument.
            Article a = Worker.GetArticle(name);
            if (a != null)
            {
                Position newPos = new Position(a, quantity);
                newPos.Info = condID.ToString();
                ZusatzArtikel.Add(newPos);
                foreach (Position p in newPos.Partslist)
                {
                    p.Info = condID.ToString();
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;
                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, name));
            }
        }

        /// <summary>
        /// Adds a special position for the article in the first argument, described by the second.
        /// VAR_ placeholders are replaced in the article number only, an article already in
        /// SonderArtikel is skipped, and nothing goes into Stueckliste. Fewer than two arguments
        /// throw IndexOutOfRangeException.
        /// </summary>
        private void SetSonderArtikel(int condID, params object[] args)
        {
            string itemno = args[0].ToString();
            string description = args[1].ToString();

            foreach (Variable v in vars.Values)
            {
                if (v.Value != null)
                {
                    itemno = itemno.Replace("VAR_" + v.Name, v.Value.ToString());
                }
            }

            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                foreach (Position p in SonderArtikel)
                {
                    if (p.Article.Number == a.Number)
                    {
                        // Clearing a marks the article as already present, so the step below adds
                        // nothing.
                        a = null;
                        break;
                    }
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }

            if (a != null)
            {
                Position newPos = new Position(a, description);
                newPos.Info = condID.ToString();
                SonderArtikel.Add(newPos);
            }
        }

        /// <summary>
        /// Adds one piece of the article named by the first argument to ZusatzArtikel, with the
        /// second argument as description, merging into an equal existing position as AddArtikel
        /// does. The article number is used as given, without VAR_ substitution.
        /// </summary>
        private void AddSonderArtikel(int condID, params object[] args)
        {
            string itemno = args[0].ToString();
            string description = args[1].ToString();
            Article a = Worker.GetArticle(itemno);
            if (a != null)
            {
                Position newPos = new Position(a, 1d);
                newPos.Info = condID.ToString();
                newPos.Description = description;

                if (ZusatzArtikel.Contains(newPos))
                {
                    Position existingPos = ZusatzArtikel.Find(p => p.Article.Number == newPos.Article.Number);
                    existingPos.Info += " " + newPos.Info;
                    existingPos.Quantity = existingPos.Quantity + newPos.Quantity;
                }
                else
                    ZusatzArtikel.Add(newPos);

                foreach (Position p in newPos.Partslist)
                {
                    p.Info = condID.ToString();
                    // Parts get the description too, but a part merged into an existing
                    // Stueckliste entry leaves that entry's description as it was.
                    p.Description = description;
                    if (Stueckliste.ContainsKey(p.Article.Number))
                    {
                        Stueckliste[p.Article.Number].Quantity += p.Quantity;
                        Stueckliste[p.Article.Number].Info += " " + p.Info;

                    }
                    else
                        Stueckliste.Add(p.Article.Number, p);
                }
            }
            else
            {
                Output.Add(string.Format("{0} Artikel nicht gefunden: {1}", condID, itemno));
            }
        }

        /// <summary>
        /// Sets ChimneyTopPrice from Worker for the main article number and the raster in Raster
        /// Kaminkopf, then adds the whole-number percentage in the first argument. The price is
        /// overwritten, so when several Kaminkopf conditions run the last one wins.
        /// </summary>
        private void Kaminkopf(int condID, params object[] args)
        {
            if (!vars.ContainsKey("Raster Kaminkopf"))
                return;

            // Example: "125 cm" becomes "125 " once "cm" is removed, and int.Parse accepts the
            // trailing space, giving 125. A registered variable whose value is null throws on
            // ToString.
            int raster = int.Parse(vars["Raster Kaminkopf"].Value.ToString().Replace("cm", ""));
            ChimneyTopPrice = Worker.GetChimneyTopPrice(HauptArtikel.Article.Number, raster);

            string zuschlag;
            string amount;
            ReadArgs(args, out zuschlag, out amount);
            int percent = int.Parse(zuschlag);
            // Example: a price of 200 with 10 percent gives 200 + 2000 / 100 = 220, computed in
            // decimal.
            ChimneyTopPrice = ChimneyTopPrice + (ChimneyTopPrice * percent) / 100;
        }
        /// <summary>
        /// Adds the decimal in the second argument to ESAPrice, so several executed conditions
        /// accumulate; the first argument plays no part.
        /// </summary>
        private void Edelstahlaufsatz(int condID, params object[] args)
        {
            string unused, price;
            ReadArgs(args, out unused, out price);
            ESAPrice += decimal.Parse(price);
        }

        /// <summary>
        /// Stores the first argument as ExtraCharge, overwriting any earlier value from the same
        /// run.
        /// </summary>
        private void Aufschlag(int condID, params object[] args)
        {
            string extraCharge, unused;
            ReadArgs(args, out extraCharge, out unused);
            ExtraCharge = decimal.Parse(extraCharge);
        }

        /// <summary>
        /// Records the graphic name from the first argument with its location from the second; a
        /// name already in graph throws ArgumentException.
        /// </summary>
        private void Grafik(int condID, params object[] args)
        {
            string name, location;
            ReadArgs(args, out name, out location);

            graph.Add(name, location);
        }
        #endregion Condition-Methods
    }
}
