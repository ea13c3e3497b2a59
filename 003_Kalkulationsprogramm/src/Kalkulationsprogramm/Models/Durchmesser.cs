/*
 * Defines a diameter option that pairs a chimney type code with a diameter label and its
 * single-flue or two-flue sizes, and supplies the fixed catalogue of those options. GetDurchmesser
 * builds a new list of 110 new entries on every call, so separate callers never share instances.
 * Equality and hashing rely only on the integer Code, which lets an entry from one call match the
 * corresponding entry from another call or from a stored list. ToString joins the type code and
 * the label with no separator, for example "RU EZ" and "14" become "RU EZ14".
 */
using System;
using System.Collections.Generic;

namespace Kalkulationsprogramm.Models
{
    /// <summary>
    /// Entries are plain mutable objects. Nothing in the class enforces a unique Code or checks
    /// that the EZ or KL/GR fields fit the type code, so those rules hold only through the data
    /// written in GetDurchmesser.
    /// </summary>
    public class Durchmesser
    {
        /// <summary>
        /// Identity key, and the only value read by Equals and GetHashCode. The catalogue uses 1 to
        /// 90, 92 to 110 and 200, with no 91. List index equals Code minus one only up to Code 90.
        /// From Code 92 on that relation no longer holds, and Code 200 sits between 97 and 98 in
        /// list order.
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// Type code the entry belongs to. The catalogue has seventeen of them: RU EZ, RU EZ L, RU
        /// ZZ, RU ZZ L, RUK, RUK L, RU LAF EZ, RU LAF EZ L, RU LAF ZZ, IRK EZ, IRK EZ L, IRK ZZ,
        /// IRK ZZ L, RVM, EK, EDW and RU PLUS. Filtering the list on this field yields the entries
        /// of one type. The comparison must use the full text, because "RU EZ" and "RU EZ L" are
        /// different codes and one is a prefix of the other.
        /// </summary>
        public string KamintypCode { get; set; }
        /// <summary>
        /// Label of the entry and the second half of ToString. It is unique only within one type
        /// code, since "14" and "1814" each occur under several types. Single-flue labels are the
        /// size alone, with an L suffix in the L types ("14L"). Two-flue labels give the larger
        /// size first and the smaller second. They are either run together ("1614" means GR 16 and
        /// KL 14), split by L ("16L14"), or, for three RU LAF ZZ entries, split by a plus sign
        /// ("16+14").
        /// </summary>
        public string DurchmesserName { get; set; }
        /// <summary>
        /// Size of a single-flue entry. It is set on every entry that leaves KL and GR unset, and
        /// is null on every two-flue entry. Its value is the label without any L suffix, so label
        /// "25L" carries "25".
        /// </summary>
        public string DurchmesserEZ { get; set; }
        /// <summary>
        /// Smaller size of a two-flue entry. It is set together with GR on every ZZ and RUK entry
        /// and is null on single-flue entries. Across the catalogue KL never exceeds GR; for
        /// example Code 13 has KL 14 and GR 16.
        /// </summary>
        public string DurchmesserKL { get; set; }
        /// <summary>
        /// Larger size of a two-flue entry, and the source of the leading digits of the label. For
        /// example "2016" has GR 20 and KL 16, and "18L14" has GR 18 and KL 14.
        /// </summary>
        public string DurchmesserGR { get; set; }

        /// <summary>
        /// Concatenates the type code and the label with no space. Code 22 gives "RU ZZ L14L14" and
        /// Code 47 gives "RU LAF ZZ16+14". Labels are unique within each type, and each type code
        /// is followed directly by a digit or by " L". As a result, every catalogue entry yields a
        /// different string, even though labels such as "1814" appear under several types. A null
        /// field renders as empty text rather than throwing.
        /// </summary>
        public override string ToString()
        {
            return $"{this.KamintypCode}{this.DurchmesserName}";
        }
        /// <summary>
        /// Returns false for null and for any object that is not a Durchmesser. Otherwise two
        /// entries are equal exactly when their Codes match, even if every other field differs. The
        /// class declaration lists no IEquatable&lt;Durchmesser&gt;, so
        /// List&lt;Durchmesser&gt;.Contains, IndexOf and Remove, and other generic collections
        /// using the default comparer, all reach this override.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The as operator yields null for a foreign type instead of throwing
            // InvalidCastException, so the check below turns that case into false.
            Durchmesser d = obj as Durchmesser;
            if (d == null)
            {
                return false;
            }

            // Example: a new Durchmesser with only Code = 5 set equals the catalogue's "RU EZ"
            // "25" entry, although its type code and label are null.
            return (this.Code == d.Code);
        }
        /// <summary>
        /// Typed overload, chosen at compile time when the argument's static type is Durchmesser.
        /// It applies the same Code rule as the object override, so both call paths give the same
        /// answer.
        /// </summary>
        public bool Equals(Durchmesser p)
        {
            // A null argument yields false rather than an exception, matching the object overload.
            if (p == null)
            {
                return false;
            }

            return (this.Code == p.Code);
        }
        /// <summary>
        /// Returns Code itself, so any two entries that Equals treats as equal hash alike, which
        /// Dictionary and HashSet depend on. Every catalogue Code is distinct, so catalogue entries
        /// never share a hash value.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Code;
        }

        /// <summary>
        /// Builds the whole catalogue anew on each call, with entries grouped by type code in list
        /// order. Callers may reorder or edit the returned list and its entries without affecting
        /// later calls, at the cost of allocating all 110 entries each time. To locate an entry,
        /// match on Code, on Equals, or on type code plus label rather than on list position,
        /// because Code 91 is unused and Code 200 follows Code 97.
        /// </summary>
        public static List<Durchmesser> GetDurchmesser()
        {
            // Group order and Codes: RU EZ 1–6, RU EZ L 7–11, RU ZZ 12–21, RU ZZ L 22–31, RUK
            // 32–35, RUK L 36–39, RU LAF EZ 40–43, RU LAF EZ L 44–46, RU LAF ZZ 47–52, IRK EZ
            // 53–61, IRK EZ L 62–70, IRK ZZ 71–80, IRK ZZ L 81–90, RVM 92–97 and 200, EK 98–102,
            // EDW 103–108, RU PLUS 109–110.
            return new List<Durchmesser>
            {
                new Durchmesser()
                {
                    // Single-flue entries such as this one set only DurchmesserEZ; two-flue
                    // entries set KL and GR instead, so code reading sizes must branch on the
                    // entry's group. Size sets differ per type. RU EZ covers 14, 16, 18, 20, 25
                    // and 30, while RU EZ L stops at 25. RU LAF EZ covers 14 to 20, while RU LAF
                    // EZ L starts at 16. IRK EZ adds 22, 35 and 40, RVM starts at 12, EDW uses 13
                    // and 15, and RU PLUS has only 16 and 18. RUK pairs GR 18 or 20 with KL 14 or
                    // 16 only.
                    Code = 1,
                    KamintypCode = "RU EZ",
                    DurchmesserName = "14",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 2,
                    KamintypCode = "RU EZ",
                    DurchmesserName = "16",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 3,
                    KamintypCode = "RU EZ",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 4,
                    KamintypCode = "RU EZ",
                    DurchmesserName = "20",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 5,
                    KamintypCode = "RU EZ",
                    DurchmesserName = "25",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 6,
                    KamintypCode = "RU EZ",
                    DurchmesserName = "30",
                    DurchmesserEZ = "30",
                },
                new Durchmesser()
                {
                    Code = 7,
                    KamintypCode = "RU EZ L",
                    DurchmesserName = "14L",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 8,
                    KamintypCode = "RU EZ L",
                    DurchmesserName = "16L",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 9,
                    KamintypCode = "RU EZ L",
                    DurchmesserName = "18L",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 10,
                    KamintypCode = "RU EZ L",
                    DurchmesserName = "20L",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 11,
                    KamintypCode = "RU EZ L",
                    DurchmesserName = "25L",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 12,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "1414",
                    DurchmesserKL = "14",
                    DurchmesserGR = "14",
                },
                new Durchmesser()
                {
                    Code = 13,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "1614",
                    DurchmesserKL = "14",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 14,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "1616",
                    DurchmesserKL = "16",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 15,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "1814",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 16,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "1816",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 17,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "1818",
                    DurchmesserKL = "18",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 18,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "2014",
                    DurchmesserKL = "14",
                    DurchmesserGR = "20",

                },
                new Durchmesser()
                {
                    Code = 19,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "2016",
                    DurchmesserKL = "16",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 20,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "2018",
                    DurchmesserKL = "18",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 21,
                    KamintypCode = "RU ZZ",
                    DurchmesserName = "2020",
                    DurchmesserKL = "20",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 22,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "14L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "14",
                },
                new Durchmesser()
                {
                    Code = 23,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "16L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 24,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "16L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 25,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "18L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 26,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "18L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 27,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "18L18",
                    DurchmesserKL = "18",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 28,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "20L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 29,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "20L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 30,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "20L18",
                    DurchmesserKL = "18",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 31,
                    KamintypCode = "RU ZZ L",
                    DurchmesserName = "20L20",
                    DurchmesserKL = "20",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 32,
                    KamintypCode = "RUK",
                    DurchmesserName = "1814",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 33,
                    KamintypCode = "RUK",
                    DurchmesserName = "1816",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 34,
                    KamintypCode = "RUK",
                    DurchmesserName = "2014",
                    DurchmesserKL = "14",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 35,
                    KamintypCode = "RUK",
                    DurchmesserName = "2016",
                    DurchmesserKL = "16",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 36,
                    KamintypCode = "RUK L",
                    DurchmesserName = "18L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 37,
                    KamintypCode = "RUK L",
                    DurchmesserName = "18L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 38,
                    KamintypCode = "RUK L",
                    DurchmesserName = "20L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "20",
                },
                                new Durchmesser()
                {
                    Code = 39,
                    KamintypCode = "RUK L",
                    DurchmesserName = "20L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 40,
                    KamintypCode = "RU LAF EZ",
                    DurchmesserName = "14",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 41,
                    KamintypCode = "RU LAF EZ",
                    DurchmesserName = "16",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 42,
                    KamintypCode = "RU LAF EZ",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 43,
                    KamintypCode = "RU LAF EZ",
                    DurchmesserName = "20",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 44,
                    KamintypCode = "RU LAF EZ L",
                    DurchmesserName = "16L",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 45,
                    KamintypCode = "RU LAF EZ L",
                    DurchmesserName = "18L",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 46,
                    KamintypCode = "RU LAF EZ L",
                    DurchmesserName = "20L",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 47,
                    KamintypCode = "RU LAF ZZ",
                    DurchmesserName = "16+14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 48,
                    KamintypCode = "RU LAF ZZ",
                    DurchmesserName = "16+16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 49,
                    KamintypCode = "RU LAF ZZ",
                    DurchmesserName = "1814",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 50,
                    KamintypCode = "RU LAF ZZ",
                    DurchmesserName = "1816",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 51,
                    KamintypCode = "RU LAF ZZ",
                    DurchmesserName = "18+18",
                    DurchmesserKL = "18",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 52,
                    KamintypCode = "RU LAF ZZ",
                    DurchmesserName = "20+20",
                    DurchmesserKL = "20",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 53,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "14",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 54,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "16",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 55,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 56,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "20",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 57,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "22",
                    DurchmesserEZ = "22",
                },
                new Durchmesser()
                {
                    Code = 58,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "25",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 59,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "30",
                    DurchmesserEZ = "30",
                },
                new Durchmesser()
                {
                    Code = 60,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "35",
                    DurchmesserEZ = "35",
                },
                new Durchmesser()
                {
                    Code = 61,
                    KamintypCode = "IRK EZ",
                    DurchmesserName = "40",
                    DurchmesserEZ = "40",
                },
                new Durchmesser()
                {
                    Code = 62,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "14L",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 63,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "16L",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 64,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "18L",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 65,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "20L",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 66,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "22L",
                    DurchmesserEZ = "22",
                },
                                               new Durchmesser()
                {
                    Code = 67,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "25L",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 68,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "30L",
                    DurchmesserEZ = "30",
                },
                new Durchmesser()
                {
                    Code = 69,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "35L",
                    DurchmesserEZ = "35",
                },
                new Durchmesser()
                {
                    Code = 70,
                    KamintypCode = "IRK EZ L",
                    DurchmesserName = "40L",
                    DurchmesserEZ = "40",
                },
                new Durchmesser()
                {
                    Code = 71,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "1414",
                    DurchmesserKL = "14",
                    DurchmesserGR = "14",
                },
                new Durchmesser()
                {
                    Code = 72,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "1614",
                    DurchmesserKL = "14",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 73,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "1616",
                    DurchmesserKL = "16",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 74,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "1814",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 75,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "1816",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 76,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "1818",
                    DurchmesserKL = "18",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 77,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "2014",
                    DurchmesserKL = "14",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 78,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "2016",
                    DurchmesserKL = "16",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 79,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "2018",
                    DurchmesserKL = "18",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 80,
                    KamintypCode = "IRK ZZ",
                    DurchmesserName = "2020",
                    DurchmesserKL = "20",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 81,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "14L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "14",
                },
                new Durchmesser()
                {
                    Code = 82,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "16L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 83,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "16L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "16",
                },
                new Durchmesser()
                {
                    Code = 84,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "18L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 85,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "18L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 86,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "18L18",
                    DurchmesserKL = "18",
                    DurchmesserGR = "18",
                },
                new Durchmesser()
                {
                    Code = 87,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "20L14",
                    DurchmesserKL = "14",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 88,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "20L16",
                    DurchmesserKL = "16",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 89,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "20L18",
                    DurchmesserKL = "18",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 90,
                    KamintypCode = "IRK ZZ L",
                    DurchmesserName = "20L20",
                    DurchmesserKL = "20",
                    DurchmesserGR = "20",
                },
                new Durchmesser()
                {
                    Code = 92,
                    KamintypCode = "RVM",
                    DurchmesserName = "12",
                    DurchmesserEZ = "12",
                },
                new Durchmesser()
                {
                    Code = 93,
                    KamintypCode = "RVM",
                    DurchmesserName = "14",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 94,
                    KamintypCode = "RVM",
                    DurchmesserName = "16",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 95,
                    KamintypCode = "RVM",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 96,
                    KamintypCode = "RVM",
                    DurchmesserName = "20",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 97,
                    KamintypCode = "RVM",
                    DurchmesserName = "25",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 200,
                    KamintypCode = "RVM",
                    DurchmesserName = "30",
                    DurchmesserEZ = "30",
                },
                new Durchmesser()
                {
                    Code = 98,
                    KamintypCode = "EK",
                    DurchmesserName = "14",
                    DurchmesserEZ = "14",
                },
                new Durchmesser()
                {
                    Code = 99,
                    KamintypCode = "EK",
                    DurchmesserName = "16",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 100,
                    KamintypCode = "EK",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 101,
                    KamintypCode = "EK",
                    DurchmesserName = "20",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 102,
                    KamintypCode = "EK",
                    DurchmesserName = "25",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 103,
                    KamintypCode = "EDW",
                    DurchmesserName = "13",
                    DurchmesserEZ = "13",
                },
                new Durchmesser()
                {
                    Code = 104,
                    KamintypCode = "EDW",
                    DurchmesserName = "15",
                    DurchmesserEZ = "15",
                },
                new Durchmesser()
                {
                    Code = 105,
                    KamintypCode = "EDW",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
                new Durchmesser()
                {
                    Code = 106,
                    KamintypCode = "EDW",
                    DurchmesserName = "20",
                    DurchmesserEZ = "20",
                },
                new Durchmesser()
                {
                    Code = 107,
                    KamintypCode = "EDW",
                    DurchmesserName = "25",
                    DurchmesserEZ = "25",
                },
                new Durchmesser()
                {
                    Code = 108,
                    KamintypCode = "EDW",
                    DurchmesserName = "30",
                    DurchmesserEZ = "30",
                },

                new Durchmesser()
                {
                    Code = 109,
                    KamintypCode = "RU PLUS",
                    DurchmesserName = "16",
                    DurchmesserEZ = "16",
                },
                new Durchmesser()
                {
                    Code = 110,
                    KamintypCode = "RU PLUS",
                    DurchmesserName = "18",
                    DurchmesserEZ = "18",
                },
            };
        }

    }
}
