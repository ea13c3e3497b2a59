/*
 * Flat entity holding one test record: creation time, user name and status, followed by one string
 * property per chimney configuration option. Every option is stored as text, including ones that
 * look numeric such as Hoehe and the three diameter values, so any number must be parsed from the
 * string when it is read.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace SmartCalc.Calc.EntityFramework
{
    public class Test
    {
        [Key]
        public int ID { get; set; }

        /// <summary>
        /// Created is a real DateTime here, unlike Save, which keeps its dates as strings.
        /// </summary>
        public DateTime Created { get; set; }

        public string UserName { get; set; }

        public string Status { get; set; }

        public string Kamintyp { get; set; }

        public string Luftschacht { get; set; }

        public string Lueftung { get; set; }

        public string Durchmesser { get; set; }

        public string kleinerDurchmesser { get; set; }

        public string grosserDurchmesser { get; set; }

        public string Hoehe { get; set; }

        public string AnschlussBrennwertgeraet { get; set; }

        public string Fertigfuss { get; set; }

        public string ThermoTrennsteine { get; set; }

        /// <summary>
        /// Rauchrohranschluss, its _90 form and zusaetzlichePutztuer repeat for each suffix _EZ,
        /// _GR and _KL, giving three parallel groups of the same three options, though the property
        /// order differs between groups.
        /// </summary>
        public string Rauchrohranschluss_EZ { get; set; }

        public string Rauchrohranschluss_90_EZ { get; set; }

        public string zusaetzlichePutztuer_EZ { get; set; }

        public string Rauchrohranschluss_GR { get; set; }

        public string zusaetzlichePutztuer_GR { get; set; }

        public string Rauchrohranschluss_90_GR { get; set; }

        public string Rauchrohranschluss_KL { get; set; }

        public string zusaetzlichePutztuer_KL { get; set; }

        public string Rauchrohranschluss_90_KL { get; set; }

        public string Abdeckplatte { get; set; }

        /// <summary>
        /// This is a plain string column and has no link to the Kaminkopf entity type of the same
        /// name in this namespace.
        /// </summary>
        public string Kaminkopf { get; set; }

        public string StrukturKaminkopf { get; set; }

        public string FarbeKaminkopf { get; set; }

        public string RasterKaminkopf { get; set; }

        /// <summary>
        /// The three properties after this one also end in Edelstahlaufsatz and are stored as
        /// independent strings, with nothing tying them to this value.
        /// </summary>
        public string Edelstahlaufsatz { get; set; }

        public string BauhoeheEdelstahlaufsatz { get; set; }

        public string PutztuerEdelstahlaufsatz { get; set; }

        public string MuendungsabdeckungEdelstahlaufsatz { get; set; }

        public string Montageart { get; set; }

        public string Putztueranschluss { get; set; }

        public string Rauchrohranschluss_ES { get; set; }

        public string RAVerlaengerung { get; set; }

        public string Dachdurchfuehrung { get; set; }

        public string MuendungsabdeckungRegenhaube { get; set; }

        public string Wandabstand50mm { get; set; }

        public string Anschlussrosette { get; set; }

        public string Wandabstand75mm { get; set; }

        public string Darstellung { get; set; }

        public string Bewehrungsset { get; set; }
    }
}
