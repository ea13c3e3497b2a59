/*
 * Describes a chimney type by a short code, a base type, an air-shaft flag and a display name, and
 * supplies a fixed catalogue of such types. Equality, hashing and the string form all rest on Code
 * alone, so two instances with the same Code count as the same type whatever their other fields
 * hold.
 */
using System.Collections.Generic;

namespace Kalkulationsprogramm.Models
{
    public class Kamintyp
    {
        /// <summary>
        /// Key of the type; every Code in the catalogue is distinct, and identity, hash and
        /// ToString all derive from it.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Base type shared by a code and its air-shaft variant, e.g. "RU EZ" and "RU EZ L" both
        /// carry Typ "RU EZ".
        /// </summary>
        public string Typ { get; set; }
        /// <summary>
        /// Text flag "ja" or "nein" rather than a bool; in the catalogue the codes ending in " L"
        /// carry "ja".
        /// </summary>
        public string Luftschacht { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Returns Code, so any default string conversion of an instance yields the short code.
        /// </summary>
        public override string ToString()
        {
            return Code;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Kamintyp kamintyp = obj as Kamintyp;
            if (kamintyp == null)
            {
                return false;
            }
            else
            {
                return Code.Equals(kamintyp.Code);
            }
        }

        /// <summary>
        /// Compares Code with the string == operator, an ordinal value comparison.
        /// </summary>
        public bool Equals(Kamintyp p)
        {
            if (p == null)
            {
                return false;
            }
            return Code == p.Code;
        }

        /// <summary>
        /// Hashes Code only, matching Equals, so instances with equal Code share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Code.GetHashCode();
        }

        /// <summary>
        /// Builds a new list on every call, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        public static List<Kamintyp> GetKamintypList()
        {
            return new List<Kamintyp>
            {
                new Kamintyp {Code = "RU EZ", Typ = "RU EZ", Luftschacht = "nein", Name = "Rohr Universal einzügig"},
                new Kamintyp {Code = "RU EZ L", Typ = "RU EZ", Luftschacht = "ja", Name = "Rohr Universal einzügig mit Thermoluftschacht"},
                new Kamintyp {Code = "RU ZZ", Typ = "RU ZZ", Luftschacht = "nein", Name = "Rohr Universal zweizügig"},
                new Kamintyp {Code = "RU ZZ L", Typ = "RU ZZ", Luftschacht = "ja", Name = "Rohr Universal zweizügig mit Thermoluftschacht"},
                new Kamintyp {Code = "RUK", Typ = "RUK", Luftschacht = "nein", Name = "Rohr Universal Sonderkombination"},
                new Kamintyp {Code = "RUK L", Typ = "RUK", Luftschacht = "ja",Name = "Rohr Universal Sonderkombination mit Thermoluftschacht"},
                new Kamintyp {Code = "RU LAF EZ", Typ = "RU LAF EZ", Luftschacht = "nein", Name = "Rohr Universal LAF einzügig"},
                new Kamintyp {Code = "RU LAF EZ L", Typ = "RU LAF EZ", Luftschacht = "ja", Name = "Rohr Universal LAF einzügig mit Luftschacht", },
                new Kamintyp {Code = "RU LAF ZZ", Typ = "RU LAF ZZ", Luftschacht = "nein", Name = "Rohr Universal LAF zweizügig"},
                new Kamintyp {Code = "RU PLUS", Typ = "RU PLUS", Luftschacht = "nein", Name = "Rohr Universal PLUS"},
                new Kamintyp {Code = "IRK EZ", Typ = "IRK EZ", Luftschacht = "nein", Name = "Isolier-Rohr-Kamin einzügig"},
                new Kamintyp {Code = "IRK EZ L", Typ = "IRK EZ", Luftschacht = "ja", Name = "Isolier-Rohr-Kamin einzügig mit Luftschacht"},
                new Kamintyp {Code = "IRK ZZ", Typ = "IRK ZZ", Luftschacht = "nein", Name = "Isolier-Rohr-Kamin zweizügig"},
                new Kamintyp {Code = "IRK ZZ L", Typ = "IRK ZZ", Luftschacht = "ja", Name = "Isolier-Rohr-Kamin zweizügig mit Luftschacht"},
                new Kamintyp {Code = "RVM", Typ = "RVM", Luftschacht = "nein", Name = "Rohr Variant mit Muffensteckverbindung"},
                new Kamintyp {Code = "EK", Typ = "EK", Luftschacht = "nein", Name = "Rohr Kera-Stahl Kaminsystem"},
                new Kamintyp {Code = "EDW", Typ = "EDW", Luftschacht = "nein", Name = "Rohr Edelstahlkamin doppelwandig"},
            };
        }
    }
}
