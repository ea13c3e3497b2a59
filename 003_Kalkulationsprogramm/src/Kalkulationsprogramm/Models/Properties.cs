/*
 * Holds one shared list of property names as plain strings.
 */
namespace Kalkulationsprogramm.Models
{
    class Properties
    {
        /// <summary>
        /// Public, static and writable array; anything iterating it sees the names in this order,
        /// from Fertigfuss to Darstellung.
        /// </summary>
        public static string[] all = new string[]{"Fertigfuss", "Thermotrennsteine", "Lueftung", "Rauchrohranschluss_EZ", "Rauchrohranschluss_90_EZ", "Putztuer_EZ", "BrennwertGeraet", "Rauchrohranschluss_GR", "Rauchrohranschluss_KL", "Putztuer_GR", "Putztuer_KL", "Rauchrohranschluss_90_GR", "Rauchrohranschluss_90_KL", "Abdeckplatte", "Kaminkopf", "Edelstahlaufsatz", "KaminkopfStruktur", "KaminkopfFarbe", "KaminkopfRaster", "Bewehrungsset", "EdelstahlaufsatzBauhoehe", "EdelstahlaufsatzPutztuer", "EdelstahlaufsatzMuendungsabdeckung", "Montageart", "Putztueranschluss", "RauchrohranschlussES", "RAVerlaengerung", "Dachdurchfuehrung", "Muendungsabdeckung", "Wandabstand50", "Anschlussrosette", "Wandabstand75", "Darstellung",};
    }
}
